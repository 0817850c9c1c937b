/*
 * Cancellation input for a Pix payment: account, EndTwoEnd and transaction identifiers, and the
 * amount.
 */
namespace Talvobex.Core.Domain.Cancel.Interface
{
    public interface ICancelEntryPix : ICancelEntry
    {
        string AccountId { get; }
        string EndTwoEnd { get; }
        string TransactionId { get; }
        decimal Amount { get; }
    }
}
