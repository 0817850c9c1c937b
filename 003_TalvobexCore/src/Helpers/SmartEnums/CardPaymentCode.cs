/*
 * Defines the card payment result codes as Enumeration members and turns a numeric code into one
 * of them, with G999 as the catch-all.
 */
namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// Value is the pinpad status code that Name carries: N012 (timeout) is 12, N013 (cancel) is 13.
    /// </summary>
    public sealed class CardPaymentCode : Enumeration<CardPaymentCode>
    {
        /// <summary>
        /// Instances built outside the static fields below are not found by FromValue, because the
        /// lookup is taken once from these fields.
        /// </summary>
        public CardPaymentCode(int value, string name, string descripion) : base(value, name, descripion)
        {
        }

        public static readonly CardPaymentCode N012 = new CardPaymentCode(12, "N012", "The maximum time stipulated for the operation has expired");
        public static readonly CardPaymentCode N013 = new CardPaymentCode(13, "N013", "Operation canceled by the cardholder.");
        public static readonly CardPaymentCode N068 = new CardPaymentCode(68, "N068", "Card has been invalidated");
        public static readonly CardPaymentCode N201 = new CardPaymentCode(201, "N201", "Transaction denied offline.");
        public static readonly CardPaymentCode G999 = new CardPaymentCode(999, "G999", "Undefined Error.");

        /// <summary>
        /// FromCode(13) gives N013. FromCode(14) finds nothing, so FromValue yields null and G999
        /// is returned.
        /// </summary>
        public static CardPaymentCode FromCode(int value)
        {
            var paymentStatus = FromValue(value);

            return paymentStatus ?? G999;
        }
    }
}
