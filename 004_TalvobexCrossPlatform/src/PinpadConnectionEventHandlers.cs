/*
 * Handler signatures for PinpadConnectionManager's ConnectionCreated and ConnectionReleased
 * events, which are raised with a null sender.
 */
using Talvobex.CrossPlatform.EventArguments;

namespace Talvobex.CrossPlatform
{
    public delegate void PinpadConnectedEventHandler(object sender, PinpadConnectedEventArgs e);

    public delegate void PinpadDisconnectedEventHandler(object sender, PinpadDisconnectedEventArgs e);
}
