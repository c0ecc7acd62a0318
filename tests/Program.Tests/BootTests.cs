using Xunit;

namespace Program.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootStartsAndShowsItsFirstScreen()
        {
            TestHost.FreshData();
            string screen = TestHost.Run("Boot", "show");
            Assert.StartsWith("== Boot ==", screen);
        }
    }
}
