/*
 * These tests run the world map, projects, file dialogs, help dialogs, language choice and course
 * list through TestHost scripts. xUnit builds a new instance for each test, so the constructor
 * gives every test a fresh data folder and a running local business server, and Dispose stops the
 * server afterward. Shared command arrays such as the login and the key shortcuts are merged by
 * Commands into one script for TestHost.Run or Execute. Assertions check the screen dump, the
 * files written under the data folder, static TA_EditorApplication fields and the server's request
 * log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ElraVex;
using Server;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// World map, projects and courses (jobs B1-B6). A run begins at WorldMap (behind the licence
    /// check); where a login id is needed it logs in with the account button.
    /// </summary>
    public class WorldMapTests : IDisposable
    {
        /// <summary>
        /// The login dialog is filled in and confirmed. The half-second wait comes before the next
        /// command, which may rely on the login id.
        /// </summary>
        static readonly string[] Login =
        {
            "click LogBtn", "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn", "wait 0.5",
        };

        /// <summary>
        /// The modifier is held around the key press and then released, as a real shortcut is
        /// typed.
        /// </summary>
        static readonly string[] CtrlO = { "hold LeftControl", "key O", "release LeftControl" };

        /// <summary>
        /// Both modifiers are held before S and released in reverse order.
        /// </summary>
        static readonly string[] CtrlShiftS = { "hold LeftControl", "hold LeftShift", "key S", "release LeftShift", "release LeftControl" };

        /// <summary>
        /// A new project from the open-project window makes the venue buttons usable; a venue and
        /// back leaves the world map and enters it again, as after a login at Boot.
        /// </summary>
        static readonly string[] NewProjectAndReenter =
        {
            "click NewBtn", "click Aquarium", "wait 1.2", "click BackBtn", "wait 1.2",
        };

        /// <summary>
        /// This is the folder from TestHost.FreshData. Project paths in the tests are built beneath
        /// it.
        /// </summary>
        readonly string data;

        /// <summary>
        /// The request log of this server is checked in B1.
        /// </summary>
        readonly BusinessServer server;

        public WorldMapTests()
        {
            data = TestHost.FreshData();
            server = TestHost.StartServer();
            // A new program run: the world map has not been shown yet.
            TA_EditorApplication.DidCreatedRecentProjectWindow = false;
        }

        public void Dispose()
        {
            // Stopping the server after each test frees it for the next test's StartServer.
            TestHost.StopServer();
        }

        static string[] Commands(params object[] parts)
        {
            // A string stays one command and a string array is spread in place, so Commands(Login,
            // "show") gives the five login commands followed by "show". Any other argument type
            // throws at the cast.
            return parts.SelectMany(p => p is string s ? new[] { s } : (string[])p).ToArray();
        }

        [Fact]
        public void B1_PersonalProjectIsCreatedThenOpenedWithEventLogAndBanner()
        {
            // The personal project for the logged-in account is expected in a folder named after
            // the user's id.
            string project = Path.Combine(data, "1001_personal", "proj.taproj");
            string screen = TestHost.Run("WorldMap", Commands(Login, CtrlO, NewProjectAndReenter, "show"));
            Assert.True(File.Exists(project));
            Assert.Contains("Welcome to the world map!", screen);
            // Creating the project saves it once.
            Assert.Equal(2, screen.Split("You saved your world in the Aquarium.").Length);
            Assert.Contains("bannerBtn [button]", screen);
            // The world map asks the server for its banners, and the request with its query string
            // is recorded in the server log.
            Assert.Contains("GET /client/home/banners.json?platform=windows_game&version=1.0.0&lang=en&platformVersion=", server.Log);
            string created = File.ReadAllText(project);

            // The test visits Chess, saves with Ctrl+S, and returns to the world map, which should
            // log the visit and rewrite the project file.
            screen = TestHost.Execute("click Chess", "wait 1.5", "hold LeftControl", "key S", "release LeftControl", "click BackBtn", "wait 1.5", "show");
            Assert.StartsWith("== WorldMap ==", screen);
            Assert.Contains("You visited the Chess.", screen);
            Assert.Equal(Path.Combine(data, "1001_personal"), TA_EditorApplication.CurrentLoadedProjectPath);
            Assert.NotEqual(created, File.ReadAllText(project));
            // The recent-projects file is kept in the user's id folder and now names the personal
            // project.
            Assert.Contains("1001_personal", File.ReadAllText(Path.Combine(data, "1001", "recentopen")));
        }

        [Fact]
        public void B2_NewOpenSaveAsAndRecentList()
        {
            string elsewhere = TestHost.NewFolder();
            TestHost.Run("WorldMap", Commands(Login, CtrlO, "click NewBtn"));
            // No save location exists yet, so Save brings up the file dialog that the next command
            // fills in.
            TA_ProjectManager.Instance.Save();
            TestHost.Execute("type FileInputField first", "click SaveButton");
            string first = Path.Combine(data, "1001", "first");
            Assert.True(File.Exists(Path.Combine(first, "proj.taproj")));
            Assert.Equal(first, TA_EditorApplication.CurrentLoadedProjectPath);
            TA_ProjectManager.Instance.Save();

            // Save As writes a copy under another folder and makes it the loaded project.
            TestHost.Execute(Commands(CtrlShiftS, "type DirectoryCrumbsField " + elsewhere, "type FileInputField second", "click SaveButton"));
            string second = Path.Combine(elsewhere, "second");
            Assert.True(File.Exists(Path.Combine(second, "proj.taproj")));
            Assert.Equal(second, TA_EditorApplication.CurrentLoadedProjectPath);
            TA_ProjectManager.Instance.Save();

            string screen = TestHost.Execute(Commands("click Aquarium", "wait 1.2", "click BackBtn", "wait 1.2", CtrlO, "show"));
            // The recent list shows the newest first, so "second", saved last, is Project_0, ahead
            // of "first".
            Assert.Matches("Project_0 \\[image\\]\\s+PathText \"second\"(.|\\n)*Project_1 \\[image\\]\\s+PathText \"first\"", screen);
            TestHost.Execute("click Project_1");
            Assert.Equal(first, TA_EditorApplication.CurrentLoadedProjectPath);

            // The Open button in the recent-projects window opens the file dialog, which is then
            // pointed at the other folder.
            screen = TestHost.Execute(Commands(CtrlO, "click RecWndPrefab(Clone)/OpenBtn", "type DirectoryCrumbsField " + elsewhere, "show"));
            Assert.Contains("WindowTitle \"Open\"", screen);
            TestHost.Execute("click second", "click SaveButton");
            Assert.Equal(second, TA_EditorApplication.CurrentLoadedProjectPath);
        }

        [Fact]
        public void B3_LanguageSwitchRefreshesTheScreenAndIsRemembered()
        {
            string screen = TestHost.Run("WorldMap", "click LanguageBtn", "click ChineseBtn", "show");
            // The switch refreshes the labels and the welcome text at once and closes the language
            // dialog.
            Assert.Contains("Label \"海洋馆\"", screen);
            Assert.Contains("欢迎来到世界地图！", screen);
            Assert.DoesNotContain("LangDialog", screen);

            // A second Run starts the world map again, and Chinese labels still appear, so the
            // choice was stored.
            screen = TestHost.Run("WorldMap", "show");
            Assert.Contains("Label \"帮助\"", screen);
        }

        [Fact]
        public void B4_HelpManualUpdateCheckDialogsAndGuideVideo()
        {
            TestHost.Run("WorldMap", "click HelpBtn", "click ManulBtn");
            // The manual is opened as a web address that carries the current language.
            Assert.Equal("http://docs.example/help?lang=en", Application.LastOpenedUrl);

            string screen = TestHost.Execute("click HelpBtn", "click CheckUpdateBtn", "wait 0.5", "show");
            // The update check waits for the server's reply and shows it in a dialog that replaces
            // the help dialog.
            Assert.Contains("Content \"You have the newest version.\"", screen);
            Assert.DoesNotContain("HelpDialog", screen);

            screen = TestHost.Execute("click OK", "click HelpBtn", "click AboutBtn", "show");
            Assert.Contains("AboutDialog\n    Content \"GrowCraft", screen);
            screen = TestHost.Execute("click AboutDialog/ConfirmBtn", "click HelpBtn", "click ShortcutKeyBtn", "show");
            Assert.DoesNotContain("AboutDialog", screen);
            Assert.Contains("ShortcutKeyDialog\n    Content \"Ctrl+O open", screen);
            screen = TestHost.Execute("click ShortcutKeyDialog/ConfirmBtn", "show");
            Assert.DoesNotContain("ShortcutKeyDialog", screen);

            // The guide video is offered in Chinese only.
            screen = TestHost.Execute("click LanguageBtn", "click ChineseBtn", "click HelpBtn", "click GuideBtn", "wait 1", "show");
            Assert.Contains("MoviePlayTarget", screen);
        }

        [Fact]
        public void B5_VenueWithCoursesGoesToCourseListOtherToWorkSpace()
        {
            // Physics has courses, so entering it leads to the course list instead of WorkSpace.
            string screen = TestHost.Run("WorldMap", Commands(CtrlO, "click NewBtn", "click Physics", "wait 1.2", "show"));
            Assert.StartsWith("== CourseList ==", screen);
            Assert.Equal("Physics", TA_EditorApplication.CurrentVenueName);

            screen = TestHost.Execute("click BackBtn", "wait 1.2", "show");
            Assert.StartsWith("== WorldMap ==", screen);
            // Lab has no course list. It opens WorkSpace under the venue name "DIY", and the
            // camera is taken from the first background item of Lab's config.
            TestHost.Execute(Commands(CtrlO, "click NewBtn", "click Lab", "wait 1.2"));
            Assert.Equal("WorkSpace", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("DIY", TA_EditorApplication.CurrentVenueName);
            Assert.Equal(TA_VenueConfig.Instance.GetVenueStaticData(TA_Venue.Lab).VenueSceneBgItemList[0].cameraPosConfig, TA_EditorApplication.VenueCameraPosition);
        }

        [Fact]
        public void CarSceneGetsTheCarBlocksAfterTheChessVenue()
        {
            // Chess is visited before ITEC, and the car scene must still end up with the car block
            // list.
            TestHost.Run("WorldMap", Commands("click LogBtn", "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn",
                CtrlO, "click NewBtn", "click Chess", "wait 1.2", "click BackBtn", "wait 1.2", "click ITEC", "wait 1.2"));
            Assert.Equal("ITEC", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(actionListType.car, TA_ProgramManager.Instance.currentAction);
        }

        [Fact]
        public void B6_CourseListShowsTheVenuesCoursesAndEntersOne()
        {
            // The Port venue lists only its own courses, with their descriptions, and none from
            // other venues.
            string screen = TestHost.Run("WorldMap", Commands(CtrlO, "click NewBtn", "click Port", "wait 1.2", "show"));
            Assert.Contains("textCourseName \"Port\"", screen);
            Assert.Contains("textCourseName \"Forklift\"", screen);
            Assert.Contains("textCourseName \"Tower crane\"", screen);
            Assert.DoesNotContain("Fish that swim", screen);
            Assert.Contains("Load the boxes onto the truck with the forklift.", screen);

            TestHost.Execute("click EnterBtn", "wait 1.2");
            Assert.Equal("WorkSpace", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Entering a course places the camera at the position from the course's data and
            // records its resource.
            Assert.Equal(new Vector3(0f, 20f, -35f), TA_EditorApplication.VenueCameraPosition);
            Assert.Equal("ChaChe", TA_EditorApplication.m_currentCourseItem.resURL);
        }

        /// <summary>A lesson's camera position is read alike where the locale writes decimals with a comma.</summary>
        [Fact]
        public void CourseCameraPositionIsReadAlikeInEveryLocale()
        {
            // CurrentCulture belongs to the thread, so it is saved here and restored in finally,
            // and the German locale cannot leak into later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // In de-DE the comma is the decimal separator and the dot groups thousands, so a
                // culture-dependent parse would read "20.5" as 205.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                TestHost.Run("WorldMap", Commands(CtrlO, "click NewBtn", "click Port", "wait 1.2"));
                foreach (CourseItem item in UnityEngine.Object.FindObjectsOfType<CourseItem>())
                {
                    // Every course item gets the same position string, so whichever course
                    // EnterBtn opens carries it.
                    item.data.camPosition = "0,20.5,-35";
                }
                TestHost.Execute("click EnterBtn", "wait 1.2");
                Assert.Equal(new Vector3(0f, 20.5f, -35f), TA_EditorApplication.VenueCameraPosition);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FileDialogListsProjectFoldersAndOpensOnlyThem()
        {
            string root = TestHost.NewFolder();
            Directory.CreateDirectory(Path.Combine(root, "plain", "inner"));
            Directory.CreateDirectory(Path.Combine(root, "world"));
            File.WriteAllText(Path.Combine(root, "world", "proj.taproj"), "{\"ProjectName\":\"world\"}");

            string screen = TestHost.Run("WorldMap", Commands(CtrlO, "click RecWndPrefab(Clone)/OpenBtn", "type DirectoryCrumbsField " + root, "show"));
            // A plain folder shows a folder icon, while a folder holding proj.taproj shows a
            // label, as a project does.
            Assert.Contains("plain [button]\n            Icon [image]", screen);
            Assert.Contains("world [button]\n            Label \"world\"", screen);

            // A plain folder is opened as a folder, not as a project.
            screen = TestHost.Execute("click plain", "show");
            // Clicking the plain folder moves the dialog into it, as the path field and the listed
            // "inner" folder show.
            Assert.Contains("DirectoryCrumbsField [input \"" + Path.Combine(root, "plain") + "\"]", screen);
            Assert.Contains("inner [button]", screen);
            // UpButton returns to the root. Choosing the project folder and confirming makes it
            // the loaded project.
            TestHost.Execute("click UpButton", "click world", "click SaveButton");
            Assert.Equal(Path.Combine(root, "world"), TA_EditorApplication.CurrentLoadedProjectPath);
        }

        [Fact]
        public void RecentListKeepsTheEightNewest()
        {
            TestHost.Run("WorldMap", Login);
            // Nine projects, p0 to p8, are created and saved one after another, and each save adds
            // the project to the recent list.
            for (int i = 0; i < 9; i++)
            {
                TA_ProjectManager.Instance.OnCreate(Path.Combine(data, "1001", "p" + i), "p" + i);
                TA_ProjectManager.Instance.Save();
            }
            var recent = TA_ProjectManager.Instance.LoadRecentOpenedProject();
            // Only eight projects remain, newest first, so p0, the oldest, has been dropped.
            Assert.Equal(new[] { "p8", "p7", "p6", "p5", "p4", "p3", "p2", "p1" }, recent.Select(r => r.ProjectName));
        }

        [Fact]
        public void EventLogKeepsTheNewestHundred()
        {
            TA_EditorApplication.CurrentVenueName = string.Empty;
            var project = new TA_ProjectItem(TA_ProjectManager.AquariumVenueName);
            Thread.Sleep(2);
            for (int i = 0; i < 100; i++)
            {
                // These 100 Physics visits, with the one Chess visit below, make 101 entries, one
                // more than the log keeps.
                project.AddEventLog(new EventLog(EventLogType.Event_VisitVenue, TA_ProjectManager.PhysicsVenueName));
            }
            Thread.Sleep(2);
            project.AddEventLog(new EventLog(EventLogType.Event_VisitVenue, TA_ProjectManager.ChessVenueName));
            // Create writes the project with its event log, and LoadFromFile reads it back.
            project.Create(Path.Combine(data, "log"), "log");

            var saved = TA_ProjectItem.LoadFromFile(Path.Combine(data, "log"));
            // Welcome entries are left out of the count. Exactly 100 of the visits remain, so the
            // oldest was dropped, and the newest, the Chess visit, comes last.
            Assert.Equal(100, saved.EventLogs.Count(l => l.Type != EventLogType.Event_Welcome_ITEC));
            Assert.Equal(TA_ProjectManager.ChessVenueName, saved.EventLogs.Last().Paramters1);
        }
    }
}
