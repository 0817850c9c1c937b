/*
 * Wraps a single payment authorizer behind the service's card, Pix and pinpad operations. Activate
 * creates the authorizer once and records when it started. Every other public method first calls
 * AuthorizeValidate, which throws until an authorizer exists, and then forwards to the authorizer
 * or its pinpad facade. Healthcheck reuses the open connection or reopens it. Both Healthcheck and
 * Activate report the merchant, connection name, partner and start time from that same stored
 * authorizer.
 */
using AutoTEF.Service.Common.Exceptions;
using AutoTEF.Service.Models;
using Talvobex.Core;
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Transaction.Interfaces;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Common.Tag;
using System;
using System.Collections.Generic;

namespace AutoTEF.Service.Business
{
    public class AuthorizationCore : IAuthorizationCore
    {
        /// <summary>
        /// Null until Activate runs or the internal constructor supplies one; every other public
        /// member depends on it being set.
        /// </summary>
        private IAuthorizer _authorizer;
        /// <summary>
        /// UTC time of the activation that created the authorizer. Only Activate assigns it, so it
        /// keeps its default value when the internal constructor is used.
        /// </summary>
        DateTime _startedDevice;

        public AuthorizationCore() { }

        internal AuthorizationCore(IAuthorizer authorizer)
        {
            _authorizer = authorizer;
        }
        /// <summary>
        /// Verify if the connection is open
        /// </summary>
        /// <returns>Return HealthcheckResponse properties, indicate if connection is open or close</returns>
        public IBaseResponse Healthcheck()
        {
            AuthorizeValidate();

            var pinpadConnectionIsOpen = _authorizer.PinpadFacade.Communication.Connection.IsOpen;

            // An open link is reset by cancelling any pending pinpad request and then pinging the
            // pinpad. A closed one is closed again to clear its state and then reopened.
            if (pinpadConnectionIsOpen)
            {
                _authorizer.PinpadFacade.Communication.CancelRequest();
                _authorizer.PinpadFacade.Communication.Ping();
            }
            else
            {
                _authorizer.PinpadFacade.Communication.Connection.Close();

                if (!_authorizer.PinpadFacade.Communication.OpenPinpadConnection())
                {
                    // Reopening failed, so a FailResponse with code N404 is returned instead of a
                    // HealthcheckResponse, and the healthcheck controller turns it into a 400.
                    return new FailResponse("N404", "None pinpad found at", "None pinpad found at");
                } 
            }

            // Puts the main label back on the pinpad display once the connection is known to work.
            _authorizer.PinpadFacade.Display.ShowMessage(_authorizer.PinpadMessages.MainLabel);

            return new HealthcheckResponse(_authorizer.Merchant.ZenvaNia, 
                                           _authorizer.PinpadFacade.Communication.ConnectionName,
                                           Talvobex.CrossPlatform.CrossPlatformController.ConfigurationController.SoftwareHousePartner,
                                           _startedDevice);

        }
        /// <summary>
        /// Activate the pinpad and open its connection
        /// </summary>
        /// <returns>Retuns the name connection and the stone serial code</returns>
        public ActivateResponse Activate(string zenvaNia, string connectionName, string partnerName)
        {
            // Only the first call builds the authorizer. Later calls skip this block and return
            // the details of the existing one, ignoring the new arguments.
            if (_authorizer == null)
            {
                _authorizer = DeviceProvider.ActivateAndGetOneOrFirst(zenvaNia, null, connectionName, partnerName: partnerName);
                _startedDevice = DateTime.UtcNow;
            }

            return new ActivateResponse(_authorizer.Merchant.ZenvaNia, 
                                        _authorizer.PinpadFacade.Communication.ConnectionName,
                                        Talvobex.CrossPlatform.CrossPlatformController.ConfigurationController.SoftwareHousePartner,
                                        _startedDevice);
        }


        /// <summary>
        /// Make the transaction of payment (authorize)
        /// </summary>
        public IAuthorizationReport Pay(TransactionEntry transaction)
        {
            AuthorizeValidate();

            var response = _authorizer.Authorize(transaction, out ResponseStatus status);

            return response;
        }


        /// <summary>
        /// Cancel a transaction of payment
        /// </summary>
        public ICancellationReport Cancel(string transactionKey, decimal amount, List<SplitPayments> splits = null,
                              TransactionType transactionType = TransactionType.UNSPECIFIED,
                              string maskedPan = null)
        {
            AuthorizeValidate();

            var response = _authorizer.Cancel(transactionKey, amount, splits, transactionType, maskedPan, "4000");

            return response;
        }

        public bool SendMessage(string message, string secondMessage, Pinpad.Sdk.Model.DisplayPaddingType format)
        {
            AuthorizeValidate();

            var response = _authorizer.PinpadFacade.Display.ShowMessage(message, secondMessage, format);

            return response;
        }

        public SelectionResponse ShowSelectionMenu(string header, params string[] options)
        {
            AuthorizeValidate();

            var responseMenu = _authorizer.ShowSelectionMenu(header, false, options);

            // The menu result is treated as one-based, and zero or less means nothing was chosen.
            // For example, a result of 2 with options ["A","B","C"] yields "B" at index 1, while
            // any non-positive result gives null.
            if (responseMenu > 0)
            {
                return new SelectionResponse(options[responseMenu - 1], responseMenu - 1);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every public operation except Activate calls this guard first. Calling them before
        /// activation therefore throws ActivationRouteWasNotUsedExceptions instead of a null
        /// reference error.
        /// </summary>
        private void AuthorizeValidate()
        {
            if (_authorizer == null)
                throw new ActivationRouteWasNotUsedExceptions();
        }

        public IReportPartnerPixPayment Pay(IPaymentEntryPix pay)
        {
            AuthorizeValidate();
            IReportPartnerPixPayment transactionSent = _authorizer.Authorize(pay);

            return transactionSent;
        }

        public IReportPartnerPixStatus Status(IStatusEntryPix status)
        {
            AuthorizeValidate();

            var response = _authorizer.Status(status);

            return response;
        }

        public IReportPartnerPixCancel Cancel(ICancelEntryPix cancel)
        {
            AuthorizeValidate();
            var response = _authorizer.Cancel(cancel);
            return response;
        }
    }
}
