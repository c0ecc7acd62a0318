using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Server;
using Start;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>
    /// Runs scenes and typed commands through the start program's code, with a fresh data folder
    /// and, where asked, the server replacement on a free loopback port.
    /// </summary>
    public static class TestHost
    {
        static BusinessServer server;

        /// <summary>
        /// The program's JSON settings collect converters from every loaded assembly; the test
        /// runner's own (which the program never loads) are left out. An engine reset starts a
        /// new program run, so the block VM and the imported-model list (plain static singletons)
        /// start anew with it.
        /// </summary>
        static TestHost()
        {
            Host.Init();
            FieldInfo vm = typeof(EvraNor.VM).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo models = typeof(ElraVex.TA_Actor).Assembly.GetType("ElraVex.TA_ModelResourceManager").BaseType
                .GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic);
            EngineLoop.Resetting += () => { vm.SetValue(null, null); models.SetValue(null, null); };
            var converters = RenviLia.JsonNetUtility.defaultSettings.Converters;
            for (int i = converters.Count - 1; i >= 0; i--)
            {
                string assembly = converters[i].GetType().Assembly.GetName().Name;
                if (assembly.StartsWith("Microsoft.") || assembly.StartsWith("xunit"))
                {
                    converters.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A fresh server (seeded anew, from seedPath when given) that the program reaches through
        /// StreamingAssets/httpUrl.path.
        /// </summary>
        public static BusinessServer StartServer(string seedPath = null)
        {
            StopServer();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string url = "http://127.0.0.1:" + port;
            server = new BusinessServer(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(NewFolder(), "uploads"));
            server.StartAsync(url).GetAwaiter().GetResult();
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "httpUrl.path"), "1\n" + url + "\n");
            return server;
        }

        public static void StopServer()
        {
            if (server != null)
            {
                server.StopAsync().GetAwaiter().GetResult();
                server = null;
            }
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Points PROGRAM_DATA at a new empty folder and returns it.
        /// </summary>
        public static string FreshData()
        {
            string path = NewFolder();
            Environment.SetEnvironmentVariable("PROGRAM_DATA", path);
            return path;
        }

        /// <summary>
        /// Loads the scene and carries out the commands; returns what they printed.
        /// </summary>
        public static string Run(string scene, params string[] commands)
        {
            Host.Load(scene);
            return Execute(commands);
        }

        /// <summary>
        /// Carries out more commands in the scene that is running; returns what they printed.
        /// </summary>
        public static string Execute(params string[] commands)
        {
            var output = new StringWriter();
            foreach (string command in commands)
            {
                Host.Execute(command, output);
            }
            return output.ToString();
        }
    }
}
