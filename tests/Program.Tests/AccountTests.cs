/*
 * Drives the world map scene through text commands against a local business server. After each
 * script it checks the request lines in the server's log, the screen text that a "show" command
 * prints, and state held in the program's singletons and PlayerPrefs. Run, given a scene name,
 * begins a run, and Execute sends more commands to that same run, so a test can assert midway and
 * then go on. xUnit makes a new instance for each test, so every test gets fresh data and its own
 * server until Dispose. Server state such as a changed password lasts for the whole test, which
 * lets a later Run in the same test log in with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using ElraVex;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Accounts (jobs A4-A9), behind the licence check: a run begins at the world map, whose
    /// account button opens the login panel or the logout/password panel.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// The shared login script opens the account panel, types the seeded credentials and
        /// confirms. It then waits 0.2 seconds so the server's reply has arrived before the next
        /// command or assertion.
        /// </summary>
        static readonly string[] Login =
        {
            "click LogBtn", "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn", "wait 0.2",
        };

        readonly BusinessServer server;

        /// <summary>
        /// The data is made fresh before the server starts, so the server begins from the seeded
        /// account rather than from what an earlier test changed.
        /// </summary>
        public AccountTests()
        {
            TestHost.FreshData();
            server = TestHost.StartServer();
        }

        public void Dispose()
        {
            TestHost.StopServer();
        }

        /// <summary>
        /// The 0.5 second wait lets the world map finish starting before the login script clicks
        /// its account button. The caller's commands then run in the logged-in session.
        /// </summary>
        static string RunLoggedIn(params string[] commands)
        {
            return TestHost.Run("WorldMap", new[] { "wait 0.5" }.Concat(Login).Concat(commands).ToArray());
        }

        /// <summary>
        /// The log state is read from the project manager's singleton at the moment of the
        /// assertion, so it reflects every command run so far.
        /// </summary>
        static LogState State
        {
            get { return TA_ProjectManager.Instance.curLogState; }
        }

        [Fact]
        public void A4_LoginWithSeededAccountRemembersIt()
        {
            // The remember box is clicked before the login is confirmed, so the credentials reach
            // PlayerPrefs, which the last two assertions read.
            string screen = TestHost.Run("WorldMap", "wait 0.5", "click LogBtn", "type usernameInputF student", "type passwordInputF abc12345",
                "click rememberPassword", "click confirmLoginBtn", "wait 0.2", "show");
            Assert.Contains("POST /client/login/checkLogin.json", server.Log);
            Assert.Contains("Text \"Login:ok\"", screen);
            Assert.DoesNotContain("loginPanel", screen);
            Assert.Equal(LogState.Login, State);
            // 1001 is the id the seeded account's login reply carries. EditorTests' NewProject
            // uses the same id.
            Assert.Equal(1001, TA_ProjectManager.Instance.CurLoginData.data.id);
            Assert.Equal("student", PlayerPrefs.GetString("UserAccount"));
            Assert.Equal("abc12345", PlayerPrefs.GetString("UerPassword"));
        }

        [Fact]
        public void LoginRefusesEmptyFieldThenShowsServersMessage()
        {
            // With only the user name typed, the client refuses the login itself, so the log must
            // show no login request.
            string empty = TestHost.Run("WorldMap", "wait 0.5", "click LogBtn", "type usernameInputF student", "click confirmLoginBtn", "show");
            Assert.Contains("Text \"Please fill in every field.\"", empty);
            Assert.DoesNotContain("POST /client/login/checkLogin.json", server.Log);

            // The user name typed earlier is still in its field. The wrong password is refused by
            // the server, whose message follows the "Login:" prefix, and the panel stays open.
            string wrong = TestHost.Execute("type passwordInputF abc99999", "click confirmLoginBtn", "wait 0.2", "show");
            Assert.Contains("Text \"Login:Wrong user name or password.\"", wrong);
            Assert.Contains("loginPanel", wrong);
            Assert.Equal(LogState.Logout, State);
        }

        [Fact]
        public void A5_AccountButtonOpensLoginOrLogoutPanel()
        {
            string loggedOut = TestHost.Run("WorldMap", "wait 0.5", "click LogBtn", "show");
            Assert.Contains("loginPanel\n", loggedOut);
            Assert.DoesNotContain("logoutAndUppassword", loggedOut);

            // The expected text pins the child order and indentation that "show" prints. The panel
            // must list the three buttons in this order, directly under logoutAndUppassword.
            string loggedIn = TestHost.Execute(Login.Concat(new[] { "click LogBtn", "show" }).ToArray());
            Assert.Contains("logoutAndUppassword\n    userInfoBtn [button]\n    logoutBtn [button]\n    updatePasswordBtn [button]", loggedIn);
            Assert.DoesNotContain("loginPanel", loggedIn);

            // The sign-up button is clicked in the same run. Its effect is only the URL recorded
            // as opened.
            TestHost.Execute("click SignUpBtn");
            Assert.Equal("http://portal.example/portal/game/register", Application.LastOpenedUrl);
        }

        [Fact]
        public void A6_LogoutEndsSessionAndReturnsToBoot()
        {
            string screen = RunLoggedIn("click LogBtn", "click logoutBtn", "wait 0.1", "show");
            Assert.Contains("POST /client/student/logout.json", server.Log);
            Assert.Contains("Text \"Logout:ok\"", screen);
            Assert.Equal(LogState.Logout, State);
            // Logging out empties the saved password under the same key that A4 fills.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("UerPassword"));
            // After 1.2 more seconds, the screen's first line names the Boot scene.
            Assert.StartsWith("== Boot ==", TestHost.Execute("wait 1.2", "show"));
        }

        /// <summary>A request without a live session gets 801: a forced logout to the login panel.</summary>
        [Fact]
        public void ExpiredSessionBringsLoginPanelBack()
        {
            // The password panel is opened while logged in. Swapping in an empty cookie container
            // then drops the session cookie that the login stored, so the change request below is
            // sent with no session.
            RunLoggedIn("click LogBtn", "click updatePasswordBtn");
            TA_ProjectManager.Instance.curCookieContainer = new CookieContainer();
            string screen = TestHost.Execute("type orignalPasswordInputF abc12345", "type currentPasswordInputF newpass99",
                "type confirmPasswordInputF newpass99", "click confirmBtn", "wait 0.1", "show");
            // The server's reply text follows the "Change password:" prefix, and the password
            // panel gives way to the login panel.
            Assert.Contains("Text \"Change password:Your session has expired, please log in again.\"", screen);
            Assert.Contains("loginPanel\n", screen);
            Assert.DoesNotContain("updatePasswordPanel", screen);
            Assert.Equal(LogState.Logout, State);
        }

        [Fact]
        public void A7_ChangedPasswordLogsIn()
        {
            string screen = RunLoggedIn("click LogBtn", "click updatePasswordBtn", "type orignalPasswordInputF abc12345",
                "type currentPasswordInputF newpass99", "type confirmPasswordInputF newpass99", "click confirmBtn", "wait 0.1", "show");
            Assert.Contains("Text \"Change password:ok\"", screen);
            Assert.DoesNotContain("updatePasswordPanel", screen);

            // A new Run starts the program again, but the server and its data are the ones this
            // test started, so only the new password can log in.
            TestHost.Run("WorldMap", "wait 0.5", "click LogBtn", "type usernameInputF student", "type passwordInputF newpass99", "click confirmLoginBtn", "wait 0.2");
            Assert.Equal(LogState.Login, State);
        }

        [Fact]
        public void PasswordRulesAreCheckedBeforeTheServersOwn()
        {
            RunLoggedIn("click LogBtn", "click updatePasswordBtn");
            // Each case holds the old password, the new password, its confirmation and the
            // expected notice. The first four fail the client's own checks (empty field, mismatch,
            // too short, no digits), and only the last one is sent to the server.
            var cases = new[]
            {
                ("abc12345", "newpass99", "", "Please fill in every field."),
                ("abc12345", "newpass99", "newpass98", "The two new passwords are not the same."),
                ("abc12345", "new99", "new99", "A password needs at least 8 characters with letters and digits."),
                ("abc12345", "password", "password", "A password needs at least 8 characters with letters and digits."),
                ("abc99999", "newpass99", "newpass99", "Change password:The old password is wrong."),
            };
            // The panel stays open between cases, and every field is typed again each time. An
            // empty confirmation types nothing after the field name.
            foreach (var (old, fresh, confirm, notice) in cases)
            {
                string screen = TestHost.Execute("type orignalPasswordInputF " + old, "type currentPasswordInputF " + fresh,
                    "type confirmPasswordInputF " + confirm, "click confirmBtn", "wait 0.1", "show");
                Assert.Contains("Text \"" + notice + "\"", screen);
                // Each case expects a request in the log only if its notice comes from the server.
                // The log only grows, so once the request is logged it stays there. The single
                // server-bound case must therefore come last, or the local cases after it would
                // fail this check.
                Assert.Equal(notice.StartsWith("Change"), server.Log.Contains("POST /client/student/updatePassword.json"));
            }
        }

        [Fact]
        public void A8_SmsCodeResetsPasswordThenLogin()
        {
            string panel = TestHost.Run("WorldMap", "wait 0.5", "click LogBtn", "click forgetPasswordBtn", "show");
            Assert.Contains("phoneAreaCode [input \"86\"]", panel);

            // After the code is sent, the button shows 60 seconds left and is disabled. Two
            // seconds later it shows 58.
            string sent = TestHost.Execute("type phoneNumberInputF 13800000001", "click getVerificationBtn", "wait 0.1", "show");
            Assert.Contains("verificationLeftSecondText \"(60S)\"\n      getVerificationBtn [button disabled]", sent);
            Assert.Contains("verificationLeftSecondText \"(58S)\"", TestHost.Execute("wait 2", "show"));
            // The server logs each SMS it sends. The regex takes the digits from the last matching
            // line, so the newest code is used.
            string code = server.Log.Select(l => Regex.Match(l, @"^SMS to \+86 13800000001: code (\d+)$")).Last(m => m.Success).Groups[1].Value;

            // A wrong code gets a notice inside the panel rather than a server-prefixed one.
            string wrong = TestHost.Execute("type verificationInputF 000000", "type newPasswordInputF fresh2026", "type confirmPasswordInputF fresh2026",
                "click okBtn", "wait 0.1", "show");
            Assert.Contains("confirmPINotify \"The verification code is wrong.\"", wrong);

            // Only the code is typed again. The new password fields still hold fresh2026 from the
            // step above.
            string reset = TestHost.Execute("type verificationInputF " + code, "click okBtn", "wait 0.1", "show");
            Assert.Contains("Text \"Change password:ok\"", reset);
            Assert.DoesNotContain("forgetPasswordPanel", reset);

            // These fields belong to the login panel that the forgotten-password panel was opened
            // from, still in the same run.
            TestHost.Execute("type usernameInputF student", "type passwordInputF fresh2026", "click confirmLoginBtn", "wait 0.2");
            Assert.Equal(LogState.Login, State);
        }

        [Fact]
        public void A9_ProfileShownAndAvatarChangeSaved()
        {
            string profile = RunLoggedIn("click LogBtn", "click userInfoBtn", "wait 0.1", "show");
            Assert.Contains("GET /user/userInfo_json", server.Log);
            Assert.Contains("m_UIInput_UserName [input \"student\"]", profile);
            Assert.Contains("m_UIInput_PhoneNum [input \"13800000001\"]", profile);
            Assert.Contains("m_UIInput_NickName [input \"lilei\"]", profile);
            Assert.Contains("m_UIInput_Group [input \"Primary school\"]", profile);
            // The school is shown as a button whose Text child holds the name.
            Assert.Contains("m_UIButton_School [button]\n      Text \"No. 1 Primary School\"", profile);

            string icons = TestHost.Execute("click m_UIButton_Icon", "show");
            Assert.Contains("icon6 [button]", icons);
            // Picking icon3 closes the icon chooser. ServerProfile then reads the stored avatar
            // through a separate session, so this checks what the server saved, not what the
            // client shows.
            Assert.DoesNotContain("objPanelIcon", TestHost.Execute("click icon3", "wait 0.1", "show"));
            Assert.Equal("http://competition.example/avatar/3.png", ServerProfile()["avater"]?.ToString());
            // The path form picks the Cancel button inside userInfoPanel.
            Assert.DoesNotContain("userInfoPanel", TestHost.Execute("click userInfoPanel/m_UIButton_Cancel", "show"));
        }

        /// <summary>The profile the server now holds for the seeded account, read as another client would.</summary>
        static JToken ServerProfile()
        {
            // The client has its own cookie container, so the session cookie from this login is
            // kept for the profile request. The login reply is disposed without being read.
            // .Result blocks until each request ends.
            using (var client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }))
            {
                client.PostAsync(BusinessAPI.BASE_HOME + "/client/login/checkLogin.json",
                    new FormUrlEncodedContent(new Dictionary<string, string> { { "username", "student" }, { "password", "abc12345" } })).Result.Dispose();
                return JObject.Parse(client.GetStringAsync(BusinessAPI.BASE_HOME + "/user/userInfo_json").Result)["data"];
            }
        }

        /// <summary>A failed request reaches the profile's callback as "no data": the network notice.</summary>
        [Fact]
        public void ProfileWithoutNetworkShowsNotice()
        {
            // The server is stopped after the account panel is open, so the profile request fails.
            // Dispose then stops it again.
            RunLoggedIn("click LogBtn");
            TestHost.StopServer();
            string screen = TestHost.Execute("click userInfoBtn", "wait 0.1", "show");
            Assert.Contains("Text \"Please check your network.\"", screen);
            Assert.DoesNotContain("userInfoPanel", screen);
        }
    }
}
