using System;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
    public class AccountTests
    {
        readonly ITestOutputHelper log;

        public AccountTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        [Fact]
        public void Scratch()
        {
            TestHost.FreshData();
            TestHost.StartServer();
            UnityEngine.SceneManagement.SceneManager.RegisterScene("AccountsTry", () =>
            {
                var kit = new Start.SceneKit();
                kit.Root("TA_ProjectManager", typeof(TA_ProjectManager));
                kit.Root("TA_LocalizationManager", typeof(ElraVex.TA_LocalizationManager));
                kit.Root("FadeTransition", typeof(FadeTransition));
                kit.Root("httpDataHelper", typeof(httpDataHelper));
                var canvas = kit.Canvas("Canvas");
                var accounts = Start.AccountPanels.Build(kit, canvas, false);
                accounts.LogBtn = Start.SceneKit.Child(canvas, "LogBtn", true, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>();
                accounts.SignUpBtn = Start.SceneKit.Child<UnityEngine.UI.Button>(canvas, "SignUpBtn");
                kit.Finish();
            });
            Start.Host.Init();
            string screen = TestHost.Run("AccountsTry", "wait 0.5", "show", "click LogBtn", "show",
                "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn", "wait 0.2", "show",
                "click LogBtn", "show", "click userInfoBtn", "wait 0.1", "show");
            log.WriteLine(screen);
            TestHost.StopServer();
        }
    }
}
