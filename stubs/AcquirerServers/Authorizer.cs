// Part of the local replacement of the acquirer's servers: the POI authorizer, a ledger of the transactions it approved.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Poi.Sdk.Authorization;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Cancellation;
using Poi.Sdk.Cancellation.Tag;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Tag;
using Poi.Sdk.Completion;
using Poi.Sdk.Completion.Tag;
using Poi.Sdk.Rejection;
using Poi.Sdk.TransactionStatus;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.TypeCode;
using Header = Poi.Sdk.Common.Tag.Header;
using StatusAuthorization = Poi.Sdk.TransactionStatus.Tag.Authorization;
using StatusCancellation = Poi.Sdk.TransactionStatus.Tag.Cancellation;
using StatusCapture = Poi.Sdk.TransactionStatus.Tag.Capture;
using Transaction = Poi.Sdk.Common.Tag.Transaction;

namespace AcquirerServers
{
    /// <summary>
    /// The acquirer's authorizer: a ledger of authorisations, captures and cancellations. Decline reasons:
    /// 1004 unknown merchant, 1011 unknown card, 1008 expired card, 1016 over the card's limit, 1017 wrong PIN,
    /// 1013 unknown transaction, 1014 already cancelled, 1015 amount over the transaction's.
    /// </summary>
    internal sealed class Authorizer
    {
        private sealed class Entry
        {
            public string Atk, Itk, Nsu, AuthCode, Sak, Pan, Brand, MerchantName;
            public decimal Amount, Cancelled;
            public int Currency, Payments;
            public DateTime Time;
            public bool Captured;
            public AccountType AccountType;
        }

        private readonly Data data;
        private readonly List<Entry> ledger = new List<Entry>();
        private long sequence = DateTime.UtcNow.Ticks % 1_000_000_000;

        public Authorizer(Data data) { this.data = data; }

        private static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        private static decimal Amount(string minorUnits) => decimal.Parse(minorUnits ?? "0", CultureInfo.InvariantCulture) / 100m;
        private static string MinorUnits(decimal amount) => ((long)(amount * 100)).ToString(CultureInfo.InvariantCulture);

        public IResult Authorize(byte[] body)
        {
            AuthorisationRequest request;
            try { request = Xml.Read<AuthorisationRequest>(body); }
            catch (InvalidOperationException) { return Reject(RejectionReason.ParsingError, "The authorisation request could not be read."); }
            var authorisation = request.Data?.AuthorisationRequest;
            if (authorisation?.Transaction?.TransactionDetails == null || authorisation.EnvironmentData?.Card?.PlainCardData == null)
                return Reject(RejectionReason.InvalidMessage, "The authorisation request lacks card or transaction data.");

            var sak = authorisation.EnvironmentData.Merchant?.Identification?.Identification;
            var pan = authorisation.EnvironmentData.Card.PlainCardData.PAN;
            var amount = Amount(authorisation.Transaction.TransactionDetails.TotalAmount);
            var merchant = data.Merchants.FirstOrDefault(m => m.Sak == sak);
            var card = data.Cards.FirstOrDefault(c => c.Pan == pan);
            var brand = data.BrandOf(pan)?.Description;

            string decline = null;
            lock (ledger)
            {
                if (merchant == null)
                    decline = "1004";
                else if (card == null)
                    decline = "1011";
                else if (string.CompareOrdinal(card.Expiry, DateTime.Today.ToString("yyyy-MM")) < 0)
                    decline = "1008";
                else if (amount > card.Limit - ledger.Where(e => e.Pan == pan).Sum(e => e.Amount - e.Cancelled))
                    decline = "1016";
                else if (!PinIsValid(authorisation.EnvironmentData.Cardholder?.Authentication, card))
                    decline = "1017";

                var transaction = new Transaction
                {
                    InitiatorTransactionIdentification = authorisation.Transaction.InitiatorTransactionIdentification,
                    TransactionIdentification = new TransactionIdentificationData { TransactionDateTime = Now() },
                    TransactionDetails = new TransactionDetails
                    {
                        Currency = authorisation.Transaction.TransactionDetails.Currency,
                        TotalAmount = authorisation.Transaction.TransactionDetails.TotalAmount,
                        ICCRelatedData = decline == null ? "8A023030" : "8A023035"
                    }
                };
                Entry entry = null;
                if (decline == null)
                {
                    sequence++;
                    entry = new Entry
                    {
                        Atk = DateTime.Now.ToString("yyyyMMdd") + sequence.ToString("0000000000000000"),
                        Itk = transaction.InitiatorTransactionIdentification,
                        Nsu = (sequence % 1_000_000).ToString("000000"),
                        AuthCode = ((sequence * 7919) % 1_000_000).ToString("000000"),
                        Sak = sak, Pan = pan, Brand = brand, MerchantName = merchant.CompanyName,
                        Amount = amount, Time = DateTime.Now,
                        AccountType = authorisation.Transaction.TransactionDetails.AccountType,
                        Currency = int.TryParse(authorisation.Transaction.TransactionDetails.Currency, out var currency) ? currency : 0,
                        Payments = authorisation.Transaction.TransactionDetails.Installment?.TotalNumberOfPayments ?? 0
                    };
                    ledger.Add(entry);
                    transaction.RecipientTransactionIdentification = entry.Atk;
                    transaction.IssuerTransactionIdentification = entry.Nsu;
                }

                return Xml.Write(new AuthorisationResponse
                {
                    AuthorisationData = new AcceptorAuthorisationResponseData
                    {
                        Header = new Header { ProtocolVersion = "2.0", CreationDateTime = Now() },
                        AuthorisationResponse = new AuthorisationResponseData
                        {
                            Environment = new EnvironmentResponse
                            {
                                Card = new CardResponseData { CardBrand = brand },
                                MerchantIdentification = new GenericIdentification { Identification = sak }
                            },
                            Transaction = transaction,
                            TransactionResponse = Result(decline, entry?.AuthCode, card == null ? (decimal?)null : card.Limit - ledger.Where(e => e.Pan == pan).Sum(e => e.Amount - e.Cancelled))
                        }
                    }
                });
            }
        }

