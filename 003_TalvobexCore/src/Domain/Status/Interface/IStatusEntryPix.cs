/*
 * Pix status query input, with settable transaction and account identifiers.
 */
namespace Talvobex.Core.Domain.Status.Interface
{
    public interface IStatusEntryPix : IStatusEntry
    {
        string TransactionId { get; set; }
        string AccountId { get; set; }
    }
}
