/*
 * Holds "986", the ISO 4217 numeric currency code for the Brazilian real.
 */
namespace Poi.Sdk.Common.Const
{
    public struct Currency
    {
        public const string CurrencyBrazil = "986";
    }
}
