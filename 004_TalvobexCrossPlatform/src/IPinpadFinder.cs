/*
 * Pinpad discovery contract. GetPortNames lists candidate ports, and AddIgnoredPort and
 * RemoveIgnoredPort edit IgnoredPorts. Find returns one connection, either by searching or for a
 * given connection name, and FindAllDevices returns a collection. Wi-Fi search is off unless
 * enableWifi is true.
 */
using System;
using System.Collections.Generic;
using Talvobex.CrossPlatform.EventArguments;

namespace Talvobex.CrossPlatform
{
    public interface IPinpadFinder
    {
        EventHandler<PinpadFoundEventArgs> PinpadFound { get; set; }

        ICollection<string> IgnoredPorts { get; }

        bool IsRunningUnderDotNet { get; }

        string[] GetPortNames();

        void AddIgnoredPort(string portName);

        void RemoveIgnoredPort(string portName);

        IPinpadConnection Find(bool enableWifi = false, string zenvaNia = null);

        IPinpadConnection Find(string connectionName, string zenvaNia = null);

        ICollection<IPinpadConnection> FindAllDevices(bool enableWifi = false, string zenvaNia = null);
    }
}
