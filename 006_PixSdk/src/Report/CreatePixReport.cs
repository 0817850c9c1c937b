/*
 * Wraps a PaymentPixRequest and its PaymentPixResponse and exposes the created charge. CreatedIn,
 * Status, Amount, TransactionId, ResponseCode and ResponseReason read the response without a null
 * check, so they need a response; Calendar, QrCodeImage and QrCodeContent return null instead.
 * Success comes from BasePixReport: a non-blank TransactionId.
 */
using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;
using System.Globalization;

namespace Pix.Sdk.Report
{
    public sealed class CreatePixReport : BasePixReport, IPixReport
    {
        private PaymentPixRequest request;
        private PaymentPixResponse response;

        public CreatePixReport(PaymentPixRequest request, PaymentPixResponse response)
        {
            this.request = request;
            this.response = response;
        }

        public string CreatedIn => response.Calendar.CreatedIn;

        public StatusType Status => response.Status;

        /// <summary>
        /// Origin is text such as "25.00", parsed with the invariant culture back to 25.00.
        /// </summary>
        public decimal Amount => decimal.Parse(response.Amount.Origin, CultureInfo.InvariantCulture);

        public override string TransactionId => response.TransactionId;

        public string ResponseCode
        {
            get
            {
                // Only Active yields "0000"; Completed, removed and Unknown statuses all yield
                // "Failed", and ResponseReason follows the same split.
                if (response.Status == StatusType.Active)
                    return "0000";

                return "Failed";
            }
        }

        public string ResponseReason
        {
            get
            {
                if (response.Status == StatusType.Active)
                    return "Transaction created";

                return "Failed to inicialize transaction";
            }
        }

        public CalendarStructure Calendar
        {
            get 
            { 
                if(response != null)
                    return response.Calendar;

                return null;
            }
        }

        public string QrCodeImage 
        {
            get
            {
                if (response != null)
                    return response.QrCodeImage;

                return null;
            }
        }

        public string QrCodeContent
        {
            get
            {
                if (response != null)
                    return response.QrCodeContent;

                return null;
            }
        }
    }
}
