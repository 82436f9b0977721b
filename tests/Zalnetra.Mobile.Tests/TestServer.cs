/*
 * Serves HTTP for tests on a free loopback port: each request's path and body go to the handler,
 * whose status and body are written back, and the last Authorization header is kept for asserts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 answering every request with the handler's status and body.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public TestServer(Func<string, string, (int status, string body)> handler)
        {
            // HttpListener needs the prefix to end in a slash.
            Url = $"http://127.0.0.1:{FreePort()}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(async () =>
            {
                // Requests are served one at a time, each finished before the next is accepted.
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    var request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // Overwritten on every request, so it holds the latest header, or null when
                    // absent.
                    LastAuthorization = context.Request.Headers["Authorization"];
                    var (status, body) = handler(context.Request.Url.AbsolutePath, request);
                    var bytes = Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public string Url { get; }

        public string LastAuthorization { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, read back and released for the listener.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
