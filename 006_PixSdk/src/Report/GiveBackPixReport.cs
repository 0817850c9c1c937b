/*
 * Wraps a give-back request and response, turning the response's raw status string into a
 * StatusType and from that into a response code and reason. Id, RetrievalId, Amount and Time read
 * the response directly, while TransactionId and EndTwoEndIdentification come from the request, so
 * they echo what was sent.
 */
using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;

namespace Pix.Sdk.Report
{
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
                // "EM_PROCESSAMENTO" and the completed "DEVOLVIDO" count as success and map to
                // RemovedByPsp; every other value, or no reply, maps to Unknown.
                if (response?.Status == "EM_PROCESSAMENTO" || response?.Status == "DEVOLVIDO")
                    return StatusType.RemovedByPsp;

                return StatusType.Unknown;
            }
        }

        public string ResponseCode
        {
            get
            {
                // For example "DEVOLVIDO" gives RemovedByPsp and "0000", while "NAO_REALIZADO"
                // gives Unknown and "Failed".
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

        public override string TransactionId => request.TransactionId;

        /// <summary>
        /// The base check reads the request's TransactionId, so success means the request named a
        /// transaction and the response status was one of the two accepted strings.
        /// </summary>
        public override bool WasSuccessful => base.WasSuccessful && Status == StatusType.RemovedByPsp;

        public string EndTwoEndIdentification => request.EndTwoEndIdentification;
    }
}
