/*
 * Drives card-present operations on a pinpad for one sale key: it loads EMV tables through
 * TableUpdateHandler, reads cards and PINs with CardReader and PasswordReader, and finishes chip
 * transactions with issuer data built from the authorization report. The shared state is
 * tableLoadCollection, which Charge or SaveTablesEdited creates and which the card-reading methods
 * and the AID lookups read. Only the ReadCard overload with an out parameter and GetSecurePan call
 * Charge themselves; the other reading methods use tableLoadCollection directly, so Charge or
 * SaveTablesEdited must have run first. AIDs are looked up by record index to choose the EMV tag
 * lists used for PIN entry and for finishing.
 */
using Communication.Sdk;
using Talvobex.Core.Authorization;
using Talvobex.Core.Extension;
using Talvobex.Core.Transaction.Reports;
using Talvobex.Core.Transaction.Reports.TypeCode;
using Talvobex.CrossPlatform;
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using PoiReport.Sdk.Domain;
using PoiReport.Sdk.Domain.Components;
using PoiReport.Sdk.Domain.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using Tms.Sdk.Client;
using Tms.Sdk.Download.Report;
using Tms.Sdk.Download.Tags;
using Comunication = Communication.Sdk;
using ResponseStatus = Pinpad.Sdk.Model.ResponseStatus;

namespace Talvobex.Core
{
    class TransactionManager : ITransactionManager
    {
        /// <summary>
        /// Null until Charge or SaveTablesEdited runs; its _aids may still be null after a Charge
        /// that skipped the download, and getAidbyRecIdx then fills it on first use.
        /// </summary>
        private Transaction.Operations.TableLoadCollection tableLoadCollection { get; set; }
        private IPinpadFacade Pinpad { get; set; }
        public string SaleAffiliationKey { get; private set; }

        /// <summary>
        /// Only the pinpad is checked here; an empty sak is accepted and surfaces later when
        /// TableUpdateHandler.Charge throws, which Charge logs and turns into false.
        /// </summary>
        public TransactionManager(IPinpadFacade pinpad, string sak)
        {
            if (pinpad == null)
            {
                throw new ArgumentNullException(nameof(pinpad));
            }

            this.Pinpad = pinpad;
            this.SaleAffiliationKey = sak;
        }

        /// <summary>
        /// Returns false instead of throwing: any exception from the handler, such as a missing
        /// network, is logged with its stack trace and swallowed.
        /// </summary>
        public bool Charge(bool forceUpdate)
        {
            bool wasCharged = false;

            using(var handler = new TableUpdateHandler(this.Pinpad))
            {
                try
                {
                    wasCharged = handler.Charge(forceUpdate, SaleAffiliationKey);

                    // The collection is rebuilt when the charge failed or when none exists yet.
                    // Example: with AIDs already on the pinpad and forceUpdate false, the handler
                    // returns true without downloading, so a first call builds the collection from
                    // null Aids and Capks.
                    if (!wasCharged || tableLoadCollection == null)
                    {
                        tableLoadCollection = new Transaction.Operations.TableLoadCollection(handler.Aids, handler.Capks);
                    }
                }
                catch (Exception ex)
                {
                    CrossPlatformController.Logger.Debug($"Charge: '{ex.Message}'");
                    CrossPlatformController.Logger.Debug($"Charge_ST: '{ex.StackTrace}'");
                }
            }

            return wasCharged;
        }

        public ResponseStatus ReadCard(out ICard cardInfo, ITransactionEntry transaction, Action<IBaseResponse> callback = null)
        {
            cardInfo = null;
            // Tables are ensured without forcing, so a download happens only when the pinpad's AID
            // table is empty; on failure no read is attempted and cardInfo stays null.
            if (!Charge(false))
            {
                return ResponseStatus.DataNotFound;
            }

            ResponseStatus response;
            using (var reader = new CardReader(this.Pinpad.TransactionService))
            {
                response = reader.Read(out cardInfo, transaction, this.SaleAffiliationKey, this.tableLoadCollection.keyValuePairs, callback);
            }
            return response;
        }