        /// <summary>An online PIN must be the card's PIN in an ISO 9564 format-0 block; an offline one was checked by the card.</summary>
        private static bool PinIsValid(AuthenticationData authentication, CardRecord card)
        {
            if (authentication == null || authentication.AuthenticationMethod != AuthenticationMethodCode.OnlinePin)
                return true;
            var block = authentication.CardholderOnlinePin?.EncryptedPinBlock?.EnvelopedData?.EncryptedContent?.EncryptedData;
            if (block == null || block.Length != 16)
                return false;
            var pinField = Convert.FromHexString((("0" + card.Pin.Length.ToString("X") + card.Pin)).PadRight(16, 'F'));
            var panField = Convert.FromHexString("0000" + card.Pan.Substring(card.Pan.Length - 13, 12));
            var expected = Convert.ToHexString(pinField.Zip(panField, (a, b) => (byte)(a ^ b)).ToArray());
            return string.Equals(expected, block, StringComparison.OrdinalIgnoreCase);
        }

        private static TransactionResponseData Result(string decline, string authCode, decimal? balance = null) => new TransactionResponseData
        {
            AuthorisationResult = new AuthorisationResultData
            {
                ResponseToAuthorisation = new ResponseToAuthorisationData
                {
                    Response = decline == null ? ResponseCode.Approved : ResponseCode.Declined,
                    ResponseReason = decline
                },
                AuthorisationCode = authCode
            },
            AvailableBalance = balance == null ? null : new Balance { Amount = balance.Value * 100 }
        };

        private Entry Find(string atk, string itk) =>
            ledger.FirstOrDefault(e => !string.IsNullOrEmpty(atk) ? e.Atk == atk : !string.IsNullOrEmpty(itk) && e.Itk == itk);

        public IResult Cancel(byte[] body)
        {
            CancellationAtkRequest request;
            try { request = Xml.Read<CancellationAtkRequest>(body); }
            catch (InvalidOperationException) { return Reject(RejectionReason.ParsingError, "The cancellation request could not be read."); }
            var transaction = request.Data?.CancellationRequest?.Transaction;
            if (transaction?.OriginalTransaction == null || transaction.TransactionDetails == null)
                return Reject(RejectionReason.InvalidMessage, "The cancellation request names no transaction.");

            var amount = Amount(transaction.TransactionDetails.TotalAmount);
            lock (ledger)
            {
                var entry = Find(transaction.OriginalTransaction.RecipientTransactionIdentification, transaction.OriginalTransaction.InitiatorTransactionIdentification);
                string decline = entry == null ? "1013" : entry.Cancelled > 0 ? "1014" : amount <= 0 || amount > entry.Amount ? "1015" : null;
                if (decline == null)
                    entry.Cancelled = amount;

                return Xml.Write(new CancellationResponse
                {
                    CancellationData = new AcceptorCancellationResponseData
                    {
                        Header = new Header { ProtocolVersion = "2.0", CreationDateTime = Now() },
                        CancellationResponse = new CancellationTransactionResponse
                        {
                            Environment = new EnvironmentResponse { Card = new CardResponseData { CardBrand = entry?.Brand } },
                            TransactionResponse = Result(decline, decline == null ? entry.AuthCode : null),
                            Transaction = new Transaction
                            {
                                RecipientTransactionIdentification = entry?.Atk,
                                IssuerTransactionIdentification = entry?.Nsu,
                                TransactionIdentification = new TransactionIdentificationData { TransactionDateTime = Now() },
                                TransactionDetails = new TransactionDetails
                                {
                                    Currency = transaction.TransactionDetails.Currency,
                                    TotalAmount = decline == null ? MinorUnits(amount) : "0"
                                }
                            }
                        }
                    }
                });
            }
        }

