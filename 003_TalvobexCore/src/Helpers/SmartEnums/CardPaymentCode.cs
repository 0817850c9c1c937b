namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// Value and Name differ on purpose: N012 has value 13 and N013 has value 14. FromCode looks up
    /// by value, so 12 is not a match and falls to G999.
    /// </summary>
    public sealed class CardPaymentCode : Enumeration<CardPaymentCode>
    {
        public CardPaymentCode(int value, string name, string descripion) : base(value, name, descripion)
        {
        }

        public static readonly CardPaymentCode N012 = new CardPaymentCode(13, "N012", "The maximum time stipulated for the operation has expired");
        public static readonly CardPaymentCode N013 = new CardPaymentCode(14, "N013", "Operation canceled by the cardholder.");
        public static readonly CardPaymentCode N068 = new CardPaymentCode(68, "N068", "Card has been invalidated");
        public static readonly CardPaymentCode N201 = new CardPaymentCode(201, "N201", "Transaction denied offline.");
        public static readonly CardPaymentCode G999 = new CardPaymentCode(999, "G999", "Undefined Error.");

        /// <summary>
        /// Any unknown value maps to G999 and never to null.
        /// </summary>
        public static CardPaymentCode FromCode(int value)
        {
            var paymentStatus = FromValue(value);

            return paymentStatus ?? G999;
        }
    }
}
