/*
 * Names the Pix payment to query by transaction id and account id. Unlike the cancel request,
 * transaction id comes first in both the constructor and Deconstruct.
 */
namespace AutoTEF.Service.Models
{
    public record PixStatusRequest
    {
        public PixStatusRequest(string transactionId, string accountId)
        {
            this.transactionId = transactionId;
            this.accountId = accountId;
        }

        public string transactionId { get; init; }
        public string accountId { get; init; }

        public void Deconstruct(out string transactionId, out string accountId)
        {
            transactionId = this.transactionId;
            accountId = this.accountId;
        }
    }
}
