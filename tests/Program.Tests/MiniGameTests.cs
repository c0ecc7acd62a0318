/*
 * Drives the forklift (ChaChe) and crane (TaDiao) mini-games through the TestHost command language
 * and checks the text, objects and audio they show. Each test starts with FreshData, launches a
 * scene with Run and then feeds further input with Execute, which continues from the state the
 * previous call left. Command strings such as "axis", "wait", "click", "hold" and "show" are
 * played in order, and "show" appends a dump of the visible UI to the returned screen text. Two
 * helpers build command sequences: HookMove for crane moves, and OpenPort, which enters the
 * editor's Port venue to reach the games from their models.
 */
using System.Collections.Generic;
using ElraVex;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class MiniGameTests
    {
        /// <summary>
        /// From the stack 5 ahead of the forklift: pick up (down lever), back up, turn right, drive to
        /// the truck 5 to the right and unload (up lever), then back to the start facing the stack.
        /// </summary>
        static readonly string[] BoxRun =
        {
            "axis Vertical 1", "wait 2", "axis Vertical 0", "click f_DownCaoZongGan", "wait 1",
            "axis Vertical -1", "wait 2", "axis Vertical 0", "axis Horizontal 1", "wait 1.76", "axis Horizontal 0",
            "axis Vertical 1", "wait 2", "axis Vertical 0", "click f_UpCaoZongGan", "wait 1",
            "axis Vertical -1", "wait 2", "axis Vertical 0", "axis Horizontal -1", "wait 1.76", "axis Horizontal 0",
        };

        [Fact]
        public void ForkliftLoadsFiveBoxesAndTheTruckLeaves()
        {
            TestHost.FreshData();
            // Before any box is picked up, the up lever is pressed right after Start, so the game
            // answers with the "too far" tip that the asserts below expect.
            string screen = TestHost.Run("ChaChe", "show", "click f_GuideBtn", "click f_UpCaoZongGan", "show", "wait 1");
            Assert.Contains("f_ControlTips [image]", screen);
            Assert.Contains("f_GuideBtnText \"Guide\"", screen);
            Assert.Contains("f_TipText \"Too far from the target.\"", screen);
            Assert.True(GameObject.Find("f_BackAudioSource").GetComponent<AudioSource>().isPlaying);

            // BoxRun[0..3] drives forward onto the stack and pulls the down lever, which starts
            // loading the first box.
            screen = TestHost.Execute(BoxRun[0], BoxRun[1], BoxRun[2], BoxRun[3], "show");
            Assert.Contains("f_TipText \"Loading a box...\"", screen);
            // Once the down lever is pulled, the stack's first child box is hidden because the
            // forklift now carries it.
            Assert.False(GameObject.Find("GetBox").transform.GetChild(0).gameObject.activeSelf);
            // GetRange(4, 11) takes BoxRun[4..14]: wait, back up, turn right, drive to the truck
            // and push the up lever; the extra 3.1 s lets the unload finish before the screen is
            // read.
            var unload = new List<string>(BoxRun).GetRange(4, 11);
            unload.Add("wait 3.1");
            unload.Add("show");
            screen = TestHost.Execute(unload.ToArray());
            Assert.Contains("f_TipText \"Loaded 1 box(es)\\n4 box(es) still to load onto the truck\"", screen);
            Assert.True(GameObject.Find("YunShuChe/PutBox/Box1").activeSelf);
            // BoxRun[15..21] returns to the start facing the stack, completing the first of five
            // full runs.
            TestHost.Execute(new List<string>(BoxRun).GetRange(15, BoxRun.Length - 15).ToArray());
            // Three full runs bring the count to four boxes; the fifth is done by hand below so
            // the end state can be checked before the return leg.
            for (int i = 0; i < 3; i++)
            {
                TestHost.Execute(BoxRun);
            }
            Transform truck = GameObject.Find("YunShuChe").transform;
            TestHost.Execute(new List<string>(BoxRun).GetRange(0, 15).ToArray());
            screen = TestHost.Execute("wait 3.1", "show");
            Assert.True(GameObject.Find("YunShuChe/PutBox/Box5").activeSelf);
            Assert.Contains("f_TipText \"Mission complete: all the boxes are on the truck!\"", screen);
            // After the fifth box the truck starts driving away along x.
            Assert.True(truck.position.x > 5.5f);
            TestHost.Execute("wait 3");
            // Three more seconds later the truck object is deactivated.
            Assert.False(truck.gameObject.activeSelf);

            screen = TestHost.Execute("click BackBtn", "wait 1", "show");
            Assert.StartsWith("== WorkSpace ==", screen);
        }

        /// <summary>
        /// Moves the crane's hook from one place to another over 104 frames (each axis command runs 2).
        /// </summary>
        static string[] HookMove(Vector3 from, Vector3 to)
        {
            // The axis value is the distance divided by 20.8, so moving x from 0 to 10 sends 10 /
            // 20.8 ≈ 0.4808; Invariant keeps a dot as the decimal separator whatever the culture.
            return new[] { System.FormattableString.Invariant($"axis Horizontal {(to.x - from.x) / 20.8f}"),
                System.FormattableString.Invariant($"axis Vertical {(to.z - from.z) / 20.8f}"), "wait 2", "axis Horizontal 0", "axis Vertical 0" };
        }

        [Fact]
        public void CraneIsPlayedThroughTenContainersToTheEnd()
        {
            TestHost.FreshData();
            // Movement and grab input sent before the guide button is pressed must be ignored,
            // which the hook's unchanged start position checks.
            string screen = TestHost.Run("TaDiao", "show", "axis Horizontal 1", "hold Space", "wait 0.5", "axis Horizontal 0", "release Space");
            Transform hook = GameObject.Find("DiaoGou").transform;
            Assert.Equal(new Vector3(0, 10, 0), hook.position);
            screen += TestHost.Execute("click f_guideBtn", "show");
            Assert.Contains("f_guideBtnText \"Start\"", screen);
            Assert.Contains("f_controlTipsText [image]", screen);
            AudioSource music = GameObject.Find("TaDiaoAudioSourceManager").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            // LastIndexOf("==") cuts the screen down to the last "show", where the control tips
            // are already gone.
            Assert.DoesNotContain("f_controlTipsText", screen.Substring(screen.LastIndexOf("==")));

            string[] tips = { "The container reached the ship!", "The container left the safe range!", "The container was destroyed!" };
            // Drop x per outcome: 10 lands on the ship, -28 leaves the safe range and 0 destroys
            // the container.
            float[] dropX = { 10, -28, 0 };
            // Five 0s, three 1s and two 2s, matching the totals in the final game-over text.
            int[] outcomes = { 0, 1, 2, 0, 0, 1, 0, 1, 2, 0 };
            for (int i = 0; i < 10; i++)
            {
                Vector3 box = GameObject.Find("Container" + (i + 1)).transform.position;
                // Move the hook over the container, hold Space for 2 s to hook it, then carry it
                // to the outcome's x at height 0 while keeping its z.
                var commands = new List<string>(HookMove(hook.position, box)) { "hold Space", "wait 2", "release Space" };
                commands.AddRange(HookMove(box, new Vector3(dropX[outcomes[i]], 0, box.z)));
                // Space releases the container and 1.5 s lets the result appear before the second
                // "show".
                commands.AddRange(new[] { "show", "key Space", "wait 1.5", "show" });
                screen = TestHost.Execute(commands.ToArray());
                // The tenth container ends the game, so its screen shows the game-over summary
                // instead of a per-container tip.
                if (i < 9)
                {
                    Assert.Contains("f_tipsText \"" + tips[outcomes[i]] + "\"", screen);
                }
            }
            Assert.Contains("f_tipsText \"Game over: mission accomplished!\\n5 container(s) delivered\\n3 container(s) lost out of range\\n2 container(s) destroyed\"", screen);
            // The summary is still visible 4.5 s later but is gone after a further 0.5 s.
            Assert.Contains("f_tipsText \"Game over", TestHost.Execute("wait 4.5", "show"));
            Assert.DoesNotContain("f_tipsText", TestHost.Execute("wait 0.5", "show"));

            // After the game ends, the guide button is back to "Start" and the background music
            // has stopped.
            screen = TestHost.Execute("click f_guideBtn", "show");
            Assert.Contains("f_guideBtnText \"Start\"", screen);
            Assert.False(music.isPlaying);
            screen = TestHost.Execute("click BackBtn", "wait 1", "show");
            Assert.StartsWith("== WorkSpace ==", screen);
        }

        [Fact]
        public void ForkliftWaitsWhileTheTipsShowAndLeversAlternate()
        {
            TestHost.FreshData();
            // Before Start is clicked, driving and lever clicks have no effect: no tip appears and
            // the forklift stays at z = 0.
            string screen = TestHost.Run("ChaChe", "axis Vertical 1", "wait 1", "axis Vertical 0", "click f_UpCaoZongGan", "show");
            Assert.DoesNotContain("f_TipText", screen);
            Assert.Equal(0f, GameObject.Find("ChaChe").transform.position.z);

            // The first up-lever click shows the "too far" tip, which is gone after the 1 s wait;
            // a second up-lever click in a row shows nothing, because the levers must alternate.
            screen = TestHost.Execute("click f_GuideBtn", "click f_UpCaoZongGan", "wait 1", "click f_UpCaoZongGan", "show");
            Assert.DoesNotContain("f_TipText", screen);
            // Switching to the down lever is accepted again and brings the tip back.
            Assert.Contains("f_TipText \"Too far from the target.\"", TestHost.Execute("click f_DownCaoZongGan", "show"));

            screen = TestHost.Execute("click f_GuideBtn", "show");
            Assert.Contains("f_GuideBtnText \"Start\"", screen);
            Assert.False(GameObject.Find("f_BackAudioSource").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void CraneFailsBelowFiveAndCountsEachContainerOnce()
        {
            TestHost.FreshData();
            TestHost.Run("TaDiao", "click f_guideBtn");
            Transform first = GameObject.Find("Container1").transform;
            // Container1 is placed in the delivery position for 0.1 s and then moved out of range,
            // so the final tally shows whether it was counted once or twice.
            first.position = new Vector3(10, 1.4f, 0);
            TestHost.Execute("wait 0.1");
            first.position = new Vector3(0, 5, 40);
            for (int i = 2; i <= 10; i++)
            {
                // Containers 2–4 are delivered and 5–10 end out of range, giving 4 delivered,
                // fewer than five, so the game reports failure.
                GameObject.Find("Container" + i).transform.position = i <= 4 ? new Vector3(10, 1.4f, 0) : new Vector3(0, 5, 40);
                TestHost.Execute("wait 0.1");
            }
            Assert.Contains("f_tipsText \"Game over: mission failed!\\n4 container(s) delivered\\n6 container(s) lost out of range\\n0 container(s) destroyed\"", TestHost.Execute("show"));
        }

        /// <summary>
        /// The port venue in the editor, with the forklift and crane that its background holds
        /// placed as it loads (the asset-bundle stand-in gives blank models).
        /// </summary>
        static string OpenPort(params string[] commands)
        {
            // OpenPort bypasses TestHost.Run and resets Host and EngineLoop itself so it can set
            // the venue name and camera before WorkSpace loads.
            TestHost.FreshData();
            Host.Init();
            EngineLoop.Reset();
            TA_EditorApplication.CurrentVenueName = "Port";
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 15, -40);
            SceneManager.LoadScene("WorkSpace");
            // One frame lets the scene's start-up code run before the commands play.
            Host.Step(1);
            return TestHost.Execute(commands);
        }

        [Fact]
        public void EditorModelsOpenTheirGames()
        {
            // Two seconds give the venue time to place its models before the forklift model is
            // clicked.
            string screen = OpenPort("wait 2", "click Chache", "show");
            Assert.Contains("WorldChacheDialogCanvas\n  DialogTemplate\n    Title \"小游戏\"", screen);
            screen = TestHost.Execute("click 进入游戏", "wait 0.5", "show");
            Assert.Contains("f_GuideBtnText \"Start\"", screen);

            OpenPort("wait 2");
            // With the camera 200 units back, clicking the crane cab opens no dialog.
            TA_SceneCamera.Instance.transform.position = new Vector3(0, 15, -200);
            Assert.DoesNotContain("DialogTemplate", TestHost.Execute("click Jiashishi", "show"));
            TA_SceneCamera.Instance.transform.position = new Vector3(0, 15, -40);
            // Clicking the boom shows a world-space name label instead of the game dialog.
            Assert.Contains("WorldTextCanvas\n    Text \"起重臂\"", TestHost.Execute("click Qizhongbi", "show"));
            // A later click on the cab replaces that label with the crane's dialog.
            screen = TestHost.Execute("wait 0.1", "click Jiashishi", "show");
            Assert.DoesNotContain("起重臂", screen);
            Assert.Contains("WorldTadiaoDialogCanvas\n  DialogTemplate", screen);
            screen = TestHost.Execute("click 进入游戏", "wait 0.5", "show");
            Assert.Contains("f_guideBtnText \"Start\"", screen);
        }
    }
}
