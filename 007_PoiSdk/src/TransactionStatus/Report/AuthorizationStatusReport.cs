/*
 * Presents one authorization operation from a transaction status response as a report. Each value
 * is read on demand from the stored authorization tag and the transaction summary. Amounts and
 * times are parsed from text on every access. Success means the Approved response code, and the
 * raw XML and display members return null.
 */
using System;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Completion.Report;
using Poi.Sdk.Rejection;
using Poi.Sdk.Common.Base;
using Communication.Sdk;
using Poi.Sdk.Common.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.TypeCode;

namespace Poi.Sdk.TransactionStatus.Report
{
    public sealed class AuthorizationStatusReport : IAuthorizationStatusReport
    {
        /// <summary>
        /// The tag element the getters read from. Only the constructor sets it.
        /// </summary>
        Tag.Authorization Authorization { get; set; }
        public Summary Summary { get; private set; }

        public string AcquirerTransactionKey
        {
            get
            {
                return Authorization.RcptOprId;
            }
        }

        public decimal Amount
        {
            get
            {
                // The amount is parsed with a dot as decimal separator, as in the other reports;
                // unparseable text gives 0, not null.
                if (decimal.TryParse(Authorization.OrgnlAmt, System.Globalization.NumberStyles.Any, new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." }, out var result))
                    return result;
                
                return 0;
            }
        }

        public DateTime? DateTime
        {
            get
            {
                // Parsed with the current culture's date rules. Missing or unparseable text gives
                // null rather than a default date.
                return System.DateTime.TryParse(Authorization.AcqrrDtTm, out var result) ? result : (DateTime?)null;
            }
        }

        public string InitiatorTransactionKey
        {
            get
            {
                return Summary.InitrTxId;
            }
        }

        public Installment Installment { get; private set; }

        public string ResponseCode
        {
            get
            {
                // The text comes from EnumDescriptionAttribute.GetDescription applied to the
                // response enum, not from the enum's own name.
                return EnumDescriptionAttribute.GetDescription(Authorization.Rspn);
            }
        }

        public string ResponseReason
        {
            get
            {
                return Authorization.RspnRsn;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // Only Approved counts as success. Every other response code gives false.
                if (Authorization.Rspn == Poi.Sdk.Authorization.TypeCode.ResponseCode.Approved)
                    return true;
                else
                    return false;
            }
        }

        public string XmlRequest { get { return null; } }

        public string XmlResponse { get { return null; } }

        public string MessageDisplay { get { return null; } }

        public string Enconding { get; set; }

        public long NetworkConnOnItfTime
        {
            get
            {
                // This getter always throws, so code reading through the interface must avoid this
                // member.
                throw new NotImplementedException();
            }
        }

        public AuthorizationStatusReport(Tag.Authorization authorization, Summary summary)
        {
            Authorization = authorization;
            Summary = summary;
            Installment = new Installment();
            // The installment count is copied here, so the summary and its Instlmt element must
            // both be non-null at construction or this line throws.
            Installment.TotalNumberOfPayments = summary.Instlmt.TtlNbOfPmts;
        }
    }
}
