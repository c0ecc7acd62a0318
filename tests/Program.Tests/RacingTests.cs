using System.IO;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class RacingTests
    {
        /// <summary>
        /// Logs in as LoginPanel does (the session cookie is kept by TA_ProjectManager), then loads
        /// scene ITEC as the world map's LoadCarScene does, and waits for the server's replies.
        /// </summary>
        static void EnterItec(string user = "student", string password = "abc12345")
        {
            TestHost.FreshData();
            TestHost.StartServer();
            Host.Init();
            EngineLoop.Reset();
            TA_ProjectManager manager = TA_ProjectManager.Instance;
            bool done = false;
            BusinessAPI.checkLogin(user, password, BusinessAPI.MY_PLATFORM, r => done = true);
            for (int i = 0; i < 100 && !done; i++)
            {
                Host.Step(1);
            }
            SceneManager.LoadScene("ITEC");
            Host.Wait(0.5f);
        }

        [Fact]
        public void Scratch()
        {
            var err = new StreamWriter("/tmp/race/err.txt"); err.AutoFlush = true; System.Console.SetError(err);
            EnterItec(File.Exists("/tmp/race/user.txt") ? File.ReadAllText("/tmp/race/user.txt").Trim() : "student", "abc12345");
            string screen = TestHost.Execute(File.ReadAllLines("/tmp/race/cmds.txt"));
            File.WriteAllText("/tmp/race/out.txt", screen);
            TestHost.StopServer();
        }
    }
}
