/*
 * Runs a card payment against the pinpad and an acquirer client in a fixed order: read the card,
 * read the PIN when the card asks for one, send the authorization, finish the transaction on the
 * card, then prompt for card removal. Each step catches its own failures. Card reading turns a
 * failure into a null card. PIN and network failures surface only through AuthorizationStatus,
 * whose setter raises OnStateChanged. The transaction manager, pinpad facade and merchant report
 * are shared by all steps. Cancel, Capture and Reversal throw NotImplementedException.
 */
using System;
using System.Net.Http;
using Communication.Sdk.Exceptions;
using Talvobex.Core.Builder;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Capture.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Reversal.Interface;
using Talvobex.Core.Helpers.SmartEnums;
using Talvobex.Core.Receipt;
using Talvobex.Core.Service.Interface;
using Talvobex.Core.Transaction;
using Talvobex.Core.Transaction.Reports;
using Talvobex.Core.Transaction.Reports.TypeCode;
using Talvobex.CrossPlatform;
using Pinpad.Sdk;
using Pinpad.Sdk.Exceptions;
using Pinpad.Sdk.Model;
using Pinpad.Sdk.Model.Exceptions;
using Pinpad.Sdk.Model.TypeCode;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Client;
using Tms.Sdk.interfaces;
using static Talvobex.Core.Extension.ConvertEntryExtension;
using static Talvobex.Core.Extension.EnumTypeExtension;

namespace Talvobex.Core.Service
{
    internal class CardService : ICardService
    {
        private readonly IPinpadFacade _pinpadFacade;
        private readonly IActivationReport _merchant;
        private readonly IAcquirerServiceClient _serviceClient;
        private readonly ITransactionManager _transactionManager;
        /// <summary>
        /// Backing field for AuthorizationStatus; in the shown code it is written only through the
        /// property setter.
        /// </summary>
        private Transaction.Reports.TypeCode.AuthorizationStatus authorizationStatus;

        public EventHandler<AuthorizationStatusChangeEventArgs> OnStateChanged { get; set; }
        public string AuthorizationMessage { get; set; }

        /// <summary>
        /// The event carries whatever AuthorizationMessage holds at the moment of the assignment,
        /// so a message must be set before the status if it is to travel with it. With no
        /// subscriber the value is only stored.
        /// </summary>
        public AuthorizationStatus AuthorizationStatus
        {
            get => authorizationStatus;
            private set
            {
                authorizationStatus = value;

                if (OnStateChanged == null)
                    return;

                var eventArgs = new AuthorizationStatusChangeEventArgs()
                {
                    AuthorizationStatus = authorizationStatus,
                    Message = AuthorizationMessage
                };
                OnStateChanged(this, eventArgs);
            }
        }

        public CardService(IPinpadFacade pinpadFacade, IActivationReport merchantInfo,
            ITransactionManager transactionManager, IAcquirerServiceClient serviceClient)
        {
            _pinpadFacade = pinpadFacade;
            _merchant = merchantInfo;
            _transactionManager = transactionManager;
            _serviceClient = serviceClient;
            // Charge(true) is called on the transaction manager once, when the service is built
            // and before any payment runs.
            _transactionManager.Charge(true);
        }

        public IReportPartner Cancel(ICancelEntry entry)
        {
            throw new NotImplementedException();
        }

