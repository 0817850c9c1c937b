/*
 * Contract the controllers depend on for every pinpad, card and Pix operation; AuthorizationCore
 * implements it. Activate must succeed before any other member is called on that implementation,
 * because each of them throws otherwise. Card payment and cancellation return SDK reports. The Pix
 * overloads of Pay and Cancel take Pix entries and return partner Pix reports.
 */
using AutoTEF.Service.Models;
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Transaction.Interfaces;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Common.Tag;
using System.Collections.Generic;

namespace AutoTEF.Service.Business
{
    public interface IAuthorizationCore
    {
        ActivateResponse Activate(string zenvaNia, string connectionName, string partnerName);
        /// <summary>
        /// The optional arguments let non-PDV callers pass only the key, amount and splits.
        /// </summary>
        ICancellationReport Cancel(string transactionKey, decimal amount, List<SplitPayments> splits = null, TransactionType transactionType = TransactionType.UNSPECIFIED, string maskedPan = null);
        IBaseResponse Healthcheck();
        IAuthorizationReport Pay(TransactionEntry transaction);
        bool SendMessage(string message, string secondMessage, Pinpad.Sdk.Model.DisplayPaddingType format);
        SelectionResponse ShowSelectionMenu(string header, params string[] options);
        IReportPartnerPixPayment Pay(IPaymentEntryPix pay);
        IReportPartnerPixCancel Cancel(ICancelEntryPix cancel);
        /// <summary>
        /// Return the status of the specific transaction
        /// </summary>
        IReportPartnerPixStatus Status(IStatusEntryPix status);
    }
}
