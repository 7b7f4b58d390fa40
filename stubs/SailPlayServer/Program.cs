// Stand-in for the SailPlay API: serves the demo department of Department.json until Ctrl+C.
using System;
using System.Threading;

namespace Stubs.SailPlay
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using (var server = new SailPlayServer(url, Department.Load()))
            {
                server.Start();
                Console.WriteLine($"SailPlay stand-in listening on {url} (Ctrl+C stops it).");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