        public IResult Capture(byte[] body)
        {
            CapturenRequest request;
            try { request = Xml.Read<CapturenRequest>(body); }
            catch (InvalidOperationException) { return Reject(RejectionReason.ParsingError, "The completion advice could not be read."); }
            var original = request.Data?.CompletionAdvice?.Transaction?.OriginalTransaction;
            if (original == null)
                return Reject(RejectionReason.InvalidMessage, "The completion advice names no transaction.");

            lock (ledger)
            {
                var entry = Find(original.RecipientTransactionIdentification, original.InitiatorTransactionIdentification);
                var approved = entry != null && entry.Cancelled == 0;
                if (approved)
                    entry.Captured = true;
                return Xml.Write(new CaptureResponse
                {
                    CompletionData = new AcceptorCompletionAdviceResponseData
                    {
                        Header = new Header { ProtocolVersion = "2.0", CreationDateTime = Now() },
                        CompletionAdviceResponse = new CompletionAdviceResponse
                        {
                            Environment = new EnvironmentResponse { Card = new CardResponseData { CardBrand = entry?.Brand } },
                            Transaction = new Transaction
                            {
                                RecipientTransactionIdentification = entry?.Atk,
                                Response = approved ? ResponseCode.Approved : ResponseCode.Declined
                            }
                        }
                    }
                });
            }
        }

        public IResult Status(byte[] body)
        {
            TransactionStatusReportRequest request;
            try { request = Xml.Read<TransactionStatusReportRequest>(body); }
            catch (InvalidOperationException) { return Reject(RejectionReason.ParsingError, "The status request could not be read."); }
            var asked = request.Data?.TxStsRpt?.TransactionCollection?.Select(t => t.OrgnlTx).Where(o => o != null).ToList();
            if (asked == null || asked.Count == 0)
                return Reject(RejectionReason.InvalidMessage, "The status request names no transaction.");

            lock (ledger)
            {
                var found = asked.Select(o => Find(o.RcptTxId, o.InitrTxId)).Where(e => e != null).Distinct().ToList();
                if (found.Count == 0)
                    return Reject(RejectionReason.UnableToProcess, "No such transaction.");

                string Decimal(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
                OperationStatusEnum Status(decimal part, decimal whole) => part == 0 ? OperationStatusEnum.NONE : part < whole ? OperationStatusEnum.PART : OperationStatusEnum.FULL;
                return Xml.Write(new TransactionStatusReportResponse
                {
                    TransactionData = new AcceptorTransactionStatusReportResponseData
                    {
                        TransactionStsRptResponse = new TransactionStsRptResponse
                        {
                            Transactions = new Collection<TransactionResponse>(found.Select(e => new TransactionResponse
                            {
                                Summary = new Summary
                                {
                                    RcptTxId = e.Atk, InitrTxId = e.Itk,
                                    AcqrrDtTm = e.Time.ToString("yyyy-MM-ddTHH:mm:ss"), LclDtTm = e.Time.ToString("yyyy-MM-ddTHH:mm:ss"),
                                    TtlOrgnlAmt = Decimal(e.Amount), TtlAuthrsdAmt = Decimal(e.Amount),
                                    TtlCaptrdAmt = Decimal(e.Captured ? e.Amount : 0), TtlCancAmt = Decimal(e.Cancelled),
                                    AuthrsdSts = OperationStatusEnum.FULL,
                                    CaptrdSts = e.Captured ? OperationStatusEnum.FULL : OperationStatusEnum.NONE,
                                    CancSts = Status(e.Cancelled, e.Amount),
                                    Ccy = e.Currency, MrchntShrtNm = e.MerchantName, AcctTp = e.AccountType,
                                    Instlmt = new InstallmentTransaction { TtlNbOfPmts = e.Payments }
                                },
                                Operations = new Operations
                                {
                                    Authorization = new StatusAuthorization
                                    {
                                        RcptOprId = e.Atk, OrgnlAmt = Decimal(e.Amount), AcqrrDtTm = e.Time.ToString("yyyy-MM-ddTHH:mm:ss"),
                                        Rspn = ResponseCode.Approved
                                    },
                                    AuthorizationCaptureCollection = e.Captured ? new Collection<StatusCapture> { new StatusCapture { Rspn = ResponseCode.Approved } } : null,
                                    Cancellations = e.Cancelled > 0 ? new Collection<StatusCancellation> { new StatusCancellation { Amt = Decimal(e.Cancelled), Rspn = ResponseCode.Approved } } : null
                                }
                            }).ToList())
                        }
                    }
                });
            }
        }

        private static IResult Reject(RejectionReason reason, string text) => Xml.Write(new Poi.Sdk.Rejection.Rejection
        {
            RejectionData = new AcceptorRejectionData
            {
                Header = new Header { ProtocolVersion = "2.0", CreationDateTime = Now() },
                Reject = new Reject { RejectReason = reason, AdditionalInformation = text }
            }
        });
    }
}
