/*
 * Carries the account id, EndTwoEnd, transaction id and amount for a Pix cancellation. No values
 * are validated, and the empty constructor leaves the strings null and the amount 0.
 */
namespace Talvobex.Core.Domain.Cancel
{
    public class CancelEntryPix : Interface.ICancelEntryPix
    {
        public string AccountId { get; set; }
        public string EndTwoEnd { get; set; }
        public string TransactionId { get; set; }

        public decimal Amount { get; set; }

        public CancelEntryPix(string accountId, string endTwoEnd, string transactionId, decimal amount)
        {
            AccountId = accountId;
            EndTwoEnd = endTwoEnd;
            TransactionId = transactionId;
            Amount = amount;
        }

        public CancelEntryPix()
        {
        }
    }
}
