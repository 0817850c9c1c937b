/*
 * Event payloads for the pinpad connection lifecycle. The connected and found events carry the
 * connection object. The disconnected event carries only the port name, since
 * PinpadConnectionManager disposes the connection before raising it. Protected setters let only
 * subclasses change a value after construction.
 */
using System;
using Talvobex.CrossPlatform;

namespace Talvobex.CrossPlatform.EventArguments
{
    public class PinpadConnectedEventArgs : EventArgs
    {
        public IPinpadConnection PinpadConnection { get; protected set; }

        public PinpadConnectedEventArgs(IPinpadConnection PinpadConnection)
        {
            this.PinpadConnection = PinpadConnection;
        }
    }

    public class PinpadDisconnectedEventArgs : EventArgs
    {
        public string PinpadPort { get; protected set; }

        public PinpadDisconnectedEventArgs(string PinpadPort)
        {
            this.PinpadPort = PinpadPort;
        }
    }

    public class PinpadFoundEventArgs : EventArgs
    {
        public IPinpadConnection PinpadConnection { get; protected set; }

        public PinpadFoundEventArgs(IPinpadConnection pinPadConnection)
        {
            this.PinpadConnection = pinPadConnection;
        }
    }

}
