/*
 * Installment kinds for a card payment; Undefined takes the default value 0.
 */
namespace Talvobex.Core.Domain.Payment.Type
{
    public enum InstallmentCardType
    {
        Undefined,
        None,
        Merchant,
        Issuer
    }
}
