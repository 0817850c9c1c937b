/*
 * Carries the inputs for cancelling a Pix payment as an immutable record: account, end-to-end
 * identification, transaction id and amount. They are set once through the constructor and read
 * back by property or by positional deconstruction.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace AutoTEF.Service.Models
{
    public record PixCancelRequest
    {
        /// <summary>
        /// Stores the values exactly as given, with no null, empty or range check, so a zero or
        /// negative amount is accepted.
        /// </summary>
        public PixCancelRequest(string accountId, string endTwoEndIdentification, string transactionId, decimal amount)
        {
            this.accountId = accountId;
            this.endTwoEndIdentification = endTwoEndIdentification;
            this.transactionId = transactionId;
            this.amount = amount;
        }

        public string accountId { get; init; }
        public string endTwoEndIdentification { get; init; }
        public string transactionId { get; init; }
        public decimal amount { get; init; }

        public void Deconstruct(out string accountId, out string endTwoEndIdentification, out string transactionId, out decimal amount)
        {
            accountId = this.accountId;
            endTwoEndIdentification = this.endTwoEndIdentification;
            transactionId = this.transactionId;
            amount = this.amount;
        }
    }
}
