/*
 * Runs card and Pix payments against a pinpad and a remote acquirer client, and queues a telemetry
 * entry for each operation. The card path goes ReadCard, then ReadPassword when the card needs it,
 * then SendAuthorizationAndGetReport. That last step sends the authorization, finishes the
 * transaction on the pinpad, captures when needed, and reverses through
 * CancelationByFailTransaction when a later step fails. Each step moves the shared
 * AuthorizationStatus, whose setter raises OnStateChanged. The operations build PoiReport entries,
 * and PoiReportLogger or PixPoiReportLogger sends them on a background task.
 */
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Exceptions.Transaction;
using Talvobex.Core.Extension;
using Talvobex.Core.Helpers;
using Talvobex.Core.Helpers.SmartEnums;
using Talvobex.Core.Provider;
using Talvobex.Core.Service.Interface;
using Talvobex.Core.Transaction.Interfaces;
using Talvobex.Core.Transaction.Operations;
using Talvobex.Core.Transaction.Reports.TypeCode;
using Talvobex.CrossPlatform;
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Exceptions;
using Pinpad.Sdk.Model;
using Pinpad.Sdk.Model.Exceptions;
using Pinpad.Sdk.Model.TypeCode;
using PoiReport.Sdk.Domain;
using PoiReport.Sdk.Domain.Bases;
using PoiReport.Sdk.Domain.Components;
using PoiReport.Sdk.Domain.Events;
using PoiReport.Sdk.Report.Entry;
using PoiReport.Sdk.Report.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using IAuthorizer = Talvobex.Core.Authorization.IAuthorizer;

namespace Talvobex.Core
{
    /// <summary>
    /// Implements both authorizer interfaces over one pinpad facade and one merchant. The status,
    /// the Pix amount and the pinpad display are instance state, so calls on one instance are
    /// expected to run one after another rather than overlap.
    /// </summary>
    internal sealed class Authorizer : IAuthorizer, ICardPaymentAuthorizer
    {
        /// <summary>
        /// Backing field for AuthorizationStatus. Assign through the property, not this field, so
        /// that OnStateChanged is raised for every state change.
        /// </summary>
        private AuthorizationStatus authorizationStatus;
        /// <summary>
        /// Holds the amount of the last Pix Authorize call. Status reads it to fill the telemetry
        /// amount, so a Status call made before any Pix Authorize reports zero.
        /// </summary>
        private decimal pixAmount;

        public IPinpadFacade PinpadFacade { get; private set; }

        public Poi.Sdk.Client.IAcquirerServiceClient AuthorizationProvider { get; private set; }

        public PaperReceiptPrinter ReceiptPrinter { get; }

        public Tms.Sdk.interfaces.IActivationReport Merchant { get; internal set; }

        public DisplayableMessages PinpadMessages { get; set; }

        public EventHandler<AuthorizationStatusChangeEventArgs> OnStateChanged { get; set; }

        public string AuthorizationMessage { get; set; }

        public AuthorizationStatus AuthorizationStatus
        {
            get { return authorizationStatus; }
            // Every assignment raises OnStateChanged, even when the value is unchanged. With no
            // subscriber, the setter only stores the value.
            private set
            {
                authorizationStatus = value;
                if (OnStateChanged == null) return;
                // The event carries whatever AuthorizationMessage holds at that moment, which may
                // be text left over from an earlier state.
                var authorizationArgs = new AuthorizationStatusChangeEventArgs() { AuthorizationStatus = authorizationStatus,    Message = AuthorizationMessage };
                OnStateChanged(this, authorizationArgs);
            }
        }

        internal TransactionManager TransactionManager { get; set; }

        /// <summary>
        /// Stays null when the three-argument constructor is used. PoiReportLogger and
        /// PixPoiReportLogger then log and return without sending anything.
        /// </summary>
        private readonly PoiReport.Sdk.Service.Interface.IPoiReportService poiService;
        /// <summary>
        /// Pix service used by the Pix Authorize, Cancel and Status overloads. Only the
        /// five-argument constructor sets it.
        /// </summary>
        private readonly IPixService _service;
        /// <summary>
        /// Leaves every dependency null. The public constructors chain through it, and any other
        /// caller must set TransactionManager, Merchant and the facade before using the instance.
        /// </summary>
        internal Authorizer() { }

        /// <summary>
        /// Order matters here. Validate runs first, so TransactionManager is never built from a
        /// null merchant or an empty SaleAffiliationKey.
        /// </summary>
        public Authorizer(IPinpadFacade pinpadFacade,
                          Tms.Sdk.interfaces.IActivationReport merchantInfo,
                          DisplayableMessages pinpadMessages) : this()
        {
            Validate(pinpadFacade, merchantInfo);

            PinpadFacade = pinpadFacade;
            // The manager is bound to the sale affiliation key of this merchant, and every card
            // read, PIN read and finish command goes through it.
            TransactionManager = new TransactionManager(PinpadFacade, merchantInfo.SaleAffiliationKey);
            AuthorizationProvider = Poi.Sdk.AcquirerServiceClientProvider.Get(UriProvider.AuthorizationUri);
            Merchant = merchantInfo;
            // A null message set is replaced with a default instance, so later calls can read
            // PinpadMessages labels without null checks.
            PinpadMessages = pinpadMessages ?? new DisplayableMessages();
            // The printer receives this authorizer. Create it only after Merchant and the facade
            // are assigned.
            ReceiptPrinter = new PaperReceiptPrinter(this);
            // Constructing the object already writes the main label to the pinpad screen, so the
            // device must be connected at this point.
            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
        }

        /// <summary>
        /// Adds telemetry and Pix support on top of the three-argument constructor. That
        /// constructor runs first, so its validation and pinpad setup apply here too.
        /// </summary>
        public Authorizer(IPinpadFacade pinpadFacade,
                          Tms.Sdk.interfaces.IActivationReport merchantInfo,
                          PoiReport.Sdk.Service.Interface.IPoiReportService poiService,
                          IPixService pixService,
                          DisplayableMessages pinpadMessages) : this(pinpadFacade, merchantInfo, pinpadMessages)
        {
            this.poiService = poiService;
            this._service = pixService;
        }

