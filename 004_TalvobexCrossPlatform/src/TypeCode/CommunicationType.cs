/*
 * Pinpad transport kinds reported by IPinpadConnection; Undefined holds the zero default value.
 */
using System;

namespace Talvobex.CrossPlatform.TypeCode
{
    public enum CommunicationType
    {
        Undefined,
        SerialPort,
        Wifi
    }
}
