/*
 * Runs the Boot scene, whose first steps are an update check against the server and, when no
 * update is offered, a licence dialog. The constructor only makes fresh data. Each test starts its
 * own server: the default one, or one from OfferUpdate, which adds an update entry to a copy of
 * the seed file. Dispose stops whichever server was started. The download test waits on real time
 * as well as game time, because the download and the opened file run outside the command loop.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The start at Boot (jobs A1-A3): the update check, the licence entry, the update download.
    /// </summary>
    public class BootTests : IDisposable
    {
        /// <summary>
        /// This is the data folder that FreshData returns. A2 checks that a refused key leaves no
        /// licence file in it.
        /// </summary>
        readonly string data;

        public BootTests()
        {
            data = TestHost.FreshData();
        }

        public void Dispose()
        {
            TestHost.StopServer();
        }

        [Fact]
        public void A1_UpdateCheckReachesServerThenLicenceDialogShows()
        {
            BusinessServer server = TestHost.StartServer();
            string screen = TestHost.Run("Boot", "wait 0.1", "show");
            // The query carries the running version, 1.0.0. The seeded server offers no newer one,
            // so the licence dialog comes next.
            Assert.Contains("GET /app/checkUpdate.json?platform=windows_game&version=1.0.0", server.Log);
            Assert.Contains("licenseDialogTemplate\n    LicenseKey [input \"\"]\n    Title \"Enter your licence key\"\n    OK [button]", screen);
            Assert.Contains("Cancel [button]", screen);
            Assert.DoesNotContain("loginPanel", screen);
        }

        [Fact]
        public void A2_LicenceKeyIsRefusedDialogStaysCancelQuits()
        {
            BusinessServer server = TestHost.StartServer();
            // With the key field empty, the client refuses on its own and the server never sees a
            // register request.
            string empty = TestHost.Run("Boot", "wait 0.1", "click OK", "show");
            Assert.Contains("notifyAudoHide\n    Text \"The licence key is not valid.\"", empty);
            Assert.DoesNotContain("POST /license/register.json", server.Log);

            // The server refuses this key. The dialog stays open with the key still typed, and no
            // licence file is written.
            string refused = TestHost.Execute("type LicenseKey ABCD-1234-EFGH", "click OK", "wait 0.1", "show");
            Assert.Contains("POST /license/register.json", server.Log);
            Assert.Contains("Text \"The licence key was not accepted.\"", refused);
            Assert.Contains("LicenseKey [input \"ABCD-1234-EFGH\"]", refused);
            Assert.False(File.Exists(Path.Combine(data, "growlib_license.valid")));

            TestHost.Execute("click Cancel");
            Assert.True(Application.QuitRequested);
        }

        /// <summary>A server that offers the update at url (a file it holds when it begins with /files/).</summary>
        static BusinessServer OfferUpdate(string folder, string url)
        {
            // WebClient raises its events through the caller's context: none, as in the start program.
            SynchronizationContext.SetSynchronizationContext(null);
            // The seed file beside the test binaries is copied with an update entry added.
            // isUpdate 1 and version 1.1.0 are newer than the running 1.0.0, so Boot offers the
            // update and does not show the licence dialog.
            JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
            seed["update"] = new JsonObject { ["isUpdate"] = 1, ["version"] = "1.1.0", ["url"] = url, ["desc"] = "Faster cars." };
            File.WriteAllText(Path.Combine(folder, "seed.json"), seed.ToJsonString());
            return TestHost.StartServer(Path.Combine(folder, "seed.json"));
        }

        /// <summary>
        /// The update is a file the server holds; the downloaded file is opened as the desktop opens
        /// a file (xdg-open here, a stand-in on PATH that writes down what it was given).
        /// </summary>
        [Fact]
        public void A3_OfferedUpdateIsDownloadedOpenedAndProgramQuits()
        {
            string folder = TestHost.NewFolder();
            BusinessServer server = OfferUpdate(folder, "/files/setup-1.1.0.sh");
            Directory.CreateDirectory(server.UploadFolder);
            File.WriteAllText(Path.Combine(server.UploadFolder, "setup-1.1.0.sh"), "#!/bin/sh\necho new version\n");
            string opened = Path.Combine(folder, "opened");
            // This script stands in for xdg-open and writes the path it is given to the "opened"
            // file. It is made executable, and its folder goes at the front of PATH so it is found
            // first. The finally block restores PATH and removes the downloaded copy.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            File.SetUnixFileMode(Path.Combine(folder, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            string downloaded = Path.Combine(Application.dataPath, "setup-1.1.0.sh");
            try
            {
                Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
                string offer = TestHost.Run("Boot", "wait 0.1", "show");
                Assert.Contains("Title \"Update\"", offer);
                Assert.Contains("Faster cars.", offer);

                string progress = TestHost.Execute("click OK", "show");
                // Clicking OK starts the download, and the dialog shows a percentage before it
                // finishes.
                Assert.Matches("Content \"\\d+%\"", progress);
                // The loop runs at most 200 rounds of 0.1 seconds game time plus 50 ms real time.
                // The sleep gives the download thread time to progress between frames.
                for (int i = 0; i < 200 && !Application.QuitRequested; i++)
                {
                    TestHost.Execute("wait 0.1");
                    Thread.Sleep(50);
                }
                string done = TestHost.Execute("show");
                Assert.True(Application.QuitRequested);
                Assert.Contains("Title \"Download complete\"\n    Content \"100%\"", done);
                Assert.Equal(File.ReadAllText(Path.Combine(server.UploadFolder, "setup-1.1.0.sh")), File.ReadAllText(downloaded));
                // The script runs as its own process, so this waits up to about 5 seconds for a
                // full line ending in a newline.
                for (int i = 0; i < 50 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n")); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(downloaded, File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                File.Delete(downloaded);
            }
        }

        /// <summary>An update the server does not hold: the download dialog says so, and OK closes it.</summary>
        [Fact]
        public void UpdateThatFailsToDownloadIsReported()
        {
            // No file of that name is put in the upload folder, so the server answers 404.
            OfferUpdate(TestHost.NewFolder(), "/files/setup-9.9.9.sh");
            string screen = TestHost.Run("Boot", "wait 0.1", "click OK", "show");
            // The failure arrives from the download thread, so the screen is polled up to 50
            // times.
            for (int i = 0; i < 50 && !screen.Contains("download failed"); i++)
            {
                Thread.Sleep(50);
                screen = TestHost.Execute("wait 0.1", "show");
            }
            Assert.Contains("Title \"The download failed.\"\n    Content \"The remote server returned an error: (404) Not Found.\"", screen);
            // OK only closes the failure dialog. The program keeps running instead of quitting as
            // it does after a good download.
            Assert.DoesNotContain("The download failed.", TestHost.Execute("click OK", "show"));
            Assert.False(Application.QuitRequested);
        }
    }
}