        /// <summary>
        /// Full card authorization. It reads the card, reads the PIN when the card asks for it,
        /// then sends, finishes and maybe captures or reverses through
        /// SendAuthorizationAndGetReport. When card or PIN reading fails, the returned report is
        /// built from CardPaymentCode.FromCode on the numeric ResponseStatus. The report is not a
        /// network answer in that case. operationStatus reports only the outcome of reading the
        /// card and PIN, not the authorization result.
        /// </summary>
        public Poi.Sdk.Authorization.Report.IAuthorizationReport Authorize(ITransactionEntry transaction, 
                                                                           out ResponseStatus operationStatus)
        {
            // This source is handed to the background logger, which cancels it when it ends. Its
            // token only stops Task.Run if it is already cancelled before the task starts.
            var cts = new System.Threading.CancellationTokenSource();

            // Amount is stored in cents and truncated by the int cast. For example, 12.34 becomes
            // 1234, and 12.345 also becomes 1234.
            var paymentTransaction = new PaymentPoiReportEntry
            {
                Amount = (int)(transaction.Amount * 100),
                AppId = string.Join("|", Merchant.CompanyName, CrossPlatformController.ConfigurationController.SoftwareHousePartner.Split('*')[0]),
                Installments = transaction.Installment?.TotalNumberOfPayments ?? 0,
                InstallmentsType = (int?)transaction.Installment?.Type ?? 0,
                BeginTime = System.DateTime.UtcNow
            };

            var payment = paymentTransaction;
            CrossPlatformController.Logger.Debug("Initiating 'Authorize' flow.");
            payment.ITK = transaction.InitiatorTransactionKey;
            CrossPlatformController.Logger.Debug($"Initiator Transaction Key: '{transaction.InitiatorTransactionKey}'.");

            var eventPayment = new Event
            {
                Type = EventType.Collect,
                BeginTime = DateTime.Now,
                Data = new DataEvent { Itk = transaction.InitiatorTransactionKey }
            };

            // Called back from the pinpad card read. A non-OK status records its offline code and
            // the raw command string, and a null response records a "null" error. The event's
            // status code and end time are stamped in every case.
            Action<IBaseResponse> ReadCardCallbackActionForReport = response =>
            {
                if (response != null
                    && response.RSP_STAT?.HasValue == true
                    && response.RSP_STAT?.Value != AbecsResponseStatus.Ok)
                {
                    payment.Errors.Add(new Error
                    {
                        Code = PinpadCodeOffline.FromResponseStatus(response.RSP_STAT.Value),
                        Time = DateTime.UtcNow,
                        Detail = "Pinpad Response Command String: " + response.GetCommandString()
                    });
                }
                else if (response == null)
                {
                    payment.Errors.Add(new Error
                    {
                        Code = "null",
                        Time = DateTime.UtcNow,
                        Detail = "response null"
                    });
                }


                // For a null response the status code stays null, because the conditional access
                // short-circuits.
                eventPayment.StatusCode = response?.RSP_STAT?.Value.ToString();
                eventPayment.EndTime = DateTime.UtcNow;
            };

            // The card-read event is added after ReadCard returns, so the callback has already
            // filled its end time and status when the entry is queued.
            operationStatus = ReadCard(out var cardInfo, transaction, ReadCardCallbackActionForReport);

            payment.Events.Add(eventPayment);

            // Card fields are copied even on a failed read, as long as a card object came back.
            // ReadCard returns null cardInfo on exceptions, and then this block is skipped.
            if (cardInfo != null) {
                payment.Aid = cardInfo.ApplicationId;
                payment.Bin = cardInfo.Bin;
                payment.Brand = cardInfo.BrandName;
                payment.Type = MapperTypePayment(transaction.Type, cardInfo.IsVoucher, cardInfo.IsTicket);
                payment.EntryMode = this.GetXmlAttrNameFromEnumValue<Poi.Sdk.Authorization.Tag.CardReadingMode>(cardInfo.ReadingMode);
                payment.CapkIndex = cardInfo.CapkIdx;
                payment.IsFallBack = cardInfo.IsFallback;
            }

            // On a read failure the method stops here. It restores the main label, queues
            // telemetry and returns a report built from the read status, so no network request is
            // made.
            if (operationStatus != ResponseStatus.Ok)
            {
                PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
                CrossPlatformController.Logger.Warning($"Card reading returned status '{operationStatus}' instead of success.");

                System.Threading.Tasks.Task.Run(() => PoiReportLogger(payment, cts), cts.Token);

                // The cast relies on ResponseStatus values lining up with CardPaymentCode codes.
                // The resulting Name and Descripion become the report's response code and reason.
                var cardPaymentStatus = CardPaymentCode.FromCode((int)operationStatus);

                return new Poi.Sdk.Authorization.Report.AuthorizationReport(Talvobex.Core.Extension.ConvertEntryExtension.ToAuthorizationEntry(transaction, cardInfo) ,cardPaymentStatus.Name, cardPaymentStatus.Descripion);
            }    

            CrossPlatformController.Logger.Debug("Card reading returned success.");

            // Tracks the finish-transaction command on the pinpad. It is added to the entry either
            // in the offline-denial path or after the authorization round trip.
            var sendAuthPinpadEvent = new Event
            {
                Type = EventType.Collect,
                BeginTime = DateTime.Now,
                Data = new DataEvent { Itk = transaction.InitiatorTransactionKey }

            };

            // Passed to FinishAuthorization through SendAuthorizationAndGetReport. A missing
            // response or a non-OK pinpad status is recorded as an error before the event is
            // stamped.
            Action<IBaseResponse> SendAuthResponseCallbackActionForReport = response =>
            {
                if (response == null)
                {
                    payment.Errors.Add(new Error
                    {
                        Time = DateTime.UtcNow,
                        Code = "Response Error",
                        Detail = $"Pinpad no Respose"
                    });
                }
                else if (response.RSP_STAT?.HasValue == true && response.RSP_STAT?.Value != AbecsResponseStatus.Ok)
                {

                    payment.Errors.Add(new Error
                    {
                        Time = DateTime.UtcNow,
                        Code = PinpadCodeOffline.FromResponseStatus(response.RSP_STAT.Value),
                        Detail = $"Pinpad Response Command String: " + response.GetCommandString()
                    });
                }

                sendAuthPinpadEvent.StatusCode = $"{response?.RSP_STAT?.Value}";
                sendAuthPinpadEvent.EndTime = DateTime.UtcNow;
            };

            // Tracks the network authorization call. It is added to the entry only on the online
            // path, after SendAuthorizationAndGetReport returns.
            var sendAuthResponseEvent = new Event
            {
                Type = EventType.Collect,
                BeginTime = DateTime.Now,
                Data = new DataEvent { Itk = transaction.InitiatorTransactionKey }
            };

            // Called with the acquirer's answer. A failed answer adds its code and reason as an
            // error. A missing response code is stamped as "None".
            Action<Poi.Sdk.Common.Base.IReportBase> WebResponseCallbackActionForReport = report =>
            {
                if (!report.WasSuccessful)
                {
                    payment.Errors.Add(new Error
                    {
                        Time = DateTime.UtcNow,
                        Code = report.ResponseCode,
                        Detail = report.ResponseReason
                    });
                }

                sendAuthResponseEvent.StatusCode = report.ResponseCode ?? "None";
                sendAuthResponseEvent.EndTime = DateTime.UtcNow;
            };

            // Stays null when the card does not need a PIN. CreateAuthorizationEntry then leaves
            // the PIN block, KSN and EMV data empty.
            var cardholderPasswordInfo = null as IPin;

            // When this point is reached, reading succeeded. The card itself decides whether a PIN
            // read is required.
            if (cardInfo.NeedsPassword)
            {
                CrossPlatformController.Logger.Debug("Reading cardholder password.");
                try
                {
                    var readPinEvent = new Event
                    {
                        Type = EventType.Collect,
                        BeginTime = DateTime.Now,
                        Data = new DataEvent { Itk = transaction.InitiatorTransactionKey }
                    };
                    // PIN-read callback. Besides pinpad errors it records any TVR messages, joined
                    // with "; ", as a single "TVR" error. For example, two messages a and b give
                    // Detail "a; b".
                    Action<IBaseResponse, string[]> readPinCallbackAction = (response, tvrMessage) =>
                    {
                        if (response == null)
                        {
                            payment.Errors.Add(new Error
                            {
                                Time = DateTime.UtcNow,
                                Code = "Response Error",
                                Detail = $"Pinpad no response"
                            });
                        }
                        else if (response.RSP_STAT?.HasValue == true
                                 && response.RSP_STAT?.Value != AbecsResponseStatus.Ok)
                        {

                            payment.Errors.Add(new Error
                            {
                                Time = DateTime.UtcNow,
                                Code = response.RSP_STAT?.Value.ToString(),
                                Detail = $"Pinpad Response Command String: " + response.GetCommandString()
                            });
                        }


                        // A null or empty TVR array adds no error.
                        if (tvrMessage != null && tvrMessage.Length > 0)
                        {
                            payment.Errors.Add(new Error
                            {
                                Time = DateTime.UtcNow,
                                Code = "TVR",
                                Detail = string.Join("; ", tvrMessage)
                            });
                        }


                        readPinEvent.EndTime = DateTime.UtcNow;
                    };

                    // ReadPassword also copies the application cryptogram into cardInfo on
                    // success, so the later authorization entry carries it.
                    operationStatus = ReadPassword(out cardholderPasswordInfo, cardInfo, transaction.Amount, readPinCallbackAction);

                    payment.Events.Add(readPinEvent);

                    if (operationStatus != ResponseStatus.Ok)
                    {
                        PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
                        CrossPlatformController.Logger.Warning($"Password reading returned status '{operationStatus}' instead of success.");

                        System.Threading.Tasks.Task.Run(() => PoiReportLogger(payment, cts), cts.Token);

                        var cardPaymentResponse = CardPaymentCode.FromCode((int)operationStatus);

                        return new Poi.Sdk.Authorization.Report.AuthorizationReport(Talvobex.Core.Extension.ConvertEntryExtension.ToAuthorizationEntry(transaction, cardInfo), cardPaymentResponse.Name, cardPaymentResponse.Descripion);
                    }
                }
                catch (OfflineTransactionDeniedException)
                {
                    // An offline denial raised during the PIN read skips the network entirely. It
                    // answers with the N201 code and still sends the finish command, so the pinpad
                    // closes the card session.
                    CrossPlatformController.Logger.Error("read pin - Denied offline.");

                    PinpadFacade.Display.ShowMessageWithTimer(PinpadMessages.DeclinedMessage);
                    PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
                    AuthorizationStatus = AuthorizationStatus.NotApproved;

                    var authorizationEntry = Talvobex.Core.Extension.ConvertEntryExtension.ToAuthorizationEntry(transaction, cardInfo);
                    CrossPlatformController.Logger.Error("Finishing Transaction (FNC)");
                    // The N201 report is returned as is, and it is the one passed to
                    // FinishAuthorization.
                    var report = new Poi.Sdk.Authorization.Report.AuthorizationReport(authorizationEntry, CardPaymentCode.N201.Name, CardPaymentCode.N201.Descripion);

                    payment.ProcessingTime = DateTime.UtcNow;
                    // Exceptions from the finish command are not caught here, so they propagate to
                    // the caller of Authorize.
                    FinishAuthorization(report, SendAuthResponseCallbackActionForReport);
                    payment.Events.Add(sendAuthPinpadEvent);

                    System.Threading.Tasks.Task.Run(() => PoiReportLogger(payment, cts), cts.Token);
                    return report;
                }
            }
            else
            {
                CrossPlatformController.Logger.Debug("The card does not need password entry.");
            }

            CrossPlatformController.Logger.Debug("Sending the transaction to Contoso Acquirer authorizer.");

            // ProcessingTime and ReceivedTime bracket the whole of SendAuthorizationAndGetReport.
            // That span includes the pinpad finish, any capture or reversal, and the card-removal
            // waits.
            payment.ProcessingTime = System.DateTime.UtcNow;
            // Any reversal or capture happens inside this call. The returned report may be a
            // replacement report rather than the acquirer's original answer.
            var reportAuthorization = SendAuthorizationAndGetReport(cardInfo, transaction, cardholderPasswordInfo, SendAuthResponseCallbackActionForReport, WebResponseCallbackActionForReport);
            payment.ReceivedTime = DateTime.UtcNow;
            payment.EndTime = System.DateTime.UtcNow;
            payment.StatusCode = !reportAuthorization.WasSuccessful ? reportAuthorization.ResponseReason : reportAuthorization.ResponseReason ?? "0000";
            payment.ATK = reportAuthorization.AcquirerTransactionKey;
            // A card-decision error set by SendAuthorizationAndGetReport, for example an AAC from
            // the card, is copied into the telemetry errors here.
            var errorData = reportAuthorization.GetErrorCardDecision();
            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);

            if (errorData != null) {
                payment.Errors.Add(errorData);
            }

            // The order of events in the entry is pinpad finish, then network send. This is not
            // the order in which the steps happened.
            payment.Events.Add(sendAuthPinpadEvent);
            payment.Events.Add(sendAuthResponseEvent);
            CrossPlatformController.Logger.Debug("Finishing 'Authorize' flow.");

            // Telemetry is sent without awaiting, so the report is returned before the upload
            // finishes or fails.
            System.Threading.Tasks.Task.Run(() => PoiReportLogger(payment, cts), cts.Token);

            return reportAuthorization;
        }

        /// <summary>
        /// Reads the masked PAN through the manager and then always waits for card removal,
        /// whatever the read status. When reading fails, pan may be null or empty while the status
        /// explains why.
        /// </summary>
        public AuthorizationStatus GetSecurePan(out string pan)
        {
            CrossPlatformController.Logger.Debug("Initiating 'GetSecurePan' flow.");
            CrossPlatformController.Logger.Debug("Reading masked PAN from card.");
            var status = TransactionManager.GetSecurePan(out pan, Merchant.SaleAffiliationKey);
            CrossPlatformController.Logger.Debug($"Reading status: '{status}'.");
            CrossPlatformController.Logger.Debug($"PAN read: '{!string.IsNullOrEmpty(pan)}'. Waiting for card removal.");
            CrossPlatformController.Logger.Debug("Waiting for card removal.");
            PromptForCardRemoval(PinpadMessages.MainLabel);
            CrossPlatformController.Logger.Debug("Finishing 'GetSecurePan' flow.");

            return status;
        }

        /// <summary>
        /// Card cancellation without splits, using the default transaction type and no PAN check.
        /// </summary>
        public Poi.Sdk.Cancellation.Report.ICancellationReport Cancel(string acquirerTransactionKey, 
                                                                      decimal amount)
        {
            return Cancel(acquirerTransactionKey, amount, null);
        }

