/*
 * Finds pinpads over serial ports and, when asked, over Wi-Fi on the local subnet, and returns the
 * pinpad's connection. Every probe goes through GetAPinpadByConnectionName. It opens the
 * connection, does the handshake through PinpadFacade, and leaves the connection open only when
 * the handshake succeeds. The Wi-Fi search first pings hosts 2 to 253 under the first three octets
 * of the wireless address and collects the hosts that answer in the shared IpAddressesFound list.
 * It then probes each of those hosts on its own task. On .NET, serial ports are probed in parallel
 * tasks, while on Mono they are probed one after another, and ports in IgnoredPorts are filtered
 * out of every serial enumeration.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.EventArguments;
using System.Threading;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.Linq;
using Talvobex.CrossPlatform.TypeCode;
using Pinpad.Sdk;
using Talvobex.Platform.Desktop.PinpadWifi;
using Pinpad.Sdk.Model;

namespace Talvobex.Platform.Desktop
{
    public class DesktopPinpadFinder : IPinpadFinder
    {
        /// <summary>
        /// Raised with the found connection after a successful probe; it is null-checked before
        /// each raise, so it may be left unset.
        /// </summary>
        public EventHandler<PinpadFoundEventArgs> PinpadFound { get; set; }

        /// <summary>
        /// Port names that GetPortNames skips, matched by exact string equality through
        /// List.Contains.
        /// </summary>
        public ICollection<string> IgnoredPorts { get; private set; } = new List<string>();

        /// <summary>
        /// True unless the Mono runtime type is present; it chooses parallel probing (.NET) or
        /// sequential, serial-only probing (Mono).
        /// </summary>
        public bool IsRunningUnderDotNet
        {
            get { return Type.GetType("Mono.Runtime") == null; }
        }

        /// <summary>
        /// Probes one named connection. A string that parses as an IP address is treated as a Wi-Fi
        /// pinpad and anything else as a serial port name. Returns null when the target isn't
        /// reachable or isn't a pinpad, or, for an IP, when no wireless address prefix is found.
        /// </summary>
        public IPinpadConnection Find(string connectionName, string zenvaNia = null)
        {
			if (IPAddress.TryParse(connectionName, out var connectionIP))
			{
				string gatewayAddress = GetGatewayAddress();
				if (gatewayAddress != null)
				{
					// The sweep refills IpAddressesFound, and the target is probed only if it
					// answered a ping, so a pinpad that doesn't answer ping is reported as not
					// found.
					PingAllAddressesFromGateway(gatewayAddress);
					lock (IpAddressesFound)
					{
						if (!IpAddressesFound.Contains(IPAddress.Parse(connectionName)))
						{
							return null;
						}
					}
                    return GetAPinpadByConnectionName(connectionName, zenvaNia);
				}
			}
			else
            {
                // Ignored ports are filtered out here, so an ignored name returns null even if the
                // port exists.
                if (!GetPortNames().Contains(connectionName))
                {
                    return null;
                }
                // No code is passed here; GetAPinpadByConnectionName substitutes the default
                // itself if the connection turns out to be Wi-Fi.
                return GetAPinpadByConnectionName(connectionName);
			}
            
            return null;
        }

        /// <summary>
        /// Returns the first pinpad found. Wi-Fi is tried first when enabled, and serial ports are
        /// tried when Wi-Fi yields nothing.
        /// </summary>
        public IPinpadConnection Find(bool enableWifi = false, string zenvaNia = null)
        {
            IPinpadConnection pinpad = null;
            if (enableWifi)
            {
                // An empty or null code falls back to the literal "ZenvaNia" before it is passed
                // on to the Wi-Fi update step.
                zenvaNia = string.IsNullOrEmpty(zenvaNia) ? "ZenvaNia" : zenvaNia;
                pinpad = GetAWifiPinpad(zenvaNia);
            }
            return pinpad ?? GetASerialPortPinpad();
        }

        /// <summary>
        /// Collects every reachable pinpad; on Mono the Wi-Fi flag is ignored and only serial ports
        /// are scanned.
        /// </summary>
        public ICollection<IPinpadConnection> FindAllDevices(bool enableWifi = false, string zenvaNia = null)
        {
            if (IsRunningUnderDotNet)
            {
                zenvaNia = string.IsNullOrEmpty(zenvaNia) ? "ZenvaNia" : zenvaNia;
                return GetAllPinpadsOnDotNet(enableWifi, zenvaNia);
            }
            else
            {
                return GetAllSerialPortPinpadsOnMono();
            }
        }

        /// <summary>
        /// Adding the same name twice has no effect, so the list holds each name at most once.
        /// </summary>
        public void AddIgnoredPort(string portName)
        {
            if (!IgnoredPorts.Contains(portName))
            {
                IgnoredPorts.Add(portName);
            }
        }

        public void RemoveIgnoredPort(string portName)
        {
            if (IgnoredPorts.Contains(portName))
            {
                IgnoredPorts.Remove(portName);
            }
        }

        /// <summary>
        /// Snapshot of the system's serial port names minus the ignored ones. The while loop
        /// removes every copy of an ignored name, because List.Remove drops only the first match.
        /// </summary>
        public string[] GetPortNames()
        {
            lock (IgnoredPorts)
            {
                string[] allPorts = SerialPort.GetPortNames();

                if (allPorts == null) return null;


                List<string> portsList = new List<string>(allPorts);

                foreach (string ignoredPort in IgnoredPorts)
                {
                    while (portsList.Contains(ignoredPort))
                    {
                        portsList.Remove(ignoredPort);
                    }
                }

                return portsList.ToArray();
            }
        }

        /// <summary>
        /// Returns the first three octets of the first DNS-eligible IPv4 address on a wireless
        /// interface, or null when there is none. IndexOf(First()) is always 0, so the Substring
        /// keeps everything before the last dot: a.b.c.d becomes a.b.c. The value is the prefix of
        /// this machine's own address.
        /// </summary>
        private string GetGatewayAddress()
        {
            foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    foreach (UnicastIPAddressInformation ip in netInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.IsDnsEligible)
                        {
                            string addr = ip.Address.ToString();
                            return addr.Substring(addr.IndexOf(addr.First()), addr.LastIndexOf("."));
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Hosts that answered the latest ping sweep. The sweep, the Ping callbacks on other
        /// threads and the readers all share this list, so every access takes its lock.
        /// </summary>
        private ICollection<IPAddress> IpAddressesFound { get; set; } = new List<IPAddress>();
        /// <summary>
        /// Host numbers 2 through 253 are swept because the upper bound is exclusive, which gives
        /// 252 addresses per sweep.
        /// </summary>
        private const int MinimumIpNumber = 2;
        private const int MaximumIpNumber = 254;

        /// <summary>
        /// Clears the previous results, then sends one asynchronous ping per host, 40 ms apart,
        /// which takes about 10 seconds in all. It returns after the last send rather than the last
        /// reply, so late replies can still be added while callers read the list.
        /// </summary>
        private void PingAllAddressesFromGateway(string gatewayAddress)
        {
            lock (IpAddressesFound)
                IpAddressesFound.Clear();
			for (int i = MinimumIpNumber; i < MaximumIpNumber; i++)
			{
				// With prefix a.b.c and i = 2, the target becomes a.b.c.2.
				string ipAddress = "." + i.ToString();
				// Each Ping raises PingCompleted once its reply or failure arrives, and is disposed
				// there.
				Ping pingSender = new Ping();
				pingSender.PingCompleted += PingCompleted;
				pingSender.SendAsync(IPAddress.Parse(gatewayAddress + ipAddress), null);
				Thread.Sleep(40);
			}
        }

        private void PingCompleted(object sender, PingCompletedEventArgs e)
        {
            // Only successful replies count, so hosts that time out or are unreachable are never
            // probed as pinpads. A failed or cancelled ping has no reply. Replies arrive on other
            // threads, so the list is changed and read under its lock.
            ((Ping)sender).Dispose();
            if (e.Reply?.Status == IPStatus.Success && e.Reply.Address != null)
            {
                lock (IpAddressesFound)
                    IpAddressesFound.Add((e.Reply.Address));
            }
        }
        
        /// <summary>
        /// Opens the connection if it is closed and does the handshake. On success it shows a
        /// message, runs the Wi-Fi update check, raises PinpadFound and returns the connection
        /// still open. Any failure or exception returns null.
        /// </summary>
        private IPinpadConnection GetAPinpadByConnectionName(string connectionName, string zenvaNia = null)
        {
            IPinpadConnection deviceConnection = PinpadConnectionManager.GetPinpadConnection(connectionName);
            // True only while this method owns a connection it opened itself; the finally block
            // then closes it, so failed probes don't leave ports open. A connection that was
            // already open on entry is never closed here.
            bool needToClose = false;
            PinpadFacade pinpad = null;

            try
            {
                if (!deviceConnection.IsOpen)
                {
                    deviceConnection.Open();
                    needToClose = true;
                }

                pinpad = new PinpadFacade(deviceConnection);

                if (pinpad.Communication.OpenPinpadConnection())
                {
                    pinpad.Display.ShowMessage("Conectando", "ao servico...", DisplayPaddingType.Center);

                    needToClose = false; // Connected with success, second attempt to open will throw an exception. Not a connected that must be closed 

					// Only Wi-Fi pinpads get the update check, and an empty code falls back to the
					// default literal, as in Find.
					if (pinpad.Communication.Connection.CommunicationType == CommunicationType.Wifi)
					{
						var pinpadUpdate = new DesktopPinpadWifiUpdate(pinpad.UpdateService);
						zenvaNia = string.IsNullOrEmpty(zenvaNia) ? "ZenvaNia" : zenvaNia;
						pinpadUpdate.UpdateIfExistNewVersion(zenvaNia);
					}

					if (PinpadFound != null)
                    {
                        PinpadFound(this, new PinpadFoundEventArgs(deviceConnection));
                    }
                    
                    return deviceConnection;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                // Exceptions from opening, handshake, display or update are swallowed, so callers
                // only ever see null.
                return null;
            }
            finally
            {
                if (needToClose)
                {
                    deviceConnection.Close();
                }
            }
        }

        /// <summary>
        /// Probes every ping responder in parallel and returns the first pinpad collected. Returns
        /// null when no wireless prefix exists or no responder is a pinpad.
        /// </summary>
        private IPinpadConnection GetAWifiPinpad(string zenvaNia)
        {
            ICollection<IPinpadConnection> pinpadCollection = new List<IPinpadConnection>();
            List<Task> tasks = new List<Task>();

            // The callback runs after every probe task has been started; the wait ends when a
            // pinpad is collected or no probe is left running.
            SetupWifiSearch(pinpadCollection, tasks, zenvaNia, () =>
            {
                do
                {
                    // The running set is rebuilt on each pass so finished tasks drop out. The
                    // empty check is needed because Task.WaitAny throws on an empty array.
                    var running = tasks.Where(t => !t.IsCompleted).ToArray();
                    if (running.Length == 0)
                        break;
                    Task.WaitAny(running);
                } while (pinpadCollection.Count() == 0);
            });

            IPinpadConnection wifiPinpad = pinpadCollection.FirstOrDefault();

            if (wifiPinpad != null && PinpadFound != null)
            {
                PinpadFound(this, new PinpadFoundEventArgs(wifiPinpad));
            }

            return wifiPinpad;
        }

        /// <summary>
        /// Serial-only search: parallel with a timeout on .NET, sequential on Mono.
        /// </summary>
        private IPinpadConnection GetASerialPortPinpad()
        {
            IPinpadConnection pinpad = null;
            string[] ports = GetPortNames();
            if (IsRunningUnderDotNet)
            {
                pinpad = GetASerialPortPinpadOnDotNet(ports);
            }
            else
            {
                pinpad = GetASerialPortPinpadOnMono(ports);
            }

            if (pinpad != null && PinpadFound != null)
            {
                PinpadFound(this, new PinpadFoundEventArgs(pinpad));
            }

            return pinpad;
        }

        /// <summary>
        /// Starts one probe task per port and waits up to 30 s for the first success. If no port
        /// yields a pinpad, the event is never set and the full 30 s elapses. Tasks still running
        /// after the wait are not cancelled.
        /// </summary>
        private IPinpadConnection GetASerialPortPinpadOnDotNet(string[] ports)
        {
            List<Task> tasks = new List<Task>();

            ManualResetEvent pinpadFound = new ManualResetEvent(false);
            IPinpadConnection pinpad = null;

            foreach (string portName in ports)
            {
                Task task = new Task(() =>
                {
                    IPinpadConnection devicePinpad = GetAPinpadByConnectionName(portName);
                    if (devicePinpad != null)
                    {
                        // Later successful probes close their pinpad connection, so only the first
                        // one stays connected; the first is taken atomically.
                        if (Interlocked.CompareExchange(ref pinpad, devicePinpad, null) == null)
                        {
                            pinpadFound.Set();
                        }
                        else
                        {
                            new PinpadFacade(devicePinpad).Communication.ClosePinpadConnection(String.Empty);
                        }
                    }
                });

                tasks.Add(task);
                task.Start();
            }

            pinpadFound.WaitOne(30000);

            return pinpad;
        }

        /// <summary>
        /// Probes ports in order and stops at the first pinpad, so later ports are never opened.
        /// </summary>
        private IPinpadConnection GetASerialPortPinpadOnMono(string[] ports)
        {
            IPinpadConnection pinpad = null;
            foreach (string portName in ports)
            {
                IPinpadConnection devicePinpad = GetAPinpadByConnectionName(portName);
                if (devicePinpad != null)
                {
                    pinpad = devicePinpad;
                    break;
                }
            }

            return pinpad;
        }

        /// <summary>
        /// Probes every serial port in parallel for up to 30 s, then appends the Wi-Fi results.
        /// Returns an empty collection, not null, when nothing is found.
        /// </summary>
        private ICollection<IPinpadConnection> GetAllPinpadsOnDotNet(bool enableWifi, string zenvaNia)
        {
            ICollection<IPinpadConnection> pinpadCollection = new List<IPinpadConnection>();
            List<Task> tasks = new List<Task>();

            foreach (string portName in GetPortNames())
            {
                Task task = new Task(() =>
                {
                    IPinpadConnection devicePinpad = GetAPinpadByConnectionName(portName);
                    if (devicePinpad != null)
                    {
                        lock (pinpadCollection)
                        {
                            pinpadCollection.Add(devicePinpad);
                        }
                    }
                });

                tasks.Add(task);
                task.Start();
            }

            Task.WaitAll(tasks.ToArray(), 30000);

            if (enableWifi)
            {
                ICollection<IPinpadConnection> wifiPinpads = GetAllWifiPinpadsOnDotNet(zenvaNia);
                if (wifiPinpads != null)
                {
                    // Concat builds a new list. The null check is required because the Wi-Fi
                    // search returns null when it finds nothing.
                    pinpadCollection = pinpadCollection.Concat(wifiPinpads).ToList();
                }
            }

            return pinpadCollection;
        }

        /// <summary>
        /// Waits up to 30 s for all Wi-Fi probes and returns null instead of an empty collection.
        /// </summary>
        private ICollection<IPinpadConnection> GetAllWifiPinpadsOnDotNet(string zenvaNia)
        {
            ICollection<IPinpadConnection> pinpadCollection = new List<IPinpadConnection>();
            List<Task> tasks = new List<Task>();

            SetupWifiSearch(pinpadCollection, tasks, zenvaNia, () =>
            {
                Task.WaitAll(tasks.ToArray(), 30000);
            });

            return pinpadCollection.Count() > 0 ? pinpadCollection : null;
        }

        /// <summary>
        /// Sweeps the subnet, starts one probe task per responding address (adding successes under
        /// the collection's lock) and then runs the caller's wait. Without a wireless prefix
        /// nothing is started and the callback is skipped, which leaves the collection empty.
        /// </summary>
        private void SetupWifiSearch(ICollection<IPinpadConnection> pinpadCollection, List<Task> tasks, string zenvaNia, Action afterTaskConfigAction)
        {
            string gatewayAddress = GetGatewayAddress();
            if (gatewayAddress != null)
            {
                PingAllAddressesFromGateway(gatewayAddress);

                // Copied under the lock so that late ping replies can't change the list while it
                // is being enumerated.
                IPAddress[] answered;
                lock (IpAddressesFound)
                    answered = IpAddressesFound.ToArray();

                foreach(var ip in answered)
                {
                    Task task = new Task(() =>
                    {
                        IPinpadConnection devicePinpad = GetAPinpadByConnectionName(ip.ToString(), zenvaNia);
                        if (devicePinpad != null)
                        {
                            lock(pinpadCollection)
                            {
                                pinpadCollection.Add(devicePinpad);
                            }
                        }
                    });

                    tasks.Add(task);
                    task.Start();
                }

                afterTaskConfigAction();
            }
        }

        /// <summary>
        /// Probes every port one after another and returns null when none is a pinpad.
        /// </summary>
        private ICollection<IPinpadConnection> GetAllSerialPortPinpadsOnMono()
        {
            ICollection<IPinpadConnection> pinpadCollection = new List<IPinpadConnection>();
            string[] ports = GetPortNames();

            foreach (string portName in ports)
            {
                try
                {
                    IPinpadConnection devicePinpad = GetAPinpadByConnectionName(portName);
                    if (devicePinpad != null)
                    {
                        pinpadCollection.Add(devicePinpad);
                    }
                }
                catch (Exception) { }
            }
            
            return pinpadCollection.Count > 0 ? pinpadCollection : null;
        }
    }
}
