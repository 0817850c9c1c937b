/*
 * Turns a transaction status report response into a report for one transaction, chosen by its
 * index in the response's transaction list. WasSuccessful is the gate for everything else. When
 * the response exists and carries no rejection, the constructor caches that transaction's summary
 * and builds a history of operation reports. Every summary getter returns a value parsed from that
 * summary, or a null, -1 or Undefined fallback when the exchange failed. When it failed,
 * ResponseCode and ResponseReason come from the rejection data instead. The request and response
 * can also be read back as raw XML.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;
using Poi.Sdk.Rejection;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.TypeCode;

namespace Poi.Sdk.TransactionStatus.Report
{
    public sealed class TransactionStatusReport : ITransactionReport
    {
        /// <summary>
        /// Kept so XmlRequest can serialize it again on demand. It may be null.
        /// </summary>
        private TransactionStatusReportRequest Request { get; set; }
        private AbstractResponse Response { get; set; }
        /// <summary>
        /// Position of this report's entry in the response's transaction list. It is used both for
        /// the cached summary and for the operation lists.
        /// </summary>
        private int TransactionIndex { get; set; }
        /// <summary>
        /// Set only when the response succeeded. On failure it stays null, and every getter that
        /// reads it checks WasSuccessful first.
        /// </summary>
        private Summary Summary { get; set; }
        public Collection<IReport> History { get; set; }

        public string ResponseCode
        {
            get
            {
                // Reaching the rejection branch means Response is non-null and, by WasSuccessful,
                // RejectionData is non-null, so only the Reject element must be present.
                if (!WasSuccessful && Response != null)
                    return Response.RejectionData.Reject.RejectReason.ToString();
                else
                    return null;
            }
        }

        public string ResponseReason
        {
            get
            {
                if (!WasSuccessful && Response != null)
                    return Response.RejectionData.Reject.AdditionalInformation;
                else
                    return null;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // Success means a response exists and carries no rejection data. A null response
                // counts as failure.
                if (Response != null && Response.RejectionData == null)
                    return true;
                else
                    return false;
            }
        }

        public string XmlRequest
        {
            get
            {
                // The request is serialized again on each read, through the base class XML method.
                if (Request != null)
                    return Request.GetAsIso20022RawXml();
                else
                    return null;
            }
        }

        public string XmlResponse
        {
            get
            {
                // The response is serialized again on each read. A null response gives null.
                if (Response != null)
                    return Response.GetAsIso20022RawXml();
                else
                    return null;
            }
        }

        public string AcquirerTransactionKey
        {
            get
            {
                if (WasSuccessful)
                    return Summary.RcptTxId;
                else
                    return null;
            }
        }

        public string InitiatorTransactionKey
        {
            get
            {
                if (WasSuccessful)
                    return Summary.InitrTxId;
                else
                    return null;
            }
        }

        public DateTime? AcquirerDateTime
        {
            get
            {
                // Reads the same transaction summary the constructor cached, going through the
                // full response path. Unparseable text gives null.
                if (WasSuccessful && DateTime.TryParse(Response.TransactionData.TransactionStsRptResponse.Transactions[TransactionIndex].Summary.AcqrrDtTm, out var result))
                    return result;
                else
                    return null;
            }
        }

        public DateTime? LocalDateTime
        {
            get
            {
                // Local, first-capture and first-cancellation times all use the current culture's
                // date parsing and give null on failure.
                if (WasSuccessful && DateTime.TryParse(Summary.LclDtTm, out var result))
                    return result;
                else
                    return null;
            }
        }

        public DateTime? FirstCaptureDateTime
        {
            get
            {
                if (WasSuccessful && DateTime.TryParse(Summary.FrstCaptrDtTm, out var result))
                    return result;
                else
                    return null;
            }
        }

        public DateTime? FirstCancellationDateTime
        {
            get
            {
                if (WasSuccessful && DateTime.TryParse(Summary.FrstCxlDtTm, out var result))
                    return result;
                else
                    return null;
            }
        }

        public Decimal? TotalOriginalAmount
        {
            get
            {
                if (WasSuccessful)
                {
                    // Every total uses a dot separator with NumberStyles.Any, so "1,234.56" parses
                    // to 1234.56. Both failure and unparseable text fall through to null.
                    if (Decimal.TryParse(Summary.TtlOrgnlAmt, NumberStyles.Any, new NumberFormatInfo()
                    {
                        NumberDecimalSeparator = "."
                    }, out var result))
                        return result;
                }
                return null;
            }
        }

        public Decimal? TotalAuthorisationAmount
        {
            get
            {
                if (WasSuccessful)
                {
                    if (Decimal.TryParse(Summary.TtlAuthrsdAmt, NumberStyles.Any, new NumberFormatInfo()
                    {
                        NumberDecimalSeparator = "."
                    }, out var result))
                        return result;
                }
                return null;
            }
        }

        public Decimal? TotalCaptureAmount
        {
            get
            {
                if (WasSuccessful)
                {
                    if (Decimal.TryParse(Summary.TtlCaptrdAmt, NumberStyles.Any, new NumberFormatInfo()
                    {
                        NumberDecimalSeparator = "."
                    }, out var result))
                        return result;
                }
                return null;
            }
        }

        public Decimal? TotalCancellationAmount
        {
            get
            {
                if (WasSuccessful)
                {
                    if (Decimal.TryParse(Summary.TtlCancAmt, NumberStyles.Any, new NumberFormatInfo() { NumberDecimalSeparator = "." }, out var result))
                        return result;
                }
                return null;
            }
        }

        public OperationStatusEnum AuthorisationStatus
        {
            get
            {
                if (WasSuccessful)
                    return Summary.AuthrsdSts;

                // Undefined marks a failed exchange, as opposed to a status actually reported in
                // the summary.
                return OperationStatusEnum.Undefined;
            }
        }

        public OperationStatusEnum CaptureStatus
        {
            get
            {
                if (WasSuccessful)
                    return Summary.CaptrdSts;

                return OperationStatusEnum.Undefined;
            }
        }

        public OperationStatusEnum CancellationStatus
        {
            get
            {
                if (WasSuccessful)
                    return Summary.CancSts;

                return OperationStatusEnum.Undefined;
            }
        }

        public int Currency
        {
            get
            {
                if (WasSuccessful)
                    return Summary.Ccy;

                // -1 is the failure value, since a successful summary supplies the numeric
                // currency code.
                return -1;
            }
        }

        public string MerchantShortName
        {
            get
            {
                if (WasSuccessful)
                    return Summary.MrchntShrtNm;

                return null;
            }
        }

        public string MerchantCategoryCode
        {
            get
            {
                if (WasSuccessful)
                    return Summary.MrchntCtgyCd;

                return null;
            }
        }

        public int InstallmentCount
        {
            get
            {
                // Requires the summary's Instlmt element. If it is absent in a successful
                // response, this getter throws.
                if (WasSuccessful)
                    return Summary.Instlmt.TtlNbOfPmts;

                // -1 separates a failed exchange from a reported count of zero.
                return -1;
            }
        }

        public AccountType AccountType
        {
            get
            {
                if (WasSuccessful)
                    return Summary.AcctTp;

                return AccountType.Undefined;
            }
        }

        public string Enconding { get; set; }

        /// <summary>
        /// A successful response must hold a transaction list, and the index must lie within it,
        /// or the lookup throws.
        /// </summary>
        public TransactionStatusReport(TransactionStatusReportRequest request, AbstractResponse response, int transactionIndex)
        {
            Request = request;
            Response = response;
            TransactionIndex = transactionIndex;
            // A rejected or missing response has no summary and an empty history.
            History = new Collection<IReport>();
            if (!WasSuccessful)
                return;
            Summary = Response.TransactionData.TransactionStsRptResponse.Transactions[TransactionIndex].Summary;
            // BuildHistory runs only on success, after Summary is set, because the history entries
            // share that summary.
            BuildHistory();
        }

        private void BuildHistory()
        {
            // Replaces the empty collection from the constructor with a fresh one.
            History = new Collection<IReport>();

            // All three operation lists come from the same transaction entry at TransactionIndex.
            var authorization = this.Response.TransactionData.TransactionStsRptResponse.Transactions[TransactionIndex].Operations.Authorization;
            var cancellations = this.Response.TransactionData.TransactionStsRptResponse.Transactions[TransactionIndex].Operations.Cancellations;
            var captures = this.Response.TransactionData.TransactionStsRptResponse.Transactions[TransactionIndex].Operations.AuthorizationCaptureCollection;

            // Each step returns this, so the calls chain in a fixed order: authorization, then
            // cancellations, then captures.
            this
                .FindAuthorization(authorization)
                .FindCancellations(cancellations)
                .FindCompletions(captures);
        }

        private TransactionStatusReport FindAuthorization(Tag.Authorization authorization)
        {
            return this;
        }

        private TransactionStatusReport FindCancellations(Collection<Tag.Cancellation> cancellations)
        {
            // The cancellation list must not be null. An empty list adds nothing.
            if (cancellations.Count > 0)
            {
                foreach (var cancellation in cancellations)
                {
                    // One report per cancellation, in response order. Each shares this
                    // transaction's summary.
                    History.Add(new CancellationStatusReport(cancellation, this.Summary));
                }
            }

            return this;
        }

        private TransactionStatusReport FindCompletions(Collection<Tag.Capture> captures)
        {
            if (captures.Count > 0)
            {
                foreach (var capture in captures)
                {
                }
            }

            return this;
        }
    }
}
