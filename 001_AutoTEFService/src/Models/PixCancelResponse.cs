/*
 * Holds the outcome of a Pix cancellation: the transaction id, end-to-end identification and
 * amount, plus the response code, reason text and success flag. All values come in through the
 * constructor and can afterwards only be read, or copied with changes through a with-expression.
 */
using System.Text.Json.Serialization;
using Talvobex.Core.Transaction.Enums;

namespace AutoTEF.Service.Models
{
    public record PixCancelResponse
    {
        public PixCancelResponse(string transactionId, string endTwoEndIdentification, decimal amount, string responseCode, string responseReason, bool wasSuccessfull)
        {
            this.transactionId = transactionId;
            this.endTwoEndIdentification = endTwoEndIdentification;
            this.amount = amount;
            this.responseCode = responseCode;
            this.responseReason = responseReason;
            this.wasSuccessfull = wasSuccessfull;
        }

        public string transactionId { get; init; }
        public string endTwoEndIdentification { get; init; }
        public decimal amount { get; init; }
        public string responseCode { get; init; }
        public string responseReason { get; init; }
        public bool wasSuccessfull { get; init; }

        /// <summary>
        /// Outputs follow the constructor order. The first two and the fourth and fifth outputs are
        /// all strings, so reordering either side would silently swap them in a positional
        /// deconstruction.
        /// </summary>
        public void Deconstruct(out string transactionId, out string endTwoEndIdentification, out decimal amount, out string responseCode, out string responseReason, out bool wasSuccessfull)
        {
            transactionId = this.transactionId;
            endTwoEndIdentification = this.endTwoEndIdentification;
            amount = this.amount;
            responseCode = this.responseCode;
            responseReason = this.responseReason;
            wasSuccessfull = this.wasSuccessfull;
        }
    }
}
