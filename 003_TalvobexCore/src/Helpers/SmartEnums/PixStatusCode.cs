namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// The constructor is private, so the members below are the full set. There is no FromCode
    /// here, so FromValue returns null for an unknown status and callers fall back to G999.
    /// </summary>
    public sealed class PixStatusCode : Enumeration<PixStatusCode>
    {
        private PixStatusCode(int value, string name, string descripion) : base(value, name, descripion)
        {
        }

        /// <summary>
        /// Status 207 is listed even though it is not an error range, which marks a charge that was
        /// found but has expired.
        /// </summary>
        public static readonly PixStatusCode C207 = new PixStatusCode(207, "C207", "The transaction has been identified. However, the transaction has expired.");
        public static readonly PixStatusCode C400 = new PixStatusCode(400, "C400", "The request does not respect the scheme or the application parameters do not meet the bank registration (ClientId e PrivateKey)");
        public static readonly PixStatusCode C403 = new PixStatusCode(403, "C403", "Authenticated participant request that violates any authorization rule.");
        public static readonly PixStatusCode C404 = new PixStatusCode(404, "C404", "Charge not found.");
        public static readonly PixStatusCode G408 = new PixStatusCode(408, "G408", "Bank waiting time expired.");
        public static readonly PixStatusCode G500 = new PixStatusCode(500, "G500", "Service is currently unavailable. Requested service may be undergoing maintenance or outside the operating window.");
        public static readonly PixStatusCode G600 = new PixStatusCode(600, "G600", "Error reading the return from the banking API.");
        public static readonly PixStatusCode G999 = new PixStatusCode(999, "G999", "Undefined Error.");
    }
}
