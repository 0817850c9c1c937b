/*
 * Opens a pinpad link on the desktop. The controller parses the connection name: an IP address
 * gives a TCP connection to port 8000, and anything else is taken as a serial port name. Both
 * classes offer the same byte-level IPinpadConnection, so callers read and write without knowing
 * the transport. The serial class delegates to SerialPort, while the TCP class creates its client
 * only in Open, so its stream calls need Open first.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.TypeCode;

namespace Talvobex.Platform.Desktop
{
    /// <summary>
    /// Creates a Wi-Fi connection for an IP address and a serial one for any other name.
    /// </summary>
    public class DesktopPinpadConnectionController : IPinpadConnectionController
    {
        public IPinpadConnection CreatePinpadConnection(string connectionName)
        {
            if (IPAddress.TryParse(connectionName, out var address))
            {
                return new DesktopWifiPinpadConnection(address);
            }
            return new DesktopSerialPinpadConnection(connectionName);
        }
    }

    /// <summary>
    /// A pinpad on a serial port, 19200 baud, 8N1. Timeouts are in milliseconds.
    /// </summary>
    public class DesktopSerialPinpadConnection : IPinpadConnection
    {
        private readonly SerialPort port;

        public DesktopSerialPinpadConnection(string portName)
        {
            // Constructing does not open the port; Open throws if the name is not a usable or free
            // port.
            port = new SerialPort(portName, 19200, Parity.None, 8, StopBits.One);
        }

        public void Open() => port.Open();
        public void Close() => port.Close();
        public void Dispose() => port.Dispose();
        public void DiscardInBuffer() => port.DiscardInBuffer();
        public void DiscardOutBuffer() => port.DiscardOutBuffer();
        public void Write(byte[] buffer) => port.Write(buffer, 0, buffer.Length);
        public void WriteByte(byte data) => port.Write(new[] { data }, 0, 1);
        /// <summary>
        /// Blocks for up to ReadTimeout milliseconds and throws TimeoutException when no byte
        /// arrives.
        /// </summary>
        public byte ReadByte() => (byte)port.ReadByte();
        public int WriteTimeout { get => port.WriteTimeout; set => port.WriteTimeout = value; }
        public int ReadTimeout { get => port.ReadTimeout; set => port.ReadTimeout = value; }
        public string ConnectionName => port.PortName;
        public bool IsOpen => port.IsOpen;
        public int BytesToRead => port.BytesToRead;
        public CommunicationType CommunicationType => CommunicationType.SerialPort;
    }

    /// <summary>
    /// A pinpad on the wireless network, reached over TCP. Timeouts are in milliseconds.
    /// </summary>
    public class DesktopWifiPinpadConnection : IPinpadConnection
    {
        /// <summary>
        /// Fixed TCP port used for every Wi-Fi pinpad address.
        /// </summary>
        public const int Port = 8000;

        private readonly IPAddress address;
        /// <summary>
        /// Null until Open, which is why Close and Dispose use null-conditional calls.
        /// </summary>
        private TcpClient client;

        public DesktopWifiPinpadConnection(IPAddress address)
        {
            this.address = address;
        }

        public void Open()
        {
            // The timeouts are copied here, so set WriteTimeout and ReadTimeout before Open;
            // changing them afterwards does not reach the client.
            client = new TcpClient { SendTimeout = WriteTimeout, ReceiveTimeout = ReadTimeout };
            // Synchronous connect that throws SocketException when nothing accepts at the address
            // and port.
            client.Connect(address, Port);
        }

        public void Close() => client?.Close();
        public void Dispose() => client?.Dispose();

        public void DiscardInBuffer()
        {
            var stream = client.GetStream();
            // Drains only bytes already received; bytes still in transit arrive after this loop
            // ends.
            while (stream.DataAvailable)
            {
                stream.ReadByte();
            }
        }

        /// <summary>
        /// NetworkStream writes go straight to the socket and its Flush has no effect, so there is
        /// no pending output to drop.
        /// </summary>
        public void DiscardOutBuffer() => client.GetStream().Flush();
        public void Write(byte[] buffer) => client.GetStream().Write(buffer, 0, buffer.Length);
        public void WriteByte(byte data) => client.GetStream().WriteByte(data);
        /// <summary>
        /// Blocks until a byte arrives; when the receive timeout expires, NetworkStream throws
        /// IOException.
        /// </summary>
        public byte ReadByte() => (byte)client.GetStream().ReadByte();
        public int WriteTimeout { get; set; } = 5000;
        public int ReadTimeout { get; set; } = 5000;
        public string ConnectionName => address.ToString();
        /// <summary>
        /// TcpClient.Connected reflects the last socket operation, not a live check of the peer.
        /// </summary>
        public bool IsOpen => client?.Connected == true;
        /// <summary>
        /// Bytes received but not yet read; 0 before Open.
        /// </summary>
        public int BytesToRead => client?.Available ?? 0;
        public CommunicationType CommunicationType => CommunicationType.Wifi;
    }
}
