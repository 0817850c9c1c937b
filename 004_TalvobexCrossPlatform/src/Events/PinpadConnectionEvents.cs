using System;

namespace Talvobex.CrossPlatform.Events
{
    /// <summary>
    /// Same shape as the classes in Talvobex.CrossPlatform.EventArguments but a distinct type. The
    /// manager's events use the EventArguments ones.
    /// </summary>
    public class PinpadConnectedEventArgs : EventArgs
    {
        public IPinpadConnection PinpadConnection { get; protected set; }

        public PinpadConnectedEventArgs(IPinpadConnection PinpadConnection)
        {
            this.PinpadConnection = PinpadConnection;
        }
    }

    /// <summary>
    /// Carries only the port name of the released connection.
    /// </summary>
    public class PinpadDisconnectedEventArgs : EventArgs
    {
        public string PinpadPort { get; protected set; }

        public PinpadDisconnectedEventArgs(string PinpadPort)
        {
            this.PinpadPort = PinpadPort;
        }
    }

    /// <summary>
    /// Raised by finders when a device is discovered.
    /// </summary>
    public class PinpadFoundEventArgs : EventArgs
    {
        public IPinpadConnection PinpadConnection { get; protected set; }

        public PinpadFoundEventArgs(IPinpadConnection pinPadConnection)
        {
            this.PinpadConnection = pinPadConnection;
        }
    }

}