        /// <summary>
        /// Does not call Charge, and the reader's status is discarded; the caller gets only the
        /// card, which may be null.
        /// </summary>
        public ICard ReadCard(decimal amount, TransactionType transactionType, bool HasAlcoholicDrink, Action<IBaseResponse> callback = null)
        {
            ICard cardInfo = null;

            using (var reader = new CardReader(this.Pinpad.TransactionService))
            {
                var transaction = new TransactionEntry(transactionType.ConvertToTAccountType(), amount) { HasAlcoholicDrink = HasAlcoholicDrink };
                reader.Read(out cardInfo, transaction, this.SaleAffiliationKey, this.tableLoadCollection.keyValuePairs, callback);
            }

            return cardInfo;
        }

        public ICard ReadCardForCancellation(TransactionType transactionType, decimal amount, CancellationPoiReportEntry prCancellation, Action<IBaseResponse> callback = null)
        {
            var readCardForCancellationEvent = new Event()
            {
                Type = EventType.InnerCommand,
                BeginTime = DateTime.Now,
                Data = new DataEvent()
                {
                    Itk = prCancellation.ITK,
                }
            };

            // Passed to the reader to record pinpad responses on the cancellation report: a status
            // other than Ok adds an Error carrying the command string, a null response adds an
            // Error coded "null", and each call overwrites the event's status code and end time.
            void wrapperCallback(IBaseResponse response) 
            {
                if (response != null && response.RSP_STAT.HasValue && response.RSP_STAT?.Value != AbecsResponseStatus.Ok)
                {
                    prCancellation.Errors.Add(new Error
                    {
                        Code = response.RSP_STAT.Value.ToString(),
                        Time = DateTime.UtcNow,
                        Detail = $"Pinpad Response Command String: {response.GetCommandString()}",
                    });
                }

                if (response == null)
                {
                    prCancellation.Errors.Add(new Error()
                    {
                        Code = "null",
                        Time = DateTime.UtcNow,
                        Detail = $"response null",
                    });
                }

                readCardForCancellationEvent.StatusCode = response?.RSP_STAT?.Value.ToString();
                readCardForCancellationEvent.EndTime = DateTime.UtcNow;
            }

            ICard cardInfo;
            using (var reader = new CardReader(this.Pinpad.TransactionService))
            {
                cardInfo = reader.Read(this.SaleAffiliationKey, transactionType, amount, wrapperCallback, this.tableLoadCollection.keyValuePairs);
            }
            // Added after the read returns, so the event is appended even if the callback never
            // ran, and then carries only its BeginTime and ITK.
            prCancellation.Events.Add(readCardForCancellationEvent);

            return cardInfo;
        }

        public IList<Pinpad.Sdk.Model.PinpadCardBrand> GetCardBrandsForEdition()
        {
            IList<Pinpad.Sdk.Model.PinpadCardBrand> cardBrand;
            using (var reader = new CardReader(this.Pinpad.TransactionService))
            {
                cardBrand = reader.GetCardBrandsForEdition(this.SaleAffiliationKey);
            }

            return cardBrand;
        }


        public void SaveCardBrandEdited(IList<PinpadCardBrand> pinpadCardBrands)
        {
            using (var reader = new CardReader(this.Pinpad.TransactionService))
            {
                reader.SaveCardBrandEdited(pinpadCardBrands);
            }
        }

        public ResponseStatus ReadPassword(out IPin pinInfo, Poi.Sdk.Authorization.Report.ICard cardInfo, decimal amount, Action<IBaseResponse, string[]> callback = null)
        {
            ResponseStatus response;
            String tagMandatoryValue = null, tagOptionalValue = null;

            using (var reader = new PasswordReader(this.Pinpad.TransactionService))
            {
                // Finding the AID for the card's record index can trigger a TMS download when the
                // cached AID list is empty.
                Aid aid = getAidbyRecIdx(cardInfo.RecIdx);
                CrossPlatformController.Logger.Debug($"ReadingMode: '{cardInfo.ReadingMode}'");
                if (aid != null)
                {
                    // Chooses the tag lists by reading mode, where "0" means no list and becomes
                    // an empty string. Example: a chip card with TagMandatory "A1" and TagOptional
                    // "0" gives "A1" and "". Contactless lists are used only when the mandatory
                    // one is not "0"; other modes, or no AID, leave both null.
                    if (cardInfo.ReadingMode == CardReadingMode.Chip)
                    {
                        tagMandatoryValue = (aid.TagMandatory != "0") ? aid.TagMandatory : String.Empty;
                        tagOptionalValue = (aid.TagOptional != "0") ? aid.TagOptional : String.Empty;
                    }
                    else if (cardInfo.ReadingMode == CardReadingMode.Contactless)
                    {
                        if (aid.TagMandatoryContactless != "0")
                        {
                            tagMandatoryValue = (aid.TagMandatoryContactless != "0") ? aid.TagMandatoryContactless : String.Empty;
                            tagOptionalValue = (aid.TagOptionalContactless != "0") ? aid.TagOptionalContactless : String.Empty;
                        }
                    }
                }
                
                CrossPlatformController.Logger.Debug("Initiate Read in 'PasswordReader'");
                response = reader.Read(out pinInfo, cardInfo, amount, tagMandatoryValue, tagOptionalValue, callback);
            }
            return response;
        }

