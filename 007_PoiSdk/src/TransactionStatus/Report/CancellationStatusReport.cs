/*
 * Wraps one cancellation operation from a transaction status response as a report that shares the
 * transaction's summary. The amount and success flag are both worked out from the cancellation's
 * amount text, each time they are read.
 */
using Poi.Sdk.Common.Report;
using Poi.Sdk.Rejection;
using System.Globalization;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.TypeCode;

namespace Poi.Sdk.TransactionStatus.Report
{
    public sealed class CancellationStatusReport : IReport
    {
        Tag.Cancellation Cancellation { get; set; }
        public Summary Summary { get; private set; }

        public decimal? AmountCanceled
        {
            get
            {
                // Parsed with a dot as decimal separator under NumberStyles.Any, so "1,234.50"
                // gives 1234.50. Missing or unparseable text gives null, unlike the authorization
                // report, which gives 0.
                if (decimal.TryParse(this.Cancellation.Amt, NumberStyles.Any, new NumberFormatInfo()
                {
                    NumberDecimalSeparator = "."
                }, out var amtCanceled))
                {
                    return amtCanceled;
                }
                else
                    return null;
            }
        }

        public string ResponseCode
        {
            get
            {
                // The text comes from EnumDescriptionAttribute.GetDescription applied to the
                // cancellation's response enum.
                return EnumDescriptionAttribute.GetDescription(Cancellation.Rspn);
            }
        }

        public string ResponseReason
        {
            get
            {
                return Cancellation.RspnRsn;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                decimal amt = 0;
                // Success is decided by the amount, not the response code. Any text that parses
                // under the current culture to a value above zero counts; "0.00" or empty text
                // gives false. This parse has no dot format, unlike AmountCanceled.
                if (decimal.TryParse(this.Cancellation.Amt, out amt) && amt > 0)
                    return true;
                else
                    return false;
            }
        }

        public string XmlRequest { get { return null; } }

        public string XmlResponse { get { return null; } }

        public string Enconding { get; set; }

        /// <summary>
        /// Both arguments are stored as given. Nothing is parsed until a getter runs.
        /// </summary>
        public CancellationStatusReport(Tag.Cancellation cancellation, Summary summary)
        {
            Cancellation = cancellation;
            Summary = summary;
        }
    }
}