        public IReportPartner Capture(ICaptureEntry entry)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A failed PIN read does not stop the flow. SendAuthorization runs with the pin that
        /// GetPassword returned, which is null when reading failed or no PIN was needed.
        /// </summary>
        public IReportPartner Payment(IPaymentEntryCard entry)
        {
            CrossPlatformController.Logger.Debug("Initiating Payment Card flow.");

            var card = GetCard(entry);

            // A card that could not be read ends the payment with the undefined error.
            if (card == null)
                return new ReportPartnerCard(new AuthorizationReport(entry.ToTransactionEntry().ToAuthorizationEntry(null), CardPaymentCode.G999.Name, CardPaymentCode.G999.Descripion));

            var pin = GetPassword(entry, card);

            var authorizationReport = SendAuthorization(entry, card, pin);

            FinishingCard(authorizationReport);

            if (authorizationReport.WasSuccessful)
            {
                var needsCapture = authorizationReport.NeedsCaptureTransactions;
            }

            // The removal prompt, a fixed 3000 ms wait and the idle pinpad message run after every
            // authorization outcome, successful or not. They are skipped only on the early return
            // for an unread card.
            _transactionManager.PromptForCardRemoval("RETIRE O CARTAO");
            System.Threading.Thread.Sleep(3000);
            _pinpadFacade.Display.ShowMessage("Exemplo|TEF");

            return new ReportPartnerCard(authorizationReport);
        }


        public IReportPartner Reversal(IReversalEntry entry)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every exception from FinishTransaction is caught here and ends as a log line, plus a
        /// pinpad message in most cases, so Payment always goes on to the removal prompt. The
        /// method returns the print log, or an empty string after a failure.
        /// </summary>
        private string FinishingCard(IAuthorizationReport authorizationReport)
        {
            string print = string.Empty;

            try
            {
                var (printLog, transactionRecord) = _transactionManager.FinishTransaction(authorizationReport);
                print = printLog;
            }
            catch (CardDecisionException cardEx)
            {
                // This log line is written the same way for every CardDecisionStatus. Only
                // DeniedByCard and InvalidResponse then show a pinpad message; any other status is
                // only logged.
                CrossPlatformController.Logger.Error("Denied by card.");

                if (cardEx.CardDecisionStatus
                    == CardDecisionStatus.DeniedByCard)
                {
                    CrossPlatformController.Logger.Error("Waiting for card removal.");
                    _pinpadFacade.Display.ShowMessageWithTimer("Negado", $"pelo cartão");
                }
                else if (cardEx.CardDecisionStatus == CardDecisionStatus.InvalidResponse)
                {
                    CrossPlatformController.Logger.Debug("Invalid response in pinpad, Waiting for card removal.");
                    _pinpadFacade.Display.ShowMessageWithTimer("Cartão removido", $"indevidamente.");
                }
            }
            catch (FinishCardException _)
            {
                CrossPlatformController.Logger.Debug("Card improperly removed.");
                _pinpadFacade.Display.ShowMessageWithTimer("Cartao removido", $"indevidamente.");
            }
            catch (Exception _)
            {
                CrossPlatformController.Logger.Error("Pinpad unknown error.");
                _pinpadFacade.Display.ShowMessageWithTimer("Ouve um erro", "de leitura do cartão.");
            }

            return print;
        }

        /// <summary>
        /// The cast to Card throws InvalidCastException for any other ICard implementation.
        /// Exceptions from Authorize other than HttpRequestException are not caught, so they reach
        /// the caller of Payment.
        /// </summary>
        private IAuthorizationReport SendAuthorization(IPaymentEntryCard entry, ICard card, IPin pin)
        {
            CrossPlatformController.Logger.Debug("Initiating Transactionals Payments flow.");

            var authorizationEntry = new AuthorizationEntryBuilder(
                _merchant,
                entry.ToTransactionEntry(),
                (Card)card,
                pin,
                _pinpadFacade.Infos)
                .Build();

            CrossPlatformController.Logger.Debug($"Initiator Transaction Key: '{authorizationEntry.InitiatorTransactionKey}'.");

            IAuthorizationReport authorizationReport = null;

            // A failed HTTP request gives a network error and an undefined-error report.
            try
            {
                authorizationReport = _serviceClient.Authorize(authorizationEntry);
            }
            catch (HttpRequestException httpExc)
            {
                CrossPlatformController.Logger.Error($"Authorization request failed: {httpExc.Message}");
                this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.NetworkError;
                authorizationReport = new AuthorizationReport(authorizationEntry, CardPaymentCode.G999.Name, CardPaymentCode.G999.Descripion);
            }

            return authorizationReport;
        }

