using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;

namespace Pix.Sdk.Report
{
    /// <summary>
    /// Refund report; the transaction ids come from the request, not the response.
    /// </summary>
    public class GiveBackPixReport : BasePixReport, IPixReport
    {
        private GiveBackPixRequest request;
        private GiveBackPixResponse response;

        public GiveBackPixReport(GiveBackPixRequest request, GiveBackPixResponse response)
        {
            this.request = request;
            this.response = response;
        }

        public string Id => response.Id;

        public string RetrievalId => response.RetrievalId;

        public decimal Amount => response.Amount;

        public TimeStructure Time => response.Time;

        public StatusType Status
        {
            get
            {
                // Only "EM_PROCESSAMENTO" counts as success and maps to RemovedByPsp; "DEVOLVIDO"
                // and every other value map to Unknown.
                if (response.Status == "EM_PROCESSAMENTO")
                    return StatusType.RemovedByPsp;

                return StatusType.Unknown;
            }
        }

        public string ResponseCode
        {
            get
            {
                if (Status == StatusType.RemovedByPsp)
                    return "0000";

                return "Failed";
            }
        }

        public string ResponseReason
        {
            get
            {
                if (Status == StatusType.RemovedByPsp)
                    return "Cancellation in process";

                return "Failed to cancel transaction";
            }
        }

        /// <summary>
        /// Taken from the request, so WasSuccessful only reflects the caller's input.
        /// </summary>
        public override string TransactionId => request.TransactionId;

        public string EndTwoEndIdentification => request.EndTwoEndIdentification;
    }
}
