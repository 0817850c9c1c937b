/*
 * Looks up the first IPv4 address among the local host's DNS addresses and returns it as text.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Talvobex.Core.Helpers.Shared
{
    internal static class NetworkInfoTools
    {
        internal static string GetLocalIPAddress()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    // IPv6 entries are skipped. Null comes back when no network is available or
                    // when no IPv4 address is listed.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }

                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