        /// <summary>
        /// Cancels a card transaction by its acquirer key. When the app runs as PDV, it first
        /// re-reads the card and requires the same masked PAN and a defined transactionType.
        /// Otherwise no card is touched. A PDV call missing either value returns a G999 report
        /// without calling the acquirer.
        /// </summary>
        public Poi.Sdk.Cancellation.Report.ICancellationReport Cancel(string acquirerTransactionKey, 
                                                                      decimal amount,
                                                                      List<Poi.Sdk.Common.Tag.SplitPayments> splits,
                                                                      TransactionType transactionType = TransactionType.Undefined,
                                                                      string maskedPan = null,
                                                                      string rrn = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Cancel' flow.");
            // Telemetry for the cancellation. The card read for the PDV check also writes into
            // this entry.
            var poiPrCancellation = new PoiReport.Sdk.Domain.CancellationPoiReportEntry
            {
                BeginTime = System.DateTime.Now,
                ATK = acquirerTransactionKey
            };

            var prCancellation = poiPrCancellation;
            var PinpadModel = PinpadFacade.Infos.Specifications;
            var PinpadFirmwareVersion = PinpadFacade.Infos.ManufacturerVersion;
            var PinpadOperatingSystemVersion = PinpadFacade.Infos.OperatingSystemVersion;
            var MicroPosPackVersion = CrossPlatformController.ConfigurationController.MicroPosPackVersion;
            var StoneModuleAcquirerVersion = CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion;


            // The entry is always sent with capture enabled and reason code "4000". VersionNumber
            // joins five pinpad and package versions with '/', for example "m/f/o/p/s".
            var cancellationEntry = new Poi.Sdk.Cancellation.Entry.CancellationEntry
            {
                Amount = amount,
                TransactionType = transactionType.ConvertToTAccountType(),
                CaptureTransaction = true,
                SaleAffiliationKey = Merchant.SaleAffiliationKey,
                AcquirerTransactionKey = acquirerTransactionKey,
                ReasonCode = "4000",
                CompanyName = Merchant.CompanyName,
                SystemName = CrossPlatformController.ConfigurationController.SystemName,
                ShortNamePartner = CrossPlatformController.ConfigurationController.SoftwareHousePartner,
                VersionNumber = PinpadModel + "/" + PinpadFirmwareVersion + "/" + PinpadOperatingSystemVersion + "/" + MicroPosPackVersion + "/" + StoneModuleAcquirerVersion,
                SerialNumber = PinpadFacade.Infos.SerialNumber,
                TerminalManufacturer = PinpadFacade.Infos.ManufacturerName,
                TerminalModel = PinpadFacade.Infos.Model,
                Splits = splits
            };

            // Stays null outside PDV mode. The receipt call below only runs in PDV mode, where it
            // has been filled.
            var transactionConsult = null as Poi.Sdk.Authorization.Report.ICard;


            if (CrossPlatformController.IsPdv)
            {
                CrossPlatformController.Logger.Debug("Is PDV.");

                // Both values are required because the masked PAN is compared with the re-read
                // card and the type drives that card read.
                if (maskedPan == null ||transactionType == TransactionType.Undefined)
                {
                    CrossPlatformController.Logger.Debug("Masked pan or TransactionType  Error for PDV to cancel.");
                    return new Poi.Sdk.Cancellation.Report.CancellationReport(cancellationEntry, "G999", "Unspecified error");
                }


                // Reads the card presented for the cancellation, using the requested type and
                // amount, and records the read into prCancellation.
                transactionConsult = TransactionManager.ReadCardForCancellation(transactionType, amount, prCancellation);

                // The comparison is exact and case-sensitive, so a PAN masked in a different
                // format counts as a mismatch. A mismatch shows the messages and throws
                // CardMismatchException, and no cancellation is sent.
                if (!transactionConsult.MaskedPrimaryAccountNumber.Equals(maskedPan))
                {
                    CrossPlatformController.Logger.Debug("masked PAN reading is different in transaction.");
                    PinpadFacade.Display.ShowMultilineMessageWithTimer("Cartao diferente", "do utilizado", "na compra!");
                    PinpadFacade.Display.ShowMessageWithTimer(PinpadMessages.DeclinedMessage);
                    PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);

                    throw new CardMismatchException();
                }
            }

            CrossPlatformController.Logger.Debug($"ITK to cancel: '{cancellationEntry.InitiatorTransactionKey}'.");
            CrossPlatformController.Logger.Debug($"ATK to cancel: '{cancellationEntry.AcquirerTransactionKey}'.");
            CrossPlatformController.Logger.Debug($"Amount to cancel: '{cancellationEntry.Amount}'.");
            CrossPlatformController.Logger.Debug("Cancelling the transaction.");

            var sendCancelEvent = new Event
            {
                Type = EventType.Cancellation,
                BeginTime = DateTime.Now,
                Data = new DataEvent { Itk = cancellationEntry.InitiatorTransactionKey }
            };

            // Records a failed acquirer answer as an error and stamps the cancellation event. The
            // callback is invoked by AuthorizationProvider.Cancel below.
            Action<Poi.Sdk.Common.Base.IReportBase> WebResponseCallbackActionForReport = webReport =>
            {
                if (!webReport.WasSuccessful)
                {
                    prCancellation.Errors.Add(new Error
                    {
                        Time = DateTime.UtcNow,
                        Code = webReport.ResponseCode,
                        Detail = webReport.ResponseReason
                    });
                }

                sendCancelEvent.StatusCode = webReport.ResponseCode;
                sendCancelEvent.EndTime = DateTime.UtcNow;
            };

            // Exceptions from the acquirer call are not caught here, and they propagate after the
            // pinpad has already been used.
            var report = AuthorizationProvider.Cancel(cancellationEntry, WebResponseCallbackActionForReport);

            prCancellation.EndTime = DateTime.UtcNow;
            prCancellation.Events.Add(sendCancelEvent);

