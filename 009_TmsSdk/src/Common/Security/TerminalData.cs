/*
 * Immutable holder for the identifier, serial number and model that HMACAuthentication combines
 * into its nonce; values are not checked, so nulls pass through.
 */
namespace Tms.Sdk.Common.Security
{
    public sealed class TerminalData
    {
        public TerminalData(string zenvaNia, string serialNumber, string terminalModel)
        {
            ZenvaNia = zenvaNia;
            SerialNumber = serialNumber;
            TerminalModel = terminalModel;
        }

        public string ZenvaNia { get; }

        public string SerialNumber { get; }

        public string TerminalModel { get; }
    }
}