        /// <summary>
        /// Returns null without touching the pinpad when the card needs no password.
        /// </summary>
        private IPin GetPassword(IPaymentEntryCard entry, ICard card)
        {
            IPin pin = null;

            if (card.NeedsPassword)
            {
                CrossPlatformController.Logger.Debug("Reading cardholder password.");

                // If ReadPassword throws, status keeps this default value and the switch below
                // still runs on it. The NotApproved set in the catch can therefore be replaced by
                // whatever that default maps to.
                ResponseStatus status = default(ResponseStatus);

                try
                {
                    status = _transactionManager.ReadPassword(out IPin newPin, card, entry.Amount);
                    pin = newPin;
                }
                catch (OfflineTransactionDeniedException offlineEx)
                {
                    CrossPlatformController.Logger.Error("read pin - Denied offline.");
                    CrossPlatformController.Logger.Error(offlineEx.Message);
                    this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.NotApproved;
                }

                // Maps the read result onto AuthorizationStatus, and each assignment raises
                // OnStateChanged. Cancelled gives UserCancelled, NoPIN gives CardReadingError,
                // Fail and any other non-success value give TechnicalError, Timeout gives TimeOut,
                // and Success leaves the status as it was.
                switch (status)
                {
                    case ResponseStatus.Cancelled:
                        CrossPlatformController.Logger.Error("PIN not read because cardholder cancelled the transaction.");
                        this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.UserCancelled;
                        break;
                    case ResponseStatus.NoPIN:
                        CrossPlatformController.Logger.Error("PIN not read due to timeout.");
                        this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.CardReadingError;
                        break;
                    case ResponseStatus.Fail:
                        CrossPlatformController.Logger.Error("PIN not read due to timeout.");
                        this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.TechnicalError;
                        break;
                    case ResponseStatus.Timeout:
                        CrossPlatformController.Logger.Error("PIN not read due to timeout.");
                        this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.TimeOut;
                        break;
                    default:
                        if (status != ResponseStatus.Success)
                        {
                            CrossPlatformController.Logger.Error("PIN not read due to unexpected error.");
                            this.AuthorizationStatus = Transaction.Reports.TypeCode.AuthorizationStatus.TechnicalError;
                        }
                        break;
                }

                // Puts the idle message back whatever the PIN read returned.
                _pinpadFacade.Display.ShowMessage("Exemplo|TEF");

                CrossPlatformController.Logger.Debug("Finishing Reading cardholder password.");
            }

            return pin;
        }

        /// <summary>
        /// Every exception from ReadCard is logged and swallowed, leaving card null. The finally
        /// block restores the idle message on both the success and failure paths.
        /// </summary>
        private ICard GetCard(IPaymentEntryCard entry)
        {
            CrossPlatformController.Logger.Debug("Reading cardholder flow.");

            ICard card = null;

            try
            {
                // The amount, the product converted to a transaction type and the
                // restricted-voucher flag are all taken from the caller's entry.
                card = _transactionManager.ReadCard(entry.Amount, entry.ProductCard.ConvertToTransactionType(), entry.IsRestrictedSaleVoucher);
            }
            catch (PinpadDisconnectedException _)
            {
                CrossPlatformController.Logger.Warning("pinpad disconnected."); 
            }
            catch (InvalidTableException tableEx)
            {
                CrossPlatformController.Logger.Warning($"Invalid table load data. errors: {tableEx.Message}");
            }
            catch (Exception _)
            {
                CrossPlatformController.Logger.Warning("Card reading returned fail reading instead of success.");
            }
            finally
            {
                _pinpadFacade.Display.ShowMessage("Exemplo|TEF");
            }

            CrossPlatformController.Logger.Debug("Card reading returned success.");

            return card;
        }
    }
}
