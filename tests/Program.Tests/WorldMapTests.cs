using System.IO;
using ElraVex;
using Xunit;

namespace Program.Tests
{
    public class WorldMapTests
    {
        [Fact]
        public void Scratch()
        {
            var err = new StreamWriter("/tmp/wm/err.txt"); err.AutoFlush = true; System.Console.SetError(err);
            TestHost.FreshData();
            TestHost.StartServer();
            TA_EditorApplication.DidCreatedRecentProjectWindow = false;
            string[] cmds = File.ReadAllLines("/tmp/wm/cmds.txt");
            string screen = TestHost.Run("WorldMap", cmds);
            File.WriteAllText("/tmp/wm/out.txt", screen);
            TestHost.StopServer();
        }
    }
}
