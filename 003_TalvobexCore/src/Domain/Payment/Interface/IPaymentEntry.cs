namespace Talvobex.Core.Domain.Payment.Interface
{
    /// <summary>
    /// Base for all payment entries. Amount is the total of the transaction.
    /// </summary>
    public interface IPaymentEntry
    {
        /// <summary>
        /// Valor total da transação.
        /// </summary>
        decimal Amount { get; }
    }
}