        /// <summary>
        /// The checks run in order: digital-wallet cards return Ok without a pinpad command, any
        /// other non-chip card returns FunctionNotSupported, and a report without EMV data returns
        /// NoPinpad. Only chip cards with an EMV report reach the pinpad.
        /// </summary>
        public (string finishCard, AbecsResponseStatus status) FinishTransaction(IAuthorizationReport authReport, Action<IBaseResponse> callback = null)
        {
            if(authReport.Card.Type == CardReadingMode.DigitalWallet)
            {
                return (null, AbecsResponseStatus.Ok);
            }

            if (authReport.Card.Type != CardReadingMode.Chip)
            {
                return (null, AbecsResponseStatus.FunctionNotSupported);
            }

            if (!(authReport is IAuthorizationEmvReport))
            {
                return (null, AbecsResponseStatus.NoPinpad);
            }

            var issuerEmvDataEntry = GetIssuerEmvDataEntry(authReport, authReport.Card.RecIdx);

            return this.Pinpad.TransactionService.FinishTransaction(issuerEmvDataEntry, authReport.Card.BrandName, callback);
        }

        /// <summary>
        /// Reads the card with a fixed credit entry of 10; pan stays null unless the read returns
        /// Ok.
        /// </summary>
        public AuthorizationStatus GetSecurePan(out string pan, string sak)
        {
            pan = null;
            if (!Charge(false))
            {
                return AuthorizationStatus.TableDownloadingError;
            }

            var entry = new TransactionEntry(AccountType.Credit, 10, null, "", true);

            ICard cardInfo;
            var response = ReadCard(out cardInfo, entry);

            if (response == ResponseStatus.Ok)
            {
                pan = cardInfo.MaskedPrimaryAccountNumber;
            }

            return AuthorizationStatus.Approved;
        }

        public void PromptForCardRemoval(string message)
        {
            this.Pinpad.TransactionService.RemoveCard(message);
        }

