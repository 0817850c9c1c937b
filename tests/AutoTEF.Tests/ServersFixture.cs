/*
 * Launches the built AcquirerServers program as a child process on a free loopback port and polls
 * it until it answers. It then publishes the address in the static HostSettings.HostUri. Through
 * the servers collection, xUnit creates one shared instance for every test class in that
 * collection. Dispose clears the setting and kills the process tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Talvobex.CrossPlatform.Staging;
using Xunit;

namespace AutoTEF.Tests
{
    /// <summary>
    /// Starts stubs/AcquirerServers on a free loopback port and points HostSettings at it.
    /// </summary>
    public sealed class ServersFixture : IDisposable
    {
        private readonly Process process;

        public string BaseUri { get; }
        public static string Root { get; } = FindRoot();
        public static string DataFolder => Path.Combine(Root, "stubs", "AcquirerServers", "data");

        public ServersFixture()
        {
            // Port 0 makes the system choose a free port, which is released so the server can bind
            // it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = $"http://127.0.0.1:{port}";

            // The test output folder sits in a folder named after the build configuration, so the
            // server is taken from that same configuration's bin folder.
            var configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            var server = Path.Combine(Root, "stubs", "AcquirerServers", "bin", configuration, "net10.0", "AcquirerServers.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --urls {BaseUri}") { UseShellExecute = false });

            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            // Polls /DateTime about every 200 ms, each try with a two-second timeout. After 100
            // failed tries, or once the process has exited, the exception escapes and the fixture
            // fails to construct.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    client.GetStringAsync(BaseUri + "/DateTime").Wait();
                    break;
                }
                catch (AggregateException) when (attempt < 100 && !process.HasExited)
                {
                    Thread.Sleep(200);
                }
            }
            HostSettings.HostUri = BaseUri;
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the output folder until it reaches a folder holding AutoTEF.slnx.
            while (!File.Exists(Path.Combine(dir.FullName, "AutoTEF.slnx")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            HostSettings.HostUri = null;
            // Kill(true) ends the server process together with its child processes.
            process.Kill(true);
            process.Dispose();
        }
    }

    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<ServersFixture>
    {
    }
}
