using System.IO;
using Xunit;
namespace Program.Tests
{
    public class RaceScratch
    {
        [Fact]
        public void Scratch()
        {
            var err = new StreamWriter("/tmp/race/err.txt"); err.AutoFlush = true; System.Console.SetError(err);
            var m = typeof(RacingTests).GetMethod("EnterItec", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            string[] user = File.ReadAllText("/tmp/race/user.txt").Split();
            m.Invoke(null, new object[] { user[0], user[1] });
            File.WriteAllText("/tmp/race/out.txt", TestHost.Execute(File.ReadAllLines("/tmp/race/cmds.txt")));
            TestHost.StopServer();
        }
    }
}