            // The approval message and receipt appear only in PDV mode. Other callers get the
            // report without any receipt data created here.
            if (report.WasSuccessful && CrossPlatformController.IsPdv)
            {
                PinpadFacade.Display.ShowMessageWithTimer(PinpadMessages.ApprovedMessage);
                report.CreateReceipt(Merchant.ZenvaNia, Merchant.Address.Street, Merchant.Address.City, 
                                    Merchant.Address.ZipCode, Merchant.IdentityCode, Merchant.CompanyName, rrn, transactionConsult);
            }


            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);
            CrossPlatformController.Logger.Debug($"Cancellation status: '{report.WasSuccessful}'.");
            CrossPlatformController.Logger.Debug($"Cancellation response code: '{report.ResponseCode}'.");


            CrossPlatformController.Logger.Debug("Finishing 'Cancel' flow.");

            // A new source is created per queued upload because PoiReportLogger cancels the one it
            // receives.
            var cts = new System.Threading.CancellationTokenSource();

            System.Threading.Tasks.Task.Run(() => PoiReportLogger(prCancellation, cts), cts.Token);

            return report;
        }

        /// <summary>
        /// Delegates to the paper printer and returns its success flag. The pinpad and the
        /// authorization status are not touched.
        /// </summary>
        public bool Reprint(Poi.Sdk.Authorization.Report.IPaperReceipt receiptData)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Reprint' flow.");
            var result = ReceiptPrinter.Print(receiptData);
            CrossPlatformController.Logger.Debug("Finishing 'Reprint' flow.");

            return result;
        }

        /// <summary>
        /// Pix payment. It requires the five-argument constructor and throws ArgumentNullException
        /// when no Pix service was given. The amount is stored for a later Status call, and the
        /// service result is returned unchanged.
        /// </summary>
        public IReportPartnerPixPayment Authorize(IPaymentEntryPix entry)
        {
            if (_service == null)
            {
                throw new ArgumentNullException("Pix service not instantiated");
            }

            CrossPlatformController.Logger.Debug($"Initiating 'Authorize' flow.");            

            // Set before the service call, so a payment that throws still leaves this amount for
            // the next Status.
            pixAmount = entry.Amount;


            var authorize = _service.Payment(entry);
            CrossPlatformController.Logger.Debug($"Finishing 'Authorize' flow.");

            // The main label is restored only on failure. On success the pinpad keeps whatever the
            // service left on screen.
            if (!authorize.WasSuccessfull)
            {
                PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);
            }

            return authorize;
        }


        /// <summary>
        /// Passes the Pix cancellation to the service, then restores the main label. No telemetry
        /// is sent for this operation.
        /// </summary>
        public IReportPartnerPixCancel Cancel(ICancelEntryPix entry)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Cancel' flow.");

            var result = _service.Cancel(entry);

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);
            CrossPlatformController.Logger.Debug("Finishing 'Cancel' flow.");

            return result;
        }

        /// <summary>
        /// Queries a Pix payment and reports it to telemetry as a PIX payment with entry mode "QRC"
        /// and the transaction id as ATK. The amount comes from the last Pix Authorize on this
        /// instance.
        /// </summary>
        public IReportPartnerPixStatus Status(IStatusEntryPix entry)
        {
            CrossPlatformController.Logger.Debug($"Initiating 'Status' flow.");

            var cts = new System.Threading.CancellationTokenSource();

            var status = null as IReportPartnerPixStatus;

            // The same cents conversion as the card path. For example, a pixAmount of 25.5 gives
            // 2550.
            var poipayment = new PoiReport.Sdk.Domain.PaymentPoiReportEntry
            {
                Amount = (int)(pixAmount * 100),
                AppId = string.Join("|", Merchant.CompanyName, CrossPlatformController.ConfigurationController.SoftwareHousePartner.Split('*')[0]),
                Type = PoiReport.Sdk.Domain.PaymentType.PIX,
                ATK = entry.TransactionId,
                EntryMode = "QRC",
                BeginTime = DateTime.UtcNow
            };

            var payment = poipayment;

            payment.ProcessingTime = DateTime.UtcNow;
            status = _service.Status(entry);
            payment.ReceivedTime = DateTime.UtcNow;
            payment.EndTime = DateTime.UtcNow;

            // On failure the service's code and reason become a telemetry error. The error event
            // built here is not added to the entry.
            if (!status.WasSuccessfull)
            {
                var paymentErrorEvent = new Event
                {
                    Type = EventType.Collect,
                    BeginTime = DateTime.Now
                };

                paymentErrorEvent.Data = new DataEvent { Itk = payment.ITK };

                payment.Errors.Add(new Error
                {
                    Time = DateTime.UtcNow,
                    Code = status.ResponseCode,
                    Detail = status.ResponseReason
                });


            }

            // The status code is taken straight from the service, so an empty code reaches
            // PixPoiReportLogger unchanged. That logger does not fill defaults the way
            // PoiReportLogger does.
            payment.StatusCode = status.ResponseCode;

            // Uses the Pix logger, which only handles payment entries and leaves StatusCode as it
            // is.
            System.Threading.Tasks.Task.Run(() => PixPoiReportLogger(payment, cts), cts.Token);

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel, null, DisplayPaddingType.Right);
            CrossPlatformController.Logger.Debug("Finishing 'Status' flow.");

            return status;
        }

        /// <summary>
        /// Downloads tables with up to attempts tries. Once a try fails, the next tries force the
        /// update. The do-while always makes at least one try, even when attempts is 0 or negative.
        /// </summary>
        public bool UpdateTables(int attempts, bool forceUpdate = false)
        {
            CrossPlatformController.Logger.Debug("Initiating 'UpdateTables' flow.");
            var flag = false;
            var count = 0;

            AuthorizationStatus = AuthorizationStatus.TableDownloading;

            // Example with attempts = 3 and forceUpdate = false: the first try fails, forceUpdate
            // becomes true, and the second try succeeds. The loop ends with count 2 and returns
            // true.
            do
            {
                flag = TransactionManager.Charge(forceUpdate);

                if (!flag)
                {
                    forceUpdate = true;
                }

                count++;

            } while (!flag && count < attempts);
                

            // Success leaves the status at TableDownloading, because only failure moves it on, to
            // TableDownloadingError.
            if (!flag)
            {
                AuthorizationStatus = AuthorizationStatus.TableDownloadingError;
            }

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            CrossPlatformController.Logger.Debug($"Updating table status: '{flag}'.");
            CrossPlatformController.Logger.Debug("Finishing 'UpdateTables' flow.");
            return flag;
        }

        /// <summary>
        /// Reads a card through the manager and turns the outcome into an AuthorizationStatus.
        /// Every listed exception is caught and turned into a status with cardInfo set to null, so
        /// callers get a status rather than an exception. A magnetic-stripe read with an undefined
        /// type asks the cardholder for credit or debit and writes the answer into
        /// transaction.Type.
        /// </summary>
        public ResponseStatus ReadCard(out Poi.Sdk.Authorization.Report.ICard cardInfo, ITransactionEntry transaction, 
                                              Action<IBaseResponse> action = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'ReadCard' flow.");
            // Setting this raises OnStateChanged before the pinpad waits for a card.
            AuthorizationStatus = AuthorizationStatus.AwaitingCard;

            ResponseStatus operationStatus;

            try
            {
                CrossPlatformController.Logger.Debug("Performing card reading.");

                operationStatus = TransactionManager.ReadCard(out cardInfo, transaction, action);

                CrossPlatformController.Logger.Debug($"Card reading status: '{operationStatus}'.");

                // Ok leaves the status at AwaitingCard. Only failures move it, and any status not
                // listed becomes CardReadingError.
                switch (operationStatus)
                {
                    case ResponseStatus.Ok:
                        break;
                    case ResponseStatus.UserCancelled:
                    case ResponseStatus.Aborted:
                        AuthorizationStatus = AuthorizationStatus.UserCancelled;
                        break;
                    case ResponseStatus.InvalidCard:
                        AuthorizationStatus = AuthorizationStatus.DumbCard;
                        break;
                    case ResponseStatus.ErrorCardblocked:
                        AuthorizationStatus = AuthorizationStatus.InvalidCard;
                        break;
                    case ResponseStatus.Timeout:
                        AuthorizationStatus = AuthorizationStatus.TimeOut;
                        break;
                    case ResponseStatus.TableNotFound:
                        AuthorizationStatus = AuthorizationStatus.CardNotFound;
                        break;
                    default:
                        AuthorizationStatus = AuthorizationStatus.CardReadingError;
                        break;
                }
            }
            catch (InvalidTableException)
            {
                // An invalid EMV table is the only case that reports a fatal read error. It is
                // mapped to ResponseStatus.InvalidTable.
                CrossPlatformController.Logger.Error("Fatal error - Invalid EMV table exception.");
                AuthorizationStatus = AuthorizationStatus.CardReadingFatalError;
                operationStatus = ResponseStatus.InvalidTable;
                cardInfo = null;
            }
            catch (PinpadDisconnectedException)
            {
                // A disconnected pinpad is returned as TableNotFound. Callers that map statuses to
                // codes, such as Authorize, treat it the same as a missing table.
                CrossPlatformController.Logger.Error("Error - None pinpad connected.");
                AuthorizationStatus = AuthorizationStatus.PinpadNotFoundError;
                operationStatus = ResponseStatus.TableNotFound;
                cardInfo = null;
            }
            catch (PropertyParseException pEx)
            {
                CrossPlatformController.Logger.Error("Error - Unsupported card detected.");
                CrossPlatformController.Logger.Error(pEx.Message + " CommandString: " + pEx.CommandString);
                CrossPlatformController.Logger.Error("PropertyName: " + pEx.PropertyName + "  PropertyValue:" + pEx.PropertyString);
                AuthorizationStatus = AuthorizationStatus.InvalidCard;
                operationStatus = ResponseStatus.ErrorReadCard;
                cardInfo = null;
            }
            catch (ArgumentException argEx)
            {
                CrossPlatformController.Logger.Error("Error - Invalid " + argEx.Message + ".");

                AuthorizationStatus = AuthorizationStatus.InvalidCard;
                operationStatus = ResponseStatus.ErrorReadCard;
                cardInfo = null;
            }
            catch (Poi.Sdk.Exceptions.InvalidConnectionException)
            {
                CrossPlatformController.Logger.Error("Error - No internet connection found.");

                AuthorizationStatus = AuthorizationStatus.NetworkError;
                operationStatus = ResponseStatus.ErrorReadCard;
                cardInfo = null;
            }
            catch (Exception e)
            {
                CrossPlatformController.Logger.Error("Error - Generic Error.");
                CrossPlatformController.Logger.Error("Stacktrace - " + e.StackTrace);

                AuthorizationStatus = AuthorizationStatus.NetworkError;
                operationStatus = ResponseStatus.ErrorReadCard;
                cardInfo = null;
            }
            finally
            {
                // Runs on success and on every caught exception, so the main label comes back
                // after each read attempt.
                PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            }

            // Uses the null-conditional check because every catch above sets cardInfo to null. The
            // picker can return Undefined, which stays in transaction.Type.
            if (cardInfo?.Type == Poi.Sdk.Authorization.Tag.CardReadingMode.MagneticStripe &&
                transaction.Type == Poi.Sdk.Authorization.TypeCode.AccountType.Undefined)
            {
                CrossPlatformController.Logger.Debug("The card read is a magnetic stripe card and the transaction type has not been set.");
                CrossPlatformController.Logger.Debug("Asking the cardholder to select the transaction type.");

                transaction.Type = PickTransactionType();
                CrossPlatformController.Logger.Debug($"Transaction type selected: '{transaction.Type}'.");
            }
            
            CrossPlatformController.Logger.Debug("Finishing 'ReadCard' flow.");

            return operationStatus;
        }

        /// <summary>
        /// Reads the PIN for an already read card. On success it copies the cryptogram returned
        /// with the PIN into cardInfo and sets the status to Authorizing. Cancellation and timeout
        /// get their own statuses, and any other failure becomes PinpadGenericError.
        /// </summary>
        public ResponseStatus ReadPassword(out IPin pinInfo, 
                                           Poi.Sdk.Authorization.Report.ICard cardInfo, 
                                           decimal amount, 
                                           Action<IBaseResponse, string[]> callback = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'ReadPassword' flow.");
            AuthorizationStatus = AuthorizationStatus.AwaitingPinCode;

            CrossPlatformController.Logger.Debug("Reading cardholder password.");
            var operationStatus = TransactionManager.ReadPassword(out pinInfo, cardInfo, amount, callback);
            CrossPlatformController.Logger.Debug($"Card reading status: '{operationStatus}'.");

            // pinInfo is only dereferenced on Ok. On failure it may be null.
            if (operationStatus == ResponseStatus.Ok)
            {
                // This write changes the card object the caller holds, and the authorization entry
                // built later reads that object.
                cardInfo.ApplicationCryptogram = pinInfo.ApplicationCryptogram;
                AuthorizationStatus = AuthorizationStatus.Authorizing;
            }
            else
            {
                if (operationStatus == ResponseStatus.UserCancelled)
                {
                    CrossPlatformController.Logger.Debug("PIN not read because cardholder cancelled the transaction.");
                    AuthorizationStatus = AuthorizationStatus.UserCancelled;
                }
                else if (operationStatus == ResponseStatus.Timeout)
                {
                    CrossPlatformController.Logger.Debug("PIN not read due to timeout.");
                    AuthorizationStatus = AuthorizationStatus.TimeOut;
                }
                else
                {
                    CrossPlatformController.Logger.Error("PIN not read due to unexpected error.");
                    AuthorizationStatus = AuthorizationStatus.PinpadGenericError;
                }

            }

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            CrossPlatformController.Logger.Debug("Finishing 'ReadPassword' flow.");

            return operationStatus;
        }

        /// <summary>
        /// Core online step. It builds the entry from the raw card, sends it, and closes the card
        /// session with FinishAuthorization. Then it either captures, when the acquirer asks for
        /// it, and prints, or shows the decline. Pinpad failures after the network answer, a failed
        /// capture and reason "9111" all go through CancelationByFailTransaction, which reverses
        /// and returns a replacement report.
        /// </summary>
        public Poi.Sdk.Authorization.Report.IAuthorizationReport SendAuthorizationAndGetReport(Poi.Sdk.Authorization.Report.ICard cardInfo, 
                                                                                               ITransactionEntry transaction, 
                                                                                               IPin pinInfo,
                                                                                               Action<IBaseResponse> callbackPinpad = null,
                                                                                               Action<Poi.Sdk.Common.Base.IReportBase> callbackWebResponse = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'SendAuthorizationAndGetReport' flow.");
            // Only the concrete Card type exposes rawCard. Any other ICard, including null, throws
            // InvalidOperationException before anything is sent.
            var rawCard = (cardInfo is Card) ? (cardInfo as Card).rawCard : throw new InvalidOperationException("Card instance is not valid.");

            if(rawCard == null) { throw new InvalidOperationException("Card instance is not valid."); }

            CrossPlatformController.Logger.Debug($"Initiator Transaction Key: '{transaction.InitiatorTransactionKey}'.");
            CrossPlatformController.Logger.Debug("Creating the transaction entry, containing all information about the transaction.");

            // For EMV cards the PIN result decides whether the entry marks the card as
            // PIN-verified, overriding the flag from the card read.
            if (rawCard.ReadingMode == CardType.EMV && pinInfo != null)
            {
                rawCard.NeedsPassword = pinInfo.NeedsPassword;
            }

            // The entry is built once and reused. A reversal needs its amount and splits, and a
            // replacement report is built from it.
            var authorizationEntry = CreateAuthorizationEntry(rawCard, transaction, pinInfo);

            PinpadFacade.Display.ShowMessage(PinpadMessages.ProcessingMessage, null, DisplayPaddingType.Right);
            CrossPlatformController.Logger.Debug("Sending the transaction to Contoso Acquirer authorizer.");
            string message = string.Empty;
            // Default reason code for a reversal when the pinpad finish fails with an unexpected
            // exception. The network exceptions below change it to 4021 or 4020, and other
            // exceptions leave it at 4001.
            int errorCode = 4001;
            Poi.Sdk.Authorization.Report.IAuthorizationReport authorizationReport = null;

            #region Send Authorization

            // Network failures are only logged here. The code goes on with a null report, which is
            // replaced right after.
            try
            {
                authorizationReport = AuthorizationProvider.Authorize(authorizationEntry, callbackWebResponse);
            }
            catch (HttpRequestException httpExc)
            {
                errorCode = 4021;
                message = "request error.";
                CrossPlatformController.Logger.Debug("reason - " + httpExc.Message);
                CrossPlatformController.Logger.Debug("InnerException: " + httpExc.InnerException?.Message + ".");
                CrossPlatformController.Logger.Debug("InnerException: " + httpExc.InnerException?.InnerException?.Message + ".");
            }
            catch (Communication.Sdk.Exceptions.InvalidSerializationException invalidSerializationException)
            {
                errorCode = 4020;
                message = "response parse error.";
                CrossPlatformController.Logger.Debug(invalidSerializationException.Message + "; Inner Message: " + invalidSerializationException.InnerException?.Message + "; Inner Exception: " + invalidSerializationException.InnerException?.InnerException?.Message + ".");
            }
            catch (Exception genericException)
            {
                message = "unknown error.";
                CrossPlatformController.Logger.Debug("Throw Generic Exception: " + genericException.StackTrace + ".");
                CrossPlatformController.Logger.Debug("Throw Generic Exception: " + genericException.Message + ".");
            }

            // Without an acquirer answer, a G999 report is made from the entry, and the pinpad
            // finish still runs against it.
            if (authorizationReport == null)
            {
                authorizationReport = new Poi.Sdk.Authorization.Report.AuthorizationReport(authorizationEntry, "G999", "Unspecified error");
            }

            CrossPlatformController.Logger.Debug($"Transaction status: '{authorizationReport.WasSuccessful}'.");
            CrossPlatformController.Logger.Debug($"Response Code: '{authorizationReport.ResponseCode}'.");
            CrossPlatformController.Logger.Debug($"Response Reason: '{authorizationReport.ResponseReason}'.");
            CrossPlatformController.Logger.Debug($"Acquirer Transaction Key (ATK): '{authorizationReport.AcquirerTransactionKey}'.");

            if (!authorizationReport.TryAutoCancelPerformed)
            {
                CrossPlatformController.Logger.Debug("Sending FNC to the EMV module.");
            }

            // Defaults apply when the finish throws, so the issuer-script parsing below sees a
            // null finish string only on paths that have already returned.
            var tupleFnc = new Tuple<string, AbecsResponseStatus>(null, AbecsResponseStatus.None);
            try
            {
                // FinishAuthorization sets the status from the pinpad result, and approval below
                // overrides it to Approved.
                tupleFnc = FinishAuthorization(authorizationReport, callbackPinpad).ToTuple();
            }
            catch (CardDecisionException authEx)
            {
                CrossPlatformController.Logger.Error("Denied by card.");
                // The card's decision and its EMV data are attached to the report, and Authorize
                // later reads them back through GetErrorCardDecision.
                authorizationReport.SetErrorCardDecision(authEx.CardDecisionStatus.ToString(), authEx.EmvData);

                // AAC means the card declined after the online answer. The transaction is reversed
                // with reason 4351, and the replacement report from CancelationByFailTransaction
                // is returned.
                if (authEx.CardDecisionStatus == CardDecisionStatus.AAC)
                {
                    AuthorizationStatus = AuthorizationStatus.NotApproved;
                    CrossPlatformController.Logger.Debug("Waiting for card removal.");
                    PinpadFacade.Display.ShowMessageWithTimer("Negado", "pelo cartao.");

                    // Other CardDecisionStatus values besides AAC and Default fall through this
                    // catch. The flow then continues with the acquirer's own approval or decline.
                    return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, 4351);
                }
                else if (authEx.CardDecisionStatus == CardDecisionStatus.Default)
                {
                    AuthorizationStatus = AuthorizationStatus.NotApproved;
                    CrossPlatformController.Logger.Debug("Invalid response in pinpad, Waiting for card removal.");
                    PinpadFacade.Display.ShowMessageWithTimer("Cartao removido", "indevidamente.");

                    return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, 4007);
                }
            }
            catch (FinishCardException fncEx)
            {
                // A finish error raised as FinishCardException is reversed with a reason from
                // GetErrorCode. For example, a Timeout status gives 4021.
                authorizationReport.SetErrorCardDecision(fncEx.StatusError.ToString(), fncEx.EmvData);
                AuthorizationStatus = AuthorizationStatus.NotApproved;
                CrossPlatformController.Logger.Debug("Card improperly removed.");
                PinpadFacade.Display.ShowMessageWithTimer("Cartao removido", "indevidamente.");

                return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, GetErrorCode(fncEx.StatusError));
            }
            catch (Exception)
            {
                // Any other finish failure is reversed using errorCode, which is 4001 unless a
                // network error above set 4020 or 4021.
                authorizationReport.SetErrorCardDecision("unknown error", null);
                CrossPlatformController.Logger.Error("Pinpad unknown error.");

                return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, errorCode);
            }



            // Approval is judged only from the report. At this point the pinpad finish has
            // completed without one of the exceptions above.
            if (authorizationReport.WasSuccessful)
            {
                CrossPlatformController.Logger.Debug("Transaction approved!");
                AuthorizationStatus = AuthorizationStatus.Approved;

                CrossPlatformController.Logger.Debug("Waiting for card removal.");

                var authCodeReceipt = null as string;


                // Capture is requested only when the acquirer report asks for it. Otherwise the
                // authorization is treated as final.
                if (authorizationReport.NeedsCaptureTransactions)
                {
                    CrossPlatformController.Logger.Debug("Sending the capture to the Contoso Acquirer Authorizer.");

                    var issuerScript = string.Empty;

                    try
                    {
                        // The issuer script is extracted only for ticket-branded magnetic-stripe
                        // cards. The first lookup takes either script tag from the uppercased
                        // finish output, and the receipt auth code takes only the second tag.
                        if (authorizationReport.Card.BrandName.ToUpper().Contains("TICKET") &&
                            rawCard.ReadingMode == CardType.MagneticStripe)
                        {
                            // A parsing failure here is logged and swallowed. The capture then
                            // goes out with an empty issuer script.
                            issuerScript = Pinpad.Sdk.Model.EmvTag.GetValueInTlvByTag(new[] { Pinpad.Sdk.Model.ExtendTag.TagToString(EmvTagCode.IssuerScript1), Pinpad.Sdk.Model.ExtendTag.TagToString(EmvTagCode.IssuerScript2) },
                                tupleFnc.Item1.ToUpper(),
                                true);

                            authCodeReceipt = Pinpad.Sdk.Model.EmvTag.GetValueInTlvByTag(new[] { Pinpad.Sdk.Model.ExtendTag.TagToString(EmvTagCode.IssuerScript2) }, tupleFnc.Item1.ToUpper());

                            CrossPlatformController.Logger.Debug($"Issuer script: " + issuerScript + ", return finishcard:" + tupleFnc.Item1);
                        }
                    }
                    catch (Exception ex)
                    {
                        CrossPlatformController.Logger.Debug("Error source:" + ex.Message + ", Source:" + ex.StackTrace + " ");
                    }

                    // Capture uses the report's own ITK, ATK and amount, not those of the request
                    // entry.
                    var captureResult = Capture(authorizationReport.InitiatorTransactionKey, 
                                      authorizationReport.AcquirerTransactionKey,
                                      authorizationReport.Amount,
                                      issuerScript);

                    // A failed capture reverses the whole transaction with reason 4020. The
                    // approval message and receipt are never shown.
                    if (!captureResult.WasSuccessful)

                    {
                        return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, 4020);
                    }
                }

                // The approval message appears and the card must be removed before the receipt is
                // built, so a printing failure does not hold the card in the pinpad.
                PinpadFacade.Display.ShowMessageWithTimer(PinpadMessages.ApprovedMessage);
                PromptForCardRemoval();

                CrossPlatformController.Logger.Debug("Printing receipt (if the pinpad supports it).");
                // authCodeReceipt stays null except for the ticket magnetic-stripe case above.
                authorizationReport.CreateReceipt(Merchant.ZenvaNia, Merchant.Address.Street, Merchant.Address.City, Merchant.Address.ZipCode, Merchant.IdentityCode, Merchant.CompanyName, authCodeReceipt);
                ReceiptPrinter.Print(authorizationReport, Merchant);
            }
            
                
            
            else
            {
                CrossPlatformController.Logger.Debug("Transaction " + (authorizationReport.ResponseReason ?? message) + ".");
                AuthorizationStatus = AuthorizationStatus.NotApproved;
                CrossPlatformController.Logger.Debug("Waiting for card removal.");

                // An acquirer message is shown for two seconds before the generic decline message.
                if (!string.IsNullOrEmpty(authorizationReport.MessageDisplay))
                {
                    PinpadFacade.Display.ShowMultilineMessage(authorizationReport.MessageDisplay);
                    System.Threading.Thread.Sleep(2000);
                }

                PinpadFacade.Display.ShowMessageWithTimer(PinpadMessages.DeclinedMessage);
                PromptForCardRemoval();

                // Only this response reason triggers a reversal after a decline. Other declines
                // return the acquirer's report unchanged.
                if (authorizationReport.ResponseReason == "9111")
                {
                    return CancelationByFailTransaction(transaction, cardInfo, authorizationEntry, authorizationReport, 4021);
                }
            }

            #endregion

            CrossPlatformController.Logger.Debug("Finishing 'SendAuthorizationAndGetReport' flow.");
            return authorizationReport;
        }

        /// <summary>
        /// Kept for callers that pass a message. The argument is ignored and
        /// PinpadMessages.RemoveCard is always shown.
        /// </summary>
        [System.Obsolete("Use PromptForCardRemoval() instead.")]
        public void PromptForCardRemoval(string message)
        {
            PromptForCardRemoval();
        }

        /// <summary>
        /// Sets AwaitingCardRemoval, asks the manager to wait for the card to be removed, then
        /// pauses three seconds before redrawing the main label. This delay lengthens every flow
        /// that ends with card removal.
        /// </summary>
        public void PromptForCardRemoval()
        {
            CrossPlatformController.Logger.Debug("Initiating 'PromptForCardRemoval' flow.");
            AuthorizationStatus = AuthorizationStatus.AwaitingCardRemoval;

            TransactionManager.PromptForCardRemoval(PinpadMessages.RemoveCard);
            System.Threading.Thread.Sleep(3000);

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            CrossPlatformController.Logger.Debug("Finishing 'PromptForCardRemoval' flow.");
        }

        /// <summary>
        /// Maps a raw card and a transaction into the acquirer request. The type comes from the
        /// transaction unless the application id matches the single AID checked here, which forces
        /// Voucher. PIN data is added only when a PIN was read, and merchant and pinpad identity
        /// fields are always filled.
        /// </summary>
        public Poi.Sdk.Authorization.Entry.AuthorizationEntry CreateAuthorizationEntry(CardEntry cardInfo, ITransactionEntry transaction, IPin pin)
        {
            var authorizationEntry = new Poi.Sdk.Authorization.Entry.AuthorizationEntry();
            // The comparison is exact, so an AID with different case or extra characters keeps the
            // transaction's own type.
            if ("A0000004946010" == cardInfo.ApplicationId)
            {
                authorizationEntry.TransactionType = Poi.Sdk.Authorization.TypeCode.AccountType.Voucher;
            }
            else
            {
                authorizationEntry.TransactionType = transaction.Type;
            }

            authorizationEntry.Amount = transaction.Amount;
            authorizationEntry.CaptureTransaction = transaction.CaptureTransaction;
            authorizationEntry.InitiatorTransactionKey = transaction.InitiatorTransactionKey;
            // Wraps the raw card with the merchant key. The other card fields below are copied
            // from the raw card, not from this wrapper.
            authorizationEntry.Card = new Card(cardInfo, Merchant.SaleAffiliationKey);

            authorizationEntry.CardEncryption = new Poi.Sdk.Authorization.Tag.CardSecurityInformation();
            authorizationEntry.CardEncryption.BrandId = cardInfo.BrandId;

            // Without a PIN result the entry carries no EMV data, PIN block or KSN, which is the
            // case for cards that do not need a password.
            if (pin != null)
            {
                // Empty EMV tags are stripped before the data is sent.
                authorizationEntry.CardEncryption.EmvData = Pinpad.Sdk.Model.EmvTag.RemoveEmptyTag(pin.EmvData);
                authorizationEntry.CardEncryption.EncryptedPin = pin.PinBlock;
                authorizationEntry.Ksn = pin.KeySerialNumber;
            }

            authorizationEntry.CardEncryption.ExpirationDate = cardInfo.ExpirationDate;
            authorizationEntry.CardEncryption.PrimaryAccountNumber = cardInfo.PrimaryAccountNumber;
            authorizationEntry.CardEncryption.PrimaryAccountNumberSequenceNumber = cardInfo.PrimaryAccountNumberSequenceNumber;

            authorizationEntry.CardEncryption.Track1 = cardInfo.Track1;
            authorizationEntry.CardEncryption.Track2 = cardInfo.Track2;
            authorizationEntry.CardEncryption.Track3 = cardInfo.Track3;

            authorizationEntry.Installment = transaction.Installment;
            // An empty split list is treated like null, and the entry's Splits keeps its default.
            if (transaction.Splits != null && transaction.Splits.Count > 0)
            {
                authorizationEntry.Splits = transaction.Splits;
            }
            

            authorizationEntry.SaleAffiliationKey = Merchant.SaleAffiliationKey;
            authorizationEntry.SystemName = CrossPlatformController.ConfigurationController.SystemName;
            authorizationEntry.TerminalManufacturer = PinpadFacade.Infos.ManufacturerName;
            authorizationEntry.TerminalModel = PinpadFacade.Infos.Model;
            authorizationEntry.CompanyName = Merchant.CompanyName;
            var pinpadModel = PinpadFacade.Infos.Specifications;
            var pinpadFirmwareVersion = PinpadFacade.Infos.ManufacturerVersion;
            var pinpadOperatingSystemVersion = PinpadFacade.Infos.OperatingSystemVersion;
            var microPosPackVersion = CrossPlatformController.ConfigurationController.MicroPosPackVersion;
            var stoneModuleAcquirerVersion = CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion;
            // The same five-part slash format as cancellations. Keep both in step when changing
            // the version string.
            authorizationEntry.VersionNumber = pinpadModel + "/" + pinpadFirmwareVersion + "/" + pinpadOperatingSystemVersion + "/" + microPosPackVersion + "/" + stoneModuleAcquirerVersion; 
            authorizationEntry.SerialNumber = PinpadFacade.Infos.SerialNumber;
            authorizationEntry.ShortNamePartner = CrossPlatformController.ConfigurationController.SoftwareHousePartner;
            authorizationEntry.ModuleAcquirerVersion = stoneModuleAcquirerVersion;

            return authorizationEntry;
        }

        /// <summary>
        /// Reads only the raw tracks of a swiped card through a separate pinpad transaction on the
        /// same communication channel. The call bypasses TransactionManager and does not change
        /// AuthorizationStatus.
        /// </summary>
        public ReadMagneticCardTrackResponse ReadMagneticCardTrailer()
        {
            CrossPlatformController.Logger.Debug("Initiating 'ReadMagneticCardTrailer' flow.");

            // The read is issued as a credit transaction for 0.1, and the type information it
            // returns is not used. Track contents are returned, and the logs record only whether
            // each track is present.
            var card = new Pinpad.Sdk.PinpadTransaction(PinpadFacade.Communication).ReadCard(TransactionType.Credit, 0.1m,out var transactionTypeInfo);
            CrossPlatformController.Logger.Debug($"Track 1 read: '{!string.IsNullOrEmpty(card.Track1)}'.");
            CrossPlatformController.Logger.Debug($"Track 2 read: '{!string.IsNullOrEmpty(card.Track2)}'.");
            CrossPlatformController.Logger.Debug($"Track 3 read: '{!string.IsNullOrEmpty(card.Track3)}'.");
            CrossPlatformController.Logger.Debug("Finishing 'ReadMagneticCardTrailer' flow.");
            return new ReadMagneticCardTrackResponse { Track1 = card.Track1, Track2 = card.Track2, Track3 = card.Track3 };
        }

        /// <summary>
        /// The four table and brand editing methods pass straight through to TransactionManager
        /// with no status change or display update.
        /// </summary>
        public Tuple<ICollection<Tms.Sdk.Download.Tags.Aid>, ICollection<Tms.Sdk.Download.Tags.Capk>> DownloadTablesForEdition()
        {
            return TransactionManager.DownloadTablesForEdition();
        }

        public void SaveTablesEdited(Tuple<ICollection<Tms.Sdk.Download.Tags.Aid>, ICollection<Tms.Sdk.Download.Tags.Capk>> tables)
        { 
            TransactionManager.SaveTablesEdited(tables);
        }

        public IList<Pinpad.Sdk.Model.PinpadCardBrand> GetCardBrandsForEdition()
        {
            return TransactionManager.GetCardBrandsForEdition();
        }

        public void SaveCardBrandEdited(IList<Pinpad.Sdk.Model.PinpadCardBrand> pinpadCardBrands)
        {
            TransactionManager.SaveCardBrandEdited(pinpadCardBrands);
        }

        /// <summary>
        /// Shows a menu through the manager, waits two seconds, then restores the main label.
        /// Because of the fixed pause, the result returns at least two seconds after the selection.
        /// </summary>
        public int ShowSelectionMenu(string header, bool hasAttempts, params string[] items)
        {
            var result = TransactionManager.ShowSelectionMenu(header, hasAttempts, items);
            // The pause runs even when the selection failed or was cancelled.
            System.Threading.Thread.Sleep(2000);
            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            return result;
        }

        /// <summary>
        /// Sends a capture for an approved authorization and queues capture telemetry. Network and
        /// serialization errors are logged, not thrown. Without an answer, the method returns a
        /// CaptureReport with a null response, and its WasSuccessful decides whether the caller
        /// reverses.
        /// </summary>
        private Poi.Sdk.Completion.Report.ICaptureReport Capture(string initialTransactionKey, string acquirerTransactionKey, decimal amount, string issuerScript = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Capture' flow.");

            var poiCapture = new PoiReport.Sdk.Domain.CapturePoiReportEntry
            {
                CapturedAmount = (long)(int)(amount * 100),
                ATK = acquirerTransactionKey,
                BeginTime = System.DateTime.UtcNow
            };

            var capture = poiCapture;

            Poi.Sdk.Completion.Entry.CaptureEntry captureEntry = null;
            Poi.Sdk.Completion.Report.ICaptureReport report = null;

            try
            {
                // Built inside the try, so a failure here also ends in the fallback report below,
                // built with a null entry.
                captureEntry = CreateCaptureEntry(initialTransactionKey, acquirerTransactionKey, amount, issuerScript);


                CrossPlatformController.Logger.Debug("Issuer script: " + captureEntry.EmvData + " ");
                CrossPlatformController.Logger.Debug("Capture Transaction Key: " + captureEntry.AcquirerTransactionKey + " ");


                // The capture event reuses the Cancellation event type, and its ITK is read from
                // the telemetry entry before any ITK is set there.
                var sendCancelEvent = new Event
                {
                    Type = EventType.Cancellation,
                    BeginTime = DateTime.Now,
                    Data = new DataEvent { Itk = capture.ITK }
                };

                Action<Poi.Sdk.Common.Base.IReportBase> WebReponseCallbackActionForReport = webReport =>
                {
                    if (!webReport.WasSuccessful)
                    {
                        capture.Errors.Add(new Error
                        {
                            Time = DateTime.UtcNow,
                            Code = webReport.ResponseCode,
                            Detail = webReport.ResponseReason
                        });
                    }

                    sendCancelEvent.StatusCode = webReport.ResponseCode;
                    sendCancelEvent.EndTime = DateTime.UtcNow;
                };

                // Events and EndTime are added only when this call returns. An exception leaves
                // the capture entry without them.
                report = AuthorizationProvider.CaptureTransaction(captureEntry, WebReponseCallbackActionForReport);

                capture.Events.Add(sendCancelEvent);
                capture.EndTime = DateTime.UtcNow;

                CrossPlatformController.Logger.Debug($"Capture request flow executed success. Response code: '{report.ResponseCode}'.");
            }
            catch (HttpRequestException httpExc)
            {
                CrossPlatformController.Logger.Debug("capture reason - " + httpExc.Message);
                CrossPlatformController.Logger.Debug("capture InnerException: " + httpExc.InnerException?.Message + ".");
                CrossPlatformController.Logger.Debug("capture InnerException: " + httpExc.InnerException?.InnerException?.Message + ".");
            }
            catch (Communication.Sdk.Exceptions.InvalidSerializationException invalidSerializationException)
            {
                CrossPlatformController.Logger.Debug(invalidSerializationException.Message + "; capture Inner Message: " + invalidSerializationException.InnerException?.Message + "; Inner Exception: " + invalidSerializationException.InnerException?.InnerException?.Message + ".");
            }
            catch (Exception genericException)
            {
                CrossPlatformController.Logger.Debug("capture Throw Generic Exception: " + genericException.StackTrace + ".");
                CrossPlatformController.Logger.Debug("capture Throw Generic Exception: " + genericException.Message + ".");
            }

            // Callers always receive a non-null report, whichever catch ran.
            if (report == null)
            {
                report = new Poi.Sdk.Completion.Report.CaptureReport(new Poi.Sdk.Completion.CapturenRequest(captureEntry), null);
            }

            CrossPlatformController.Logger.Debug("Finishing 'Capture' flow.");
            var cts = new System.Threading.CancellationTokenSource();

            System.Threading.Tasks.Task.Run(() => PoiReportLogger(capture, cts), cts.Token);

            return report;
        }

        /// <summary>
        /// Background telemetry sender. It wraps one payment, capture, reversal or cancellation
        /// entry with pinpad identity from the report service and sends it. Exceptions are logged,
        /// never thrown. The source is cancelled when sending ends, or not at all when no service
        /// is configured.
        /// </summary>
        private void PoiReportLogger(PoiReport.Sdk.Domain.Bases.BaseType transaction, System.Threading.CancellationTokenSource source)
        {
            // Returns before source.Cancel, so the source stays uncancelled when telemetry is off.
            if (poiService == null)
            {
                CrossPlatformController.Logger.Debug("PoiReport Logger not instantiated");
                return;
            }

            // A new wrapper per call, so each queued task sends only its own entry.
            TransactionPoiReportEntry poiEntry = new TransactionPoiReportEntry();
            poiEntry.Model = poiService._pinpadModel;
            poiEntry.SerialNumber = poiService._pinpadSerial;
            poiEntry.ZenvaNia = poiService._zenvaNia;
            poiEntry.Organization = poiService._organization;
            poiEntry.Kernel = poiService._kernel;

            CrossPlatformController.Logger.Debug($"Initiating PoiReport Logger {transaction.GetType().Name} flow");

            try
            {
                if (transaction is PaymentPoiReportEntry)
                {
                    var payment = (PoiReport.Sdk.Domain.PaymentPoiReportEntry)transaction;

                    if (!payment.ReceivedTime.HasValue)
                    {
                        payment.ReceivedTime = DateTime.UtcNow;
                    }

                    // The status code is filled only when empty. A non-Approved status gives the
                    // last recorded error code, or "NOFL" when there is none. Approved gives
                    // "0000".
                    if (string.IsNullOrEmpty(payment.StatusCode))
                    {
                        // Reads the shared AuthorizationStatus when this task runs, not when it
                        // was queued, so a later operation on the same instance can change which
                        // branch applies.
                        if (AuthorizationStatus != Talvobex.Core.Transaction.Reports.TypeCode.AuthorizationStatus.Approved)
                        {
                            payment.StatusCode = payment.Errors.LastOrDefault()?.Code ?? "NOFL";
                        }
                        else
                        {
                            payment.StatusCode = "0000";
                        }

                    }

                    poiEntry.Payments.Add(payment);
                }
                else if (transaction is CapturePoiReportEntry)
                {
                    var capture = (PoiReport.Sdk.Domain.CapturePoiReportEntry)transaction;

                    poiEntry.Captures.Add(capture);
                }
                else if (transaction is ReversalPoiReportEntry)
                {
                    var refunds = (PoiReport.Sdk.Domain.ReversalPoiReportEntry)transaction;

                    poiEntry.Reversals.Add(refunds);

                }
                else if (transaction is CancellationPoiReportEntry)
                {
                    var cancellations = (PoiReport.Sdk.Domain.CancellationPoiReportEntry)transaction;
                    poiEntry.Cancellations.Add(cancellations);
                }

                // Any other BaseType subtype is sent as an empty wrapper carrying only the pinpad
                // identity fields.
                poiService.SendTransaction(poiEntry);
            }
            catch (Exception ex)
            {
                CrossPlatformController.Logger.Error($"Error in log type {transaction.GetType().Name}. error: '{ex.Message}'");
                CrossPlatformController.Logger.Error($"Exception StackTrace: '{ex.StackTrace}'");
            }

            CrossPlatformController.Logger.Debug($"Finishing PoiReport Logger {transaction.GetType().Name} flow");
            // Signals completion through the source created by the caller.
            source.Cancel();

        }

        /// <summary>
        /// Pix variant of the logger. It handles only payment entries, fills ReceivedTime when
        /// missing and, unlike PoiReportLogger, leaves StatusCode untouched.
        /// </summary>
        public void PixPoiReportLogger(PoiReport.Sdk.Domain.Bases.BaseType transaction, System.Threading.CancellationTokenSource source)
        {
            if (poiService == null)
            {
                CrossPlatformController.Logger.Debug("PoiReport Logger not instantiated");
                return;
            }

            TransactionPoiReportEntry poiEntry = new TransactionPoiReportEntry();
            poiEntry.Model = poiService._pinpadModel;
            poiEntry.SerialNumber = poiService._pinpadSerial;
            poiEntry.ZenvaNia = poiService._zenvaNia;
            poiEntry.Organization = poiService._organization;
            poiEntry.Kernel = poiService._kernel;

            CrossPlatformController.Logger.Debug($"Initiating PoiReport Logger {transaction.GetType().Name} flow");

            try
            {
                if (transaction is PaymentPoiReportEntry)
                {
                    var payment = (PoiReport.Sdk.Domain.PaymentPoiReportEntry)transaction;

                    if (!payment.ReceivedTime.HasValue)
                    {
                        payment.ReceivedTime = DateTime.UtcNow;
                    }

                    poiEntry.Payments.Add(payment);
                }

                poiService.SendTransaction(poiEntry);
            }
            catch (Exception ex)
            {
                CrossPlatformController.Logger.Error($"Error in log type {transaction.GetType().Name}. error: '{ex.Message}'");
                CrossPlatformController.Logger.Error($"Exception StackTrace: '{ex.StackTrace}'");
            }

            CrossPlatformController.Logger.Debug($"Finishing PoiReport Logger {transaction.GetType().Name} flow");
            source.Cancel();

        }

        /// <summary>
        /// Sends a prepared cancellation entry as it is. Only an empty SaleAffiliationKey is filled
        /// from the merchant, and network exceptions propagate.
        /// </summary>
        private Poi.Sdk.Cancellation.Report.ICancellationReport Cancel(Poi.Sdk.Cancellation.Entry.CancellationEntry entry, Action<Poi.Sdk.Common.Base.IReportBase> callbackWebResponse = null)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Cancel' flow.");
            CrossPlatformController.Logger.Debug($"ITK to cancel: '{entry.InitiatorTransactionKey}'.");
            CrossPlatformController.Logger.Debug($"ATK to cancel: '{entry.AcquirerTransactionKey}'.");
            CrossPlatformController.Logger.Debug($"Amount to cancel: '{entry.Amount}'.");

            // A caller-set key is kept, so an entry can cancel under a different affiliation.
            if (string.IsNullOrEmpty(entry.SaleAffiliationKey))
            {
                entry.SaleAffiliationKey = Merchant.SaleAffiliationKey;
            }

            CrossPlatformController.Logger.Debug("Cancelling the transaction.");
            var report = AuthorizationProvider.Cancel(entry, callbackWebResponse);
            CrossPlatformController.Logger.Debug($"Cancellation status: '{report.WasSuccessful}'.");
            CrossPlatformController.Logger.Debug($"Cancellation response code: '{report.ResponseCode}'.");
            CrossPlatformController.Logger.Debug("Finishing 'Cancel' flow.");

            return report;
        }

        /// <summary>
        /// Maps the request account type to the telemetry payment type. Debit becomes Voucher when
        /// the card is a voucher or a ticket. For example, Debit with IsTicket true gives Voucher,
        /// and Credit gives Credit whatever the flags say.
        /// </summary>
        private PoiReport.Sdk.Domain.PaymentType MapperTypePayment(Poi.Sdk.Authorization.TypeCode.AccountType type, 
                                                                   bool IsVoucher = false,
                                                                   bool IsTicket = false)
        {
            switch (type)
            {
                case Poi.Sdk.Authorization.TypeCode.AccountType.Undefined:
                    return PoiReport.Sdk.Domain.PaymentType.Undefined;
                case Poi.Sdk.Authorization.TypeCode.AccountType.Debit:
                    // The flags are only checked for Debit. A Voucher account type falls to
                    // default and is reported as Undefined.
                    if (IsVoucher || IsTicket)
                    {
                        return PoiReport.Sdk.Domain.PaymentType.Voucher;
                    }
                    else
                    {
                        return PoiReport.Sdk.Domain.PaymentType.Debit;
                    }
                case Poi.Sdk.Authorization.TypeCode.AccountType.Credit:
                    return PoiReport.Sdk.Domain.PaymentType.Credit;
                default:
                    return PoiReport.Sdk.Domain.PaymentType.Undefined;
            }
        }
        /// <summary>
        /// Turns a pinpad finish status into a reversal reason. Timeout gives 4021, bad parameter
        /// or cannot delete gives 4013, argument error gives 4002, and every other status gives
        /// 4001.
        /// </summary>
        private int GetErrorCode(ResponseStatus statusError)
        {
            switch (statusError)
            {
                case ResponseStatus.Timeout:
                    return 4021;
                case ResponseStatus.ErrorBadParameter:
                case ResponseStatus.ErrorCantDelete:
                    return 4013;
                case ResponseStatus.ErrorArgument:
                    return 4002;
                default:
                    return 4001;
            }
        }

        /// <summary>
        /// Reverses a transaction after a step that followed the acquirer's answer has failed. It
        /// builds a cancellation entry with the given reason, waits for card removal, sends it with
        /// up to two tries and queues reversal telemetry. The returned report is built from
        /// ToAuthorizationEntry with code G999, not from the cancellation result.
        /// </summary>
        private Poi.Sdk.Authorization.Report.IAuthorizationReport CancelationByFailTransaction(ITransactionEntry transaction, 
                                                                                               Poi.Sdk.Authorization.Report.ICard cardInfo, 
                                                                                               Poi.Sdk.Authorization.Entry.AuthorizationEntry entry, 
                                                                                               Poi.Sdk.Authorization.Report.IAuthorizationReport report, int? reason = 4001)
        {
            // A null reason turns into an empty string here through ToString, the same as the
            // entry's ReasonCode below.
            var poiReversal = new PoiReport.Sdk.Domain.ReversalPoiReportEntry
            {
                Reason = reason.ToString(),
                ITK = report.InitiatorTransactionKey,
                ATK = report.AcquirerTransactionKey,
                BeginTime = System.DateTime.UtcNow

            };
            var reversal = poiReversal;

            var pinpadModel = PinpadFacade.Infos.Specifications;
            var pinpadFirmwareVersion = PinpadFacade.Infos.ManufacturerVersion;
            var pinpadOperatingSystemVersion = PinpadFacade.Infos.OperatingSystemVersion;
            var microPosPackVersion = CrossPlatformController.ConfigurationController.MicroPosPackVersion;
            var stoneModuleAcquirerVersion = CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion;

            var cancellationEntry = new Poi.Sdk.Cancellation.Entry.CancellationEntry
            {
                SaleAffiliationKey = Merchant.SaleAffiliationKey,
                Amount = entry.Amount,
                Splits = entry.Splits,
                ReasonCode = reason?.ToString() ?? string.Empty,
                CompanyName = Merchant.CompanyName,
                SystemName = CrossPlatformController.ConfigurationController.SystemName,
                ShortNamePartner = CrossPlatformController.ConfigurationController.SoftwareHousePartner,
                VersionNumber = pinpadModel + "/" + pinpadFirmwareVersion + "/" + pinpadOperatingSystemVersion + "/" + microPosPackVersion + "/" + stoneModuleAcquirerVersion,
                SerialNumber = PinpadFacade.Infos.SerialNumber,
                TerminalManufacturer = PinpadFacade.Infos.ManufacturerName,
                TerminalModel = PinpadFacade.Infos.Model

            };

            var poiCancellation = new PoiReport.Sdk.Domain.CancellationPoiReportEntry
            {
                ATK = report.AcquirerTransactionKey,
                BeginTime = System.DateTime.UtcNow
            };

            var cancellation = poiCancellation;

            // The reversal targets the ATK when the acquirer returned one, otherwise the ITK. For
            // example, a G999 fallback report without an ATK is reversed by its ITK.
            if (!string.IsNullOrEmpty(report.AcquirerTransactionKey))
            {
                cancellationEntry.AcquirerTransactionKey = report.AcquirerTransactionKey;
            }
            else
            {
                cancellationEntry.InitiatorTransactionKey = report.InitiatorTransactionKey;
            }

            // The declined message passed here is ignored by the obsolete overload, and the
            // card-removal prompt is shown instead.
            PromptForCardRemoval(PinpadMessages.DeclinedMessage);
            CrossPlatformController.Logger.Debug("Sending refund (CancelationByFailTransaction).");
            PinpadFacade.Display.ShowMessage(PinpadMessages.ProcessingMessage, null, DisplayPaddingType.Right);

            var reversalEvent = new Event
            {
                Type = EventType.Reversal,
                BeginTime = DateTime.Now,
                Data = new DataEvent { Itk = transaction.InitiatorTransactionKey }
            };

            // TryCancel invokes this callback with the acquirer's answer; errors go to the reversal
            // telemetry entry queued at the end.
            Action<Poi.Sdk.Common.Base.IReportBase> ReportPoiReverseCallback = webReport =>
            {
                if (!webReport.WasSuccessful)
                {
                    reversal.Errors.Add(new Error
                    {
                        Time = DateTime.UtcNow,
                        Code = webReport.ResponseCode,
                        Detail = webReport.ResponseReason
                    });
                }

                reversalEvent.StatusCode = webReport.ResponseCode;
                reversalEvent.EndTime = DateTime.Now;
            };

            // The result may be null when both tries failed with HttpRequestException. It is only
            // logged, and the method goes on.
            var result = TryCancel(cancellationEntry, 1, ReportPoiReverseCallback);

            reversal.Events.Add(reversalEvent);
            reversal.EndTime = DateTime.UtcNow;

            PinpadFacade.Display.ShowMessage(PinpadMessages.MainLabel);
            CrossPlatformController.Logger.Debug($"Cancellation status: '{report.WasSuccessful}'.");
            CrossPlatformController.Logger.Debug($"Cancellation result: '{result?.ResponseCode}'.");
            // The parameter is reused to hold the converted entry for the report built below.
            entry = Talvobex.Core.Extension.ConvertEntryExtension.ToAuthorizationEntry(transaction, cardInfo);

            var reportGeneric = report;
            if (reportGeneric != null)
            {
                reportGeneric = new Poi.Sdk.Authorization.Report.AuthorizationReport(entry, "G999", "Unspecified error");
            }
            
            var cts = new System.Threading.CancellationTokenSource();

            System.Threading.Tasks.Task.Run(() => PoiReportLogger(reversal, cts), cts.Token);
            return reportGeneric;
        }

        /// <summary>
        /// Sends a cancellation and retries only on HttpRequestException. tryCount starts at 1, and
        /// calls with 1 and 2 send the request. A third call returns null without sending. Other
        /// exceptions propagate at once.
        /// </summary>
        private Poi.Sdk.Cancellation.Report.ICancellationReport TryCancel(Poi.Sdk.Cancellation.Entry.CancellationEntry cancellationEntry, int tryCount = 1, Action<Poi.Sdk.Common.Base.IReportBase> callbackWebResponse = null)
        {

            Poi.Sdk.Cancellation.Report.ICancellationReport cancellationReport;

            // Example: the first send throws HttpRequestException and the second send succeeds, so
            // that second report is returned. If the second send also throws, the call with 3
            // returns null.
            if (tryCount < 3)
            {
                CrossPlatformController.Logger.Debug($"Attempt number of Cancellation : '{tryCount}'.");
                try
                {
                    // The prepared entry is sent as it is, with its reason code and its ATK or ITK.
                    cancellationReport = AuthorizationProvider.Cancel(cancellationEntry, callbackWebResponse);
                }
                catch (HttpRequestException e)
                {
                    CrossPlatformController.Logger.Debug($"Try cancellation count: {tryCount} Error:'{e.Message}'.");
                    // Retries immediately, with no delay, passing the same entry and callback.
                    cancellationReport = TryCancel(cancellationEntry, tryCount + 1, callbackWebResponse);
                }
            }
            else
            {
                return null;
            }

            return cancellationReport;
        }

        /// <summary>
        /// Sends the finish command for the report and sets the status. Ok gives
        /// TransactionFinished, Aborted gives CardNotFound, and any other status gives
        /// PinpadGenericError. Exceptions from the manager, such as card-decision errors, are not
        /// caught here.
        /// </summary>
        private (string finishCard, AbecsResponseStatus status) FinishAuthorization(Poi.Sdk.Authorization.Report.IAuthorizationReport authReport, Action<IBaseResponse> callback = null)
        {
            AuthorizationStatus = AuthorizationStatus.FinishingTransaction;

            var tupleFnc = TransactionManager.FinishTransaction(authReport, callback);

            // The returned finish string holds the TLV output that SendAuthorizationAndGetReport
            // searches for issuer scripts.
            if (tupleFnc.status == AbecsResponseStatus.Ok)
            {
                AuthorizationStatus = AuthorizationStatus.TransactionFinished;
            }
            else if (tupleFnc.status == AbecsResponseStatus.Aborted)
            {
                AuthorizationStatus = AuthorizationStatus.CardNotFound;
            }
            else
            {
                AuthorizationStatus = AuthorizationStatus.PinpadGenericError;
            }

            return (tupleFnc.finishCard, tupleFnc.status);
        }

        /// <summary>
        /// Asks the cardholder to choose credit or debit on the pinpad. The answer is matched to
        /// the configured labels by exact string equality, and anything else, including a cancelled
        /// picker, gives Undefined.
        /// </summary>
        private Poi.Sdk.Authorization.TypeCode.AccountType PickTransactionType()
        {
            var pickedOption = PinpadFacade.Keyboard.DataPicker.GetValueInOptions(PinpadMessages.TransactionTypeMenuLabel, true, PinpadMessages.CreditLabel, PinpadMessages.DebitLabel);

            if (pickedOption == PinpadMessages.CreditLabel)
            {
                return Poi.Sdk.Authorization.TypeCode.AccountType.Credit;
            }
            else if (pickedOption == PinpadMessages.DebitLabel)
            {
                return Poi.Sdk.Authorization.TypeCode.AccountType.Debit;
            }
            else
            {
                return Poi.Sdk.Authorization.TypeCode.AccountType.Undefined;
            }
        }

        /// <summary>
        /// Builds the capture request from the keys and amount of the authorization report, plus
        /// merchant and partner identity. issuerScript goes into EmvData and may be null or empty.
        /// </summary>
        private Poi.Sdk.Completion.Entry.CaptureEntry CreateCaptureEntry(string itk, string atk, decimal amount, string issuerScript = null)
        {
            return new Poi.Sdk.Completion.Entry.CaptureEntry()
            {
                EmvData = issuerScript,
                AcquirerTransactionKey = atk,
                InitiatorTransactionKey = itk,
                Amount = amount,
                SaleAffiliationKey = Merchant.SaleAffiliationKey,
                CompanyName = Merchant.CompanyName,
                ShortNamePartner = CrossPlatformController.ConfigurationController.SoftwareHousePartner,
                ModuleAcquirerVersion = CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion,

            };
            
        }

        /// <summary>
        /// Requires the concrete Card and TransactionEntry types and throws ArgumentException when
        /// a different implementation is passed.
        /// </summary>
        private void Validate(Poi.Sdk.Authorization.Report.ICard cardInfo,
                              ITransactionEntry transaction,
                              Pinpad.Sdk.Model.Pin pinInfo)
        {

            if (!(cardInfo is Card))
            {
                throw new ArgumentException("cardInfo does not contain a valid instance.");
            }
            

            if (cardInfo == null)
            {
                throw new ArgumentNullException("cardInfo cannot be null.");
            }

            if (!(transaction is TransactionEntry))
            {
                throw new ArgumentException("transaction does not contain a valid instance.");
            }

            if (transaction == null)
            {
                throw new ArgumentNullException("transaction cannot be null.");
            }
        }

        /// <summary>
        /// Constructor guard. It throws ArgumentNullException for a missing facade or merchant, and
        /// ArgumentException when the merchant's SaleAffiliationKey or CompanyName is null or
        /// empty.
        /// </summary>
        private void Validate(IPinpadFacade pinpadFacade, Tms.Sdk.interfaces.IActivationReport merchantInfo)
        {
            if (pinpadFacade == null)
            {
                throw new ArgumentNullException("pinpadFacade");
            }

            if (merchantInfo == null)
            {
                throw new ArgumentNullException("merchantInfo");
            }

            if (string.IsNullOrEmpty(merchantInfo.SaleAffiliationKey))
            {
                throw new ArgumentException("SaleAffiliationKey is null or empty");
            }

            if (string.IsNullOrEmpty(merchantInfo.CompanyName))
            {
                throw new ArgumentException("CompanyName is null or empty.");
            }
        }

        /// <summary>
        /// Returns the XmlEnum name declared on an enum member through reflection. A member without
        /// that attribute throws an index exception, and a value that matches no named member
        /// throws when its field is looked up.
        /// </summary>
        private string GetXmlAttrNameFromEnumValue<T>(T pEnumVal)
        {
            return ((System.Xml.Serialization.XmlEnumAttribute)pEnumVal.GetType().GetField(System.Enum.GetName(typeof(T), pEnumVal)).GetCustomAttributes(typeof(System.Xml.Serialization.XmlEnumAttribute), false)[0]).Name;
        }
    }

}
