/*
 * Lists the Pix payment result codes, numbered after HTTP status values plus 600-range local
 * errors, and converts a numeric status into one of them with G999 as the fallback.
 */
namespace Talvobex.Core.Helpers.SmartEnums
{
    public sealed class PixPaymentCode : Enumeration<PixPaymentCode>
    {
        /// <summary>
        /// The constructor is public, but instances made elsewhere are not in the lookup, which is
        /// read once from the static fields.
        /// </summary>
        public PixPaymentCode(int value, string name, string description) : base(value, name, description)
        {
          
        }

        public static readonly PixPaymentCode P400 = new PixPaymentCode(400, "P400", "The request does not respect the scheme or the application parameters do not meet the bank registration (ClientId e PrivateKey)");
        public static readonly PixPaymentCode P403 = new PixPaymentCode(403, "P403", "Authenticated participant request that violates any authorization rule.");
        public static readonly PixPaymentCode G408 = new PixPaymentCode(408, "G408", "Bank waiting time expired."); 
        public static readonly PixPaymentCode G500 = new PixPaymentCode(500, "G500", "Service is currently unavailable. Requested service may be undergoing maintenance or outside the operating window.");
        public static readonly PixPaymentCode G600 = new PixPaymentCode(600, "G600", "Error reading the return from the banking API.");
        public static readonly PixPaymentCode G601 = new PixPaymentCode(601, "G601", "Unable to read certificate file");
        public static readonly PixPaymentCode G999 = new PixPaymentCode(999, "G999", "Undefined Error.");

        /// <summary>
        /// FromCode(403) gives P403 and FromCode(401) gives G999. The G408, G500, G600 and G999
        /// members share values and names with the G members of PixCancelCode and PixStatusCode,
        /// though each set is a separate type.
        /// </summary>
        public static PixPaymentCode FromCode(int value)
        {
            var paymentStatus = FromValue(value);

            return paymentStatus ?? G999;
        }
    }
}
