/*
 * Const brand names are inlined at compile time into every referencing assembly.
 */
namespace Poi.Sdk.Common.Const
{
    public struct CardBrandName
    {
        public const string MasterCard = "MASTERCARD";

        public const string Maestro = "MAESTRO";
    }
}
