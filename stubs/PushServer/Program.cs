// Stand-in for the PrineLor push service: starts PushServer on 127.0.0.1 and runs until stopped.
// Usage: PushServer [port] [app-secret]   (port 0, the default, picks a free one)
using System;
using System.Threading;

namespace PushServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string secret = args.Length > 1 ? args[1] : "app-secret";
            using (PushServer server = new PushServer(port, secret))
            {
                Console.WriteLine("PushServer listening on 127.0.0.1:" + server.Port);
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
