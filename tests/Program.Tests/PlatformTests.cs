using System.IO;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void Scratch()
        {
            var err = new StreamWriter("/tmp/plat/err.txt"); err.AutoFlush = true; System.Console.SetError(err);
            TestHost.FreshData();
            TestHost.StartServer();
            Host.Init();
            EngineLoop.Reset();
            bool done = false;
            BusinessAPI.checkLogin("student", "abc12345", BusinessAPI.MY_PLATFORM, r => done = true);
            for (int i = 0; i < 100 && !done; i++) Host.Step(1);
            SceneManager.LoadScene(File.ReadAllText("/tmp/plat/scene.txt").Trim());
            Host.Wait(0.5f);
            string screen = TestHost.Execute(File.ReadAllLines("/tmp/plat/cmds.txt"));
            File.WriteAllText("/tmp/plat/out.txt", screen + "\nANALYTICS:" + string.Join(",", UnityEngine.Analytics.Analytics.SentEvents.ConvertAll(e => e.Key)));
            TestHost.StopServer();
        }
    }
}
