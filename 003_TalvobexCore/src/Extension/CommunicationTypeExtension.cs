using PingCommunicationType = Tms.Sdk.Ping.Tags.TypeCode.CommunicationType;

namespace Talvobex.Core.Extension
{
    /// <summary>
    /// Converts the platform's connection type to the one the TMS ping reports: a serial port is
    /// a USB pinpad.
    /// </summary>
    internal static class CommunicationTypeExtension
    {
        public static PingCommunicationType Map(this Talvobex.CrossPlatform.TypeCode.CommunicationType self)
        {
            switch (self)
            {
                case Talvobex.CrossPlatform.TypeCode.CommunicationType.SerialPort:
                    return PingCommunicationType.Usb;
                case Talvobex.CrossPlatform.TypeCode.CommunicationType.Wifi:
                    return PingCommunicationType.WiFi;
                default:
                    return PingCommunicationType.Undefined;
            }
        }
    }
}
