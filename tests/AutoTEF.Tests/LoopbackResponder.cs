/*
 * Serves HTTP on a loopback port chosen at construction and records every request in arrival
 * order. Each request gets the status and body that the supplied callback returns for it.
 * Construction starts the listener and one background thread that handles requests one at a time,
 * until Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AutoTEF.Tests
{
    /// <summary>
    /// An HTTP listener on a free loopback port that records each request and answers it with
    /// the body the test chooses for its path.
    /// </summary>
    public sealed class LoopbackResponder : IDisposable
    {
        public sealed record Request(string Method, string Path, Dictionary<string, string> Headers, byte[] Body);

        private readonly HttpListener listener = new HttpListener();
        private readonly Func<Request, (int status, string body)> answer;
        public List<Request> Requests { get; } = new List<Request>();
        public string BaseUri { get; }

        public LoopbackResponder(Func<Request, (int status, string body)> answer)
        {
            this.answer = answer;
            // Port 0 makes the system choose a free port, which is read back and released so
            // HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(BaseUri);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContext throw, which ends the loop and
                // the thread.
                try { context = listener.GetContext(); } catch { return; }
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                // Header names are matched case-insensitively, so tests can look them up in any
                // casing.
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in context.Request.Headers.AllKeys)
                    headers[key] = context.Request.Headers[key];
                var request = new Request(context.Request.HttpMethod, context.Request.Url.AbsolutePath, headers, body.ToArray());
                // Requests is appended to from the serving thread, so the add is done under a lock
                // on the list.
                lock (Requests) Requests.Add(request);
                var (status, text) = answer(request);
                // A null body from the callback is sent as an empty response.
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
