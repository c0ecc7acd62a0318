using System.IO;
using ElraVex;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
    public class EditorTests
    {
        readonly ITestOutputHelper log;

        public EditorTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        /// <summary>
        /// As the world map's venue button does: the venue and its camera position, then WorkSpace.
        /// </summary>
        static string Open(string venue, params string[] commands)
        {
            TA_EditorApplication.CurrentVenueName = venue;
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            return TestHost.Run("WorkSpace", commands);
        }

        [Fact]
        public void Explore()
        {
            TestHost.FreshData();
            string screen = Open("Aquarium", "wait 1", "show", "click ModelToggle", "wait 1", "show");
            log.WriteLine(screen);
        }
    }
}