        /// <summary>
        /// hasAttempts passes an attempt limit of 3, otherwise 0. When the limit is exceeded, the
        /// exception is logged and 0 is returned instead of propagating.
        /// </summary>
        public int ShowSelectionMenu(string header = null, bool hasAttempts = false, params string[] items)
        {
            try
            {
                return this.Pinpad.Display.ShowSelectionMenu(header, hasAttempts ? 3 : 0, items);
            }
            catch (Pinpad.Sdk.Model.Exceptions.PinpadAttemptsLimitException ex)
            {
                CrossPlatformController.Logger.Error(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the report is not an EMV report; FinishTransaction has already
        /// excluded that case.
        /// </summary>
        private IssuerEmvDataEntry GetIssuerEmvDataEntry(IAuthorizationReport report, string recIdx = null)
        {
            IssuerEmvDataEntry? data = null;
            var authEmvReport = report as IAuthorizationEmvReport;
            var aid = getAidbyRecIdx(recIdx);

            if (authEmvReport != null)
            {
                data = new IssuerEmvDataEntry();

                // For an AID whose ApplicationName equals this literal and a non-empty
                // ResponseReason, listed reason strings map to fixed response codes, so "9111"
                // gives "Z3"; unlisted reasons take the report's code, which may be null. Other
                // AIDs use the report's code, or "83" when it is null.
                if (aid?.ApplicationName == "AMEX" && !string.IsNullOrEmpty(report.ResponseReason))
                {
                    switch (report.ResponseReason)
                    {
                        case "1007":
                            data.AuthorizationResponseCode = "01";
                            break;
                        case "9111":
                            data.AuthorizationResponseCode = "Z3";
                            break;
                        case "1019":
                            data.AuthorizationResponseCode = "57";
                            break;
                        case "9109":
                            data.AuthorizationResponseCode = "96";
                            break;
                        case "1017":
                            data.AuthorizationResponseCode = "05";
                            break;
                        default:
                            data.AuthorizationResponseCode = authEmvReport.AuthorizationReponseCode;
                            break;
                    }
                }
                else
                {
                    data.AuthorizationResponseCode = authEmvReport.AuthorizationReponseCode ?? "83";
                }

                data.IssuerRelatedData = authEmvReport.EmvDataToInject;

                // Without a matching AID no tags are sent.
                if (report.Card.ReadingMode == CardReadingMode.Chip)
                {
                    // The mandatory list is trimmed and the optional one appended as is. Example:
                    // TagMandatory "A1 " and TagOptional "B2" give "A1B2", and TagOptional "0"
                    // gives "A1". With no AID both sides are null and concatenate to an empty
                    // string.
                    if (aid?.TagMandatory != "0")
                    {
                        data.TagsEmvData = aid?.TagMandatory?.Trim() + (aid?.TagOptional != "0" ? aid?.TagOptional : string.Empty);
                    }
                }
                else if (report.Card.ReadingMode == CardReadingMode.Contactless)
                {
                    if (aid?.TagMandatoryContactless != "0")
                    {
                        data.TagsEmvData = aid?.TagMandatoryContactless?.Trim() + (aid?.TagOptionalContactless != "0" ? aid?.TagOptionalContactless : string.Empty);
                    }
                }

                CrossPlatformController.Logger.Debug($"FNC_AuthorizationResponseCode: '{data.AuthorizationResponseCode}'");
                CrossPlatformController.Logger.Debug($"FNC_AuthorizationStatus: '{authEmvReport.AuthorizationStatus}'");
                CrossPlatformController.Logger.Debug($"FNC_IssuerRelatedData: '{authEmvReport.EmvDataToInject}'");
                CrossPlatformController.Logger.Debug($"FNC_TagsEmvData: '{data.TagsEmvData}'");

                // Statuses not listed here leave AuthorizationStatus at its default in the new
                // IssuerEmvDataEntry.
                switch (authEmvReport.AuthorizationStatus)
                {
                    case ResponseCode.Approved:
                    case ResponseCode.PartialApproved:
                        data.AuthorizationStatus = AcquirerCommunicationStatus.Approved;
                        break;
                    case ResponseCode.VoiceAuthorization:
                        data.AuthorizationStatus = AcquirerCommunicationStatus.VoiceAuthorization;
                        break;
                    case ResponseCode.Declined:
                    case ResponseCode.TransactionNotPermitedForCard:
                        data.AuthorizationStatus = AcquirerCommunicationStatus.Denied;
                        break;
                }
            }
            return data;
        }

        /// <summary>
        /// Downloads the AID list from the TMS only when the cached list is null or empty, and
        /// stores it in the shared collection. SingleOrDefault returns null when no AID matches and
        /// throws if two AIDs share the same index.
        /// </summary>
        private Aid getAidbyRecIdx(string recIdx)
        {
            if (tableLoadCollection._aids == null || !tableLoadCollection._aids.Any())
            {
                IEmvTableDownloadReport tables = BasicIoC.Resolve<ITmsClient>().DownloadEmvTables(SaleAffiliationKey);
                tableLoadCollection._aids = tables.Aids;
            }

            return tableLoadCollection._aids.SingleOrDefault(x => x.ApplicationIdIndex == recIdx);
        }

        /// <summary>
        /// Returns the downloaded lists without touching tableLoadCollection; the cache changes
        /// only when SaveTablesEdited is called.
        /// </summary>
        public Tuple<ICollection<Aid>, ICollection<Capk>> DownloadTablesForEdition()
        {
            using var tblHandler = new TableUpdateHandler(this.Pinpad);

            return tblHandler.DownloadTableForEdition(SaleAffiliationKey);
        }

        public void SaveTablesEdited(Tuple<ICollection<Aid>, ICollection<Capk>> tables)
        {
            using var tblHandler = new TableUpdateHandler(this.Pinpad);

            tblHandler.InjectTablesEdited(tables);

            // Replaces the cache with copies of the edited lists, so later AID lookups read the
            // edited entries. ToList throws if either list is null, even though the injection
            // above tolerates null lists.
            this.tableLoadCollection = new Transaction.Operations.TableLoadCollection(tables.Item1.ToList(), tables.Item2.ToList());
        }
    }
}
