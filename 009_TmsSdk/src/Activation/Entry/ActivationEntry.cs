namespace Tms.Sdk.Activation.Entry
{
    /// <summary>
    /// ZenvaNia goes into component item "2". Provider, model and serial number describe the
    /// terminal in item "1".
    /// </summary>
    public sealed class ActivationEntry
    {
        public string ZenvaNia { get; set; }
        public string ProviderId { get; set; }
        public string TerminalModel { get; set; }
        public string TerminalSerialNumber { get; set; }
        public string Email { get; set; }
    }
}
