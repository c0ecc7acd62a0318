using System.Collections.Generic;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
    public class MiniGameTests
    {
        readonly ITestOutputHelper log;

        public MiniGameTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        [Fact]
        public void Debug()
        {
            TestHost.FreshData();
            var c = new List<string> { "show", "click f_GuideBtn", "show", "click f_UpCaoZongGan", "show", "wait 1",
                "axis Vertical 1", "wait 2", "axis Vertical 0", "click f_DownCaoZongGan", "show", "wait 1",
                "axis Vertical -1", "wait 2", "axis Vertical 0", "axis Horizontal 1", "wait 1.76", "axis Horizontal 0",
                "axis Vertical 1", "wait 2", "axis Vertical 0", "click f_UpCaoZongGan", "show", "wait 1.5", "show", "wait 1.6", "show" };
            string s = TestHost.Run("ChaChe", c.ToArray());
            log.WriteLine(s);
            log.WriteLine(UnityEngine.GameObject.Find("ChaChe").transform.position.ToString() + " " + UnityEngine.GameObject.Find("ChaChe").transform.eulerAngles);
        }
    }
}
