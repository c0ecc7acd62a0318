using System;
using System.IO;
using System.Net.Sockets;
using Server;

namespace Start
{
    /// <summary>
    /// The start program: does the engine's part (scenes, player loop) and reads typed commands.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            BusinessServer server = StartServer();
            Host.Run("Boot", Console.In, Console.Out);
            if (server != null)
            {
                server.StopAsync().GetAwaiter().GetResult();
            }
            return 0;
        }

        /// <summary>
        /// Starts the server replacement in this process on the loopback address that
        /// StreamingAssets/httpUrl.path selects, unless something already listens there.
        /// </summary>
        static BusinessServer StartServer()
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "httpUrl.path"));
            Uri address = new Uri(lines[int.Parse(lines[0])]);
            if (!address.IsLoopback)
            {
                return null;
            }
            try
            {
                using (TcpClient probe = new TcpClient())
                {
                    probe.Connect(address.Host, address.Port);
                }
                return null;
            }
            catch (SocketException)
            {
            }
            BusinessServer server = new BusinessServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(Path.GetTempPath(), "program-server-uploads"));
            server.StartAsync(address.GetLeftPart(UriPartial.Authority)).GetAwaiter().GetResult();
            return server;
        }
    }
}
