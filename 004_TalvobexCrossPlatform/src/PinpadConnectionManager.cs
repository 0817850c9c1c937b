/*
 * Keeps one shared connection object per connection name in a static list, and every access locks
 * that same list. GetPinpadConnection returns the cached connection for a name, or asks
 * PinpadConnectionController to create and cache one. ReleasePinpadConnection closes, disposes and
 * removes it. Both raise their static event inside the lock, so handlers run while it is held.
 * PinpadConnectionController must be assigned before the first lookup of an uncached name, or that
 * lookup throws NullReferenceException.
 */
using System.Collections.Generic;
using System.Linq;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.EventArguments;

namespace Talvobex.CrossPlatform
{
    public static class PinpadConnectionManager
    {
        public static IPinpadConnectionController PinpadConnectionController { get; set; }

        private static List<IPinpadConnection> PinpadConnectionCollection = new List<IPinpadConnection>();



        public static IPinpadConnection GetPinpadConnection(string connectionName)
        {
            lock (PinpadConnectionCollection)
            {
                foreach(IPinpadConnection pinpadConnection in PinpadConnectionCollection)
                {
                    // Names are compared with case-sensitive ordinal equality, so "COM3" and
                    // "com3" would be two separate cached entries.
                    if(pinpadConnection.ConnectionName == connectionName)
                    {
                        return pinpadConnection;
                    }
                }
                IPinpadConnection pinpadConnection2 = PinpadConnectionController.CreatePinpadConnection(connectionName);
                // A null result from the factory is not cached, so the next call for the same name
                // tries to create it again.
                if (pinpadConnection2 != null)
                {
                    PinpadConnectionCollection.Add(pinpadConnection2);
                }
                // The event is raised even when creation returned null, so handlers can receive
                // args whose PinpadConnection is null.
                if(ConnectionCreated != null)
                {
                    ConnectionCreated(null, new PinpadConnectedEventArgs(pinpadConnection2));
                }
                return pinpadConnection2;
            }
        }

        public static void ReleasePinpadConnection(string PortName)
        {
            lock (PinpadConnectionCollection)
            {
                // Walks backwards so that RemoveAt cannot shift entries still to be visited. Break
                // stops after the first match, and an unknown name changes nothing and raises no
                // event.
                for (int n = PinpadConnectionCollection.Count - 1; n >= 0; n--)
                {
                    if (PinpadConnectionCollection[n].ConnectionName == PortName)
                    {
                        if (PinpadConnectionCollection[n].IsOpen)
                        {
                            PinpadConnectionCollection[n].Close();
                        }
                        // Dispose runs whether or not the connection was open; Close is called
                        // first only for an open one.
                        PinpadConnectionCollection[n].Dispose();
                        PinpadConnectionCollection.RemoveAt(n);
                        if(ConnectionReleased != null)
                        {
                            ConnectionReleased(null, new PinpadDisconnectedEventArgs(PortName));
                        }
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Takes the same lock as create and release, so the list does not change while it is
        /// being enumerated.
        /// </summary>
        public static string[] GetActivePinpadConnectionList()
        {
            var names = new List<string> { };

            lock (PinpadConnectionCollection)
            {
                foreach (IPinpadConnection pinpadConnection in PinpadConnectionCollection)
                {
                    names.Add(pinpadConnection.ConnectionName);
                }
            }

            // The array is a snapshot, so later creates or releases do not change what a caller
            // already holds.
            return names.ToArray();
        }

        public static event PinpadConnectedEventHandler     ConnectionCreated;

        public static event PinpadDisconnectedEventHandler  ConnectionReleased;
    }
}
