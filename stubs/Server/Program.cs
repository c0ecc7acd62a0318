// Stand-in for the business server: starts the replacement (BusinessServer) on the given address.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Server
{
    public static class Program
    {
        /// <summary>
        /// Usage: Server [URL] (default http://127.0.0.1:5080); runs until its input ends or it is stopped.
        /// </summary>
        public static async Task Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
            var server = new BusinessServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(Path.GetTempPath(), "program-server-uploads"));
            await server.StartAsync(url);
            await Task.Delay(System.Threading.Timeout.Infinite);
        }
    }
}
