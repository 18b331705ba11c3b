using System;
using System.Net;
using System.Text;
using System.Threading;
using com.bratelix.prinelor.server;
using PushServerStandIn;
using Xunit;

// The library's settings are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prinelor.Tests
{
    /// <summary>
    /// The one push service stand-in of a test run, and the library pointed at it.
    /// </summary>
    public static class StandIn
    {
        public const string Secret = "test-secret";

        public static readonly PushServer Server = new PushServer(0, Secret);

        /// <summary>Points the library at the stand-in and forgets earlier requests.</summary>
        public static PushServer Reset()
        {
            Constants.host = "127.0.0.1:" + Server.Port;
            Constants.HTTP_PROTOCOL = "http";
            Constants.sandbox = false;
            Constants.INCLUDE_LAST_METRICS = true;
            Server.FailNext(0);
            Server.HostList = null;
            Server.ClearRequests();
            return Server;
        }

        public static java.util.List List(params string[] values)
        {
            return java.util.Arrays.asList(values);
        }
    }

    /// <summary>
    /// A server on 127.0.0.1 that answers every request with 200 and a fixed body, for answers
    /// that the stand-in never gives.
    /// </summary>
    public sealed class PlainServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private int count;

        public PlainServer(string body)
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        Interlocked.Increment(ref count);
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public int Count => count;

        public void Dispose()
        {
            listener.Close();
        }
    }
}
