namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// Codes follow the HTTP status numbers; the D prefix marks bank-side request errors, and the G
    /// prefix marks general errors shared with the other Pix code sets. There is no FromCode here,
    /// so FromValue returns null for an unknown status and callers fall back to G999.
    /// </summary>
    public sealed class PixCancelCode : Enumeration<PixCancelCode>
    {
        public PixCancelCode(int value, string name, string descrition) : base(value, name, descrition)
        {
        }

        /// <summary>
        /// This is value 400, and it is distinct from PixPaymentCode.P400 and PixStatusCode.C400
        /// because each enumeration keeps its own table.
        /// </summary>
        public static readonly PixCancelCode D400 = new PixCancelCode(400, "D400", "The request does not respect the scheme or the application parameters do not meet the bank registration (ClientId e PrivateKey)");
        public static readonly PixCancelCode D403 = new PixCancelCode(403, "D403", "Request for an authenticated participant that violates any authorization rule.");
        public static readonly PixCancelCode D404 = new PixCancelCode(404, "D404", "Entity not found.");
        public static readonly PixCancelCode G408 = new PixCancelCode(408, "G408", "Bank waiting time expired.");
        public static readonly PixCancelCode G500 = new PixCancelCode(500, "G500", "Service is currently unavailable. Requested service may be undergoing maintenance or outside the operating window.");
        public static readonly PixCancelCode G600 = new PixCancelCode(600, "G600", "Error reading the return from the banking API.");
        public static readonly PixCancelCode G999 = new PixCancelCode(999, "G999", "Undefined Error.");
    }
}
