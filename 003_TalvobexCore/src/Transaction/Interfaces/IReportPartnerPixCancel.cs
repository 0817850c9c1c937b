/*
 * Pix cancellation result: the partner response plus transaction and EndTwoEnd identifiers and the
 * amount.
 */
namespace Talvobex.Core.Transaction.Interfaces
{
    public interface IReportPartnerPixCancel : IReportPartner
    {
        string TransactionId { get; }
        string EndTwoEndIdentification { get; }
        decimal Amount { get; }
    }
}
