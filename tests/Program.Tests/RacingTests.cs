using System.IO;
using System.Linq;
using ElraVex;
using EvraNor;
using EvraNor.VMSerializer;
using Server;
using Start;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using ZXing;

namespace Program.Tests
{
    /// <summary>
    /// The racing game in scene ITEC (jobs E1-E7), against the server replacement.
    /// </summary>
    public class RacingTests
    {
        /// <summary>
        /// Logs in as LoginPanel does (TA_ProjectManager keeps the session cookie), then loads
        /// scene ITEC as the world map's LoadCarScene does and waits for the server's replies.
        /// </summary>
        static BusinessServer EnterItec(string user = "teacher", string password = "xyz98765")
        {
            // The data folder and server come first, so the login and the scene read the new
            // PROGRAM_DATA and the freshly written server address; Host.Init and EngineLoop.Reset
            // then begin a new program run.
            TestHost.FreshData();
            BusinessServer server = TestHost.StartServer();
            Host.Init();
            EngineLoop.Reset();
            // A new program run: no venue has been entered yet.
            TA_EditorApplication.CurrentVenueName = string.Empty;
            // A fixed seed makes anything drawn from Unity's Random repeat from run to run, such
            // as the AI traffic the race tests count and collide with.
            Random.InitState(7);
            TA_ProjectManager manager = TA_ProjectManager.Instance;
            bool done = false;
            // The reply arrives only as the host steps, so the callback just records it and raises
            // done for the loop below.
            BusinessAPI.checkLogin(user, password, BusinessAPI.MY_PLATFORM, r =>
            {
                // What ClientLoginManager.LoginData keeps of a login.
                manager.curLogState = ElraVex.LogState.Login;
                manager.CurLoginData = r;
                done = true;
            });
            // Steps at most 100 times; if the reply never comes the scene still loads, and later
            // assertions fail instead of the test hanging.
            for (int i = 0; i < 100 && !done; i++)
            {
                Host.Step(1);
            }
            SceneManager.LoadScene("ITEC");
            // One second of waiting lets the scene's start-up requests to the server come back
            // before the test reads the screen.
            Host.Wait(1f);
            return server;
        }

        /// <summary>
        /// The index picks a root from UIMgr's array and casts it, so a wrong index or type throws
        /// InvalidCastException rather than returning null.
        /// </summary>
        static T Screen<T>(int index) where T : UINode
        {
            return (T)UIMgr.Instance.arrUIRoot[index];
        }

        /// <summary>
        /// Garage → Start (a first race, without Tuning: the car has the shipped default parts'
        /// stats) → the 5 s countdown; true when the race has begun.
        /// </summary>
        static bool StartRace()
        {
            // The wait of 5.02 s runs just past the 5 s countdown, so bInput reads true only once
            // the race has actually begun.
            TestHost.Execute("click m_button_EnterRace", "click m_UIButton_Start", "wait 5.02");
            return CGameMgr.Instance.bInput;
        }

        /// <summary>
        /// Runs until the result screen opens (or the time is up).
        /// </summary>
        static void RaceUntilResult(float seconds)
        {
            // Counts 50 steps per second, so 30 s allows at most 1500 steps; the loop stops as
            // soon as the result screen at index 2 is active.
            for (int i = 0; i < seconds * 50 && !Screen<UINode_ResultInfo>(2).gameObject.activeSelf; i++)
            {
                Host.Step(1);
            }
            // Two more steps after the result screen opens let its content and any request it
            // triggers settle before the test reads them.
            Host.Step(2);
        }

        /// <summary>
        /// The car's program, as a saved program hands it back: "when start" then the given blocks.
        /// </summary>
        static void CarProgram(string blocks)
        {
            // The actor is found through its CarProgramManager component, so the scene must hold
            // exactly the player car's program manager.
            TA_Actor actor = Object.FindObjectOfType<CarProgramManager>().GetComponent<TA_Actor>();
            // With Accelerate as blocks, the text becomes a root holding one WhenStart whose
            // children are that single speed block; the environment's actions are replaced
            // outright, not appended to.
            VM.instance.GetEnv(actor).actions = Serializer.Deserialize("{\"t\":\"\",\"c\":[{\"t\":\"WhenStart\",\"c\":[" + blocks + "]}]}", actor);
        }

        /// <summary>
        /// A speed block with ratio 100, used by the race tests as a program that only accelerates.
        /// </summary>
        const string Accelerate = "{\"t\":\"CarSetSpeedAction\",\"f\":{\"ratio\":100}}";

        [Fact]
        public void E1_SessionStartShowsTheGradeMenuFilledFromTheServer()
        {
            EnterItec("student", "abc12345");
            string screen = TestHost.Execute("show");

            // The total race distance comes from the loaded tables and is checked before any
            // screen text.
            Assert.Equal(600f, CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_TotalRaceDis));
            Assert.Contains("m_text_title \"Competition centre\"", screen);
            Assert.Contains("m_INtext_totalGrade \"0\"", screen);
            Assert.Contains("m_INtext_cityRace_ScoreInfo \"Races finished: 0\"", screen);
            Assert.Contains("head_statusDesc1 \"In progress\"", screen);
            Assert.Contains("m_INtext_hotCompetition_Content \"The car race is open.\\nQuiz round two starts next week.\"", screen);
            Assert.Contains("m_Text_UserName \"lilei\"", screen);
            // The two leading spaces match an indented MainMenu node in the printed tree, so this
            // checks that the garage screen is not open.
            Assert.DoesNotContain("  MainMenu", screen);
            Assert.True(CGameMgr.Instance.Guider);
            Assert.True(CGameMgr.Instance.Matching);
            TestHost.StopServer();
        }

        [Fact]
        public void E2_GradeMenuButtonsGuideAndNews()
        {
            BusinessServer server = EnterItec("student", "abc12345");
            // The first-time guide: five steps, then the race button is the way on.
            string screen = TestHost.Execute("click m_ButtonNext", "show");
            Assert.Contains("m_TextInfoTitle \"Total score\"", screen);
            // Five more Next clicks close the guide; objGuider stays in the tree while
            // m_ButtonNext is gone.
            screen = TestHost.Execute("click m_ButtonNext", "click m_ButtonNext", "click m_ButtonNext", "click m_ButtonNext", "click m_ButtonNext", "show");
            Assert.DoesNotContain("m_ButtonNext", screen);
            Assert.Contains("objGuider", screen);

            TestHost.Execute("click m_button_enterQues");
            UINode_GradeMenu grade = Screen<UINode_GradeMenu>(3);
            Assert.Equal("http://game.zalnolor.example/game/start?lang=en", grade.webView.Url);
            Assert.Contains(grade.webView.Cookies, c => c.Value.StartsWith("session="));
            TestHost.Execute("click homePage", "click m_button_viewRanking");
            Assert.Equal("http://galleno.example/portal/game/ranking", Application.LastOpenedUrl);

            // Counts news requests already made, so the check below needs exactly one more after
            // about 30 s of polling.
            int news = server.Log.Count(l => l.StartsWith("GET /game/match/news_json"));
            TestHost.Execute("wait 30.5");
            Assert.Equal(news + 1, server.Log.Count(l => l.StartsWith("GET /game/match/news_json")));

            screen = TestHost.Execute("click m_Button_UserInfo", "show");
            Assert.Contains("m_UIInput_NickName [input \"lilei\"]", screen);
            Assert.DoesNotContain("GradeMenu", screen);
            // Cancel closes the profile, and the half-second wait lets the grade menu come back
            // before it is printed.
            screen = TestHost.Execute("click m_UIButton_Cancel", "wait 0.5", "show");
            Assert.Contains("GradeMenu", screen);

            // During the guide the race button goes straight into a race.
            screen = TestHost.Execute("click m_button_EnterRace", "show");
            Assert.Contains("GameInfo", screen);
            TestHost.StopServer();
        }

        [Fact]
        public void E2_BackToTheWorldButtonOpensTheWorldMap()
        {
            EnterItec();
            Assert.Contains("== WorldMap ==", TestHost.Execute("click m_button_backWorld", "wait 1.5", "show"));
            TestHost.StopServer();
        }

        [Fact]
        public void E2_EnterRaceOpensTheGarageAfterTheGuide()
        {
            EnterItec();
            string screen = TestHost.Execute("click m_button_EnterRace", "show");
            Assert.Contains("  MainMenu", screen);
            Assert.DoesNotContain("GradeMenu", screen);
            Assert.Contains("m_textIntroduce \"Tip: click Start to enter the race.\"", screen);
            // Escape in the garage asks the application to quit; QuitRequested records that
            // request.
            TestHost.Execute("key Escape");
            Assert.True(Application.QuitRequested);
            TestHost.StopServer();
        }

        [Fact]
        public void E3_GarageSwapsPartsMovesSlidersAndSnapsBlocks()
        {
            EnterItec();
            // View opens the parts; Part2 then PartDetail2 fits the second tyre model, and every
            // wheel's clone name shows that it was swapped.
            TestHost.Execute("click m_button_EnterRace", "click m_UIButton_View", "click Part2/m_UIButton_Self", "click PartDetail2/m_ButtonSelf");
            CCombineCar car = CGameMgr.Instance.pCarModel;
            Assert.All(car.objShoes, s => Assert.Equal("Tyre_2(Clone)", s.name));
            TestHost.Execute("click Part1/m_UIButton_Self", "click PartDetail3/m_ButtonSelf");
            Assert.Equal("Chassis_3(Clone)", car.objChassis.name);
            Assert.Contains(Analytics.SentEvents, e => e.Key == "change tyres");

            // Change with the third detail updates the stat texts and sliders; the expected values
            // follow from the part data.
            string screen = TestHost.Execute("click m_UIButton_Change", "click PartDetail3/m_ButtonSelf", "show");
            Assert.Contains("m_TextMaxSpeedNum \"230KM/h\"", screen);
            Assert.Contains("m_SliderAcce [slider 0.35]", screen);
            Assert.Contains("m_SliderControl [slider 0.8]", screen);

            screen = TestHost.Execute("click m_UIButton_Code", "click Blockly_Action", "drag SpeedUp objOperateArea",
                "drag Brake SpeedUp(Clone)/BaseEventArea", "show");
            // The printed tree's line endings are normalised to \n, so the nested layout matches
            // on any platform.
            Assert.Contains("SpeedUp(Clone) [button]\n          Text \"SpeedUp\"\n          Brake(Clone) [button]", screen.Replace("\r", ""));
            TestHost.StopServer();
        }

        [Fact]
        public void E3_AValueSlotTakesOnlyValuesAndShrinksBackWhenEmptied()
        {
            EnterItec();
            TestHost.Execute("click m_button_EnterRace", "click m_UIButton_Code", "click Blockly_Var", "drag Speed objOperateArea",
                "click Blockly_Judge", "drag RedLight Speed(Clone)/VJEventArea", "drag RedLight(Clone) objOperateArea");
            // An action block does not fit the value slot; the next one snaps right under the block.
            TestHost.Execute("click Blockly_Action", "drag SpeedUp Speed(Clone)/VJEventArea", "drag Brake Speed(Clone)/BaseEventArea");
            Transform speed = GameObject.Find("Speed(Clone)").transform;
            // SpeedUp stays a child of the code root, which shows that the value slot refused the
            // action block.
            Assert.Equal("tranCodeRoot", GameObject.Find("SpeedUp(Clone)").transform.parent.name);
            // Brake snaps 50 units under the Speed block, checked to three decimal places.
            Assert.Equal(speed.position.y - 50f, GameObject.Find("Brake(Clone)").transform.position.y, 3);
            TestHost.StopServer();
        }

        [Fact]
        public void E3_E4_PauseEndsTheRaceAndTheGarageTutorialRuns()
        {
            BusinessServer server = EnterItec("student", "abc12345");
            TestHost.Execute("click m_button_EnterRace", "wait 5.2");
            Assert.True(CGameMgr.Instance.bInput);
            string screen = TestHost.Execute("click m_ButtonPause", "show");
            // Pausing stops time outright; confirming below must restore the time scale to 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("m_TextConfirmContent \"End this race and go back to the garage?\"", screen);

            screen = TestHost.Execute("click m_ButtonConfirm", "show");
            Assert.Equal(1f, Time.timeScale);
            // Ending the race turns off input and removes every AI car.
            Assert.False(CGameMgr.Instance.bInput);
            Assert.Empty(Object.FindObjectsOfType<CAICar>());
            Assert.Contains("m_TextInfoTitle \"Welcome to the garage!\"", screen);
            screen = TestHost.Execute("click m_ButtonNext", "show");
            Assert.Contains("m_TextInfoTitle \"Write the car's program in the code panel.\"", screen);
            Assert.Contains("objPanelCode", screen);
            // Four more Next clicks plus a short wait finish the garage tutorial; it reports the
            // end to the server and clears the Guider flag.
            screen = TestHost.Execute("click m_ButtonNext", "click m_ButtonNext", "click m_ButtonNext", "click m_ButtonNext", "wait 0.2", "show");
            Assert.DoesNotContain("objGuider", screen);
            Assert.Contains("GET /game/match/updateFirst_json", server.Log);
            Assert.False(CGameMgr.Instance.Guider);
            TestHost.StopServer();
        }

        [Fact]
        public void E4_E5_ReachingTheFinishWinsAndShowsTheServersResult()
        {
            BusinessServer server = EnterItec();
            CarProgram(Accelerate);
            Assert.True(StartRace());
            // With seed 7, the first wave holds between five and eight AI cars.
            Assert.InRange(Object.FindObjectsOfType<CAICar>().Length, 5, 8);
            // An empty road, where a program that only accelerates gets through.
            CGameMgr.Instance.ClearAllAICar();
            string hud = TestHost.Execute("wait 3", "show");
            // After 3 s of full acceleration, the speed, time and progress texts are checked as
            // printed.
            Assert.Contains("m_TextSpeed \"61 km / h\"", hud);
            Assert.Contains("m_TextRaceTime \"00:03.0", hud);
            Assert.Contains("m_TextProgress \"Progress 4%\"", hud);
            // The camera follows 6 units behind the player along z.
            Assert.Equal(CGameMgr.Instance.pMainPlayer.transform.position.z - 6f, Camera.main.transform.position.z, 3);

            RaceUntilResult(30f);
            // The finish posts the race result; the rank and score on screen come from the
            // server's reply.
            Assert.Contains(server.Log, l => l == "POST /game/match/updateCarResult_json");
            string screen = TestHost.Execute("show");
            Assert.Contains("m_TextTitle \"You reached the finish!\"", screen);
            Assert.Contains("m_TextRankInf \"Rank 1, score ", screen);
            Assert.Contains("objWinResult", screen);

            // Each share button shows the QR code of the server's share address.
            TestHost.Execute("click m_ButtonWechat");
            // The share button fills the result screen's QR image, and its texture is read back at
            // 512 pixels wide.
            Texture2D code = Screen<UINode_ResultInfo>(2).m_Ima2DCode.texture as Texture2D;
            Assert.Equal(512, code.width);
            Assert.StartsWith("http://competition.example/share?user=1002", Decode(code));

            // Back in the garage the grade menu shows the new rank and score.
            screen = TestHost.Execute("click m_ButtonConfirm", "click m_ButtonGrade", "wait 0.5", "show");
            Assert.Contains("m_INtext_cityRace_carRank \"1\"", screen);
            Assert.Contains("m_INtext_cityRace_ScoreInfo \"Races finished: 1\"", screen);
            TestHost.StopServer();
        }

        /// <summary>
        /// Reads the QR code in the texture (through its image file: 8-bit RGBA rows, top row first).
        /// </summary>
        static string Decode(Texture2D texture)
        {
            // Reads a big-endian 32-bit length from bytes 33 to 36 of the encoded image, then
            // inflates that many bytes starting at byte 41.
            byte[] png = texture.EncodeToJPG();
            int length = (png[33] << 24) | (png[34] << 16) | (png[35] << 8) | png[36];
            var rows = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(new MemoryStream(png, 41, length), System.IO.Compression.CompressionMode.Decompress))
            {
                z.CopyTo(rows);
            }
            byte[] data = rows.ToArray();
            int w = texture.width, h = texture.height;
            // Builds one gray byte per pixel for the barcode reader's Gray8 format.
            byte[] pixels = new byte[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    // Each row is w*4+1 bytes long, for example 2049 at width 512; the +1 skips
                    // the row's leading byte, and x*4 takes the first byte of each 4-byte pixel.
                    pixels[y * w + x] = data[y * (w * 4 + 1) + 1 + x * 4];
                }
            }
            var source = new RGBLuminanceSource(pixels, w, h, RGBLuminanceSource.BitmapFormat.Gray8);
            // Returns null when no code is found, and the assertion that called it then fails.
            return new BarcodeReaderGeneric().Decode(source)?.Text;
        }

        [Fact]
        public void E4_HittingAnAICarLoses()
        {
            EnterItec();
            CarProgram(Accelerate);
            Assert.True(StartRace());
            RaceUntilResult(30f);
            string screen = TestHost.Execute("show");
            Assert.Contains("m_TextTitle \"You hit a car!\"", screen);
            Assert.Contains("objLoseResult", screen);

            // A second round: its result brings a new QR code, and the one before is released.
            Texture2D first = Screen<UINode_ResultInfo>(2).encoded;
            TestHost.Execute("click m_ButtonConfirm", "click m_UIButton_Start", "wait 5.02");
            RaceUntilResult(30f);
            Assert.Contains("m_TextTitle \"You hit a car!\"", TestHost.Execute("show"));
            // Unity's overloaded == reports a destroyed object as null, so this holds once the
            // texture has been destroyed, even though the reference still exists.
            Assert.True(first == null);
            TestHost.StopServer();
        }

        [Fact]
        public void E4_WhenTheWaveIsGoneALightAppearsAndRunningTheRedLoses()
        {
            EnterItec();
            Assert.True(StartRace());
            // The car waits while the wave drives to the finish; then a light stands ahead.
            for (int i = 0; i < 100 * 50 && CGameMgr.Instance.trafficLights.Count == 0; i++)
            {
                Host.Step(1);
            }
            Assert.Empty(Object.FindObjectsOfType<CAICar>());
            Assert.True(CGameMgr.Instance.IsRedLight());
            // The light stands about 80 m ahead, within 79 to 81.
            Assert.InRange(CGameMgr.Instance.GetNextTrafficLightDis(), 79f, 81f);
            // Then it goes (what the car's speed block calls).
            CGameMgr.Instance.SetSpeedUpRate(1f);
            RaceUntilResult(20f);
            Assert.Contains("m_TextTitle \"You ran a red light!\"", TestHost.Execute("show"));
            TestHost.StopServer();
        }

        /// <summary>
        /// An AI vehicle of TBL/AICarData set on the road as CGameMgr.CreateAICar sets it.
        /// </summary>
        static CAICar AICar(int id, EM_RaceState lane, float z)
        {
            // Model path, type, acceleration, top speed and sideways speed all come from the AI
            // car table row with that id.
            CTBLInfo.CAICarData data = CTBLInfo.Inst.GetAICarData(id);
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(data.strModelPath));
            // The normal lane sits at x 1.8 and the fast lane at x -1.8.
            go.transform.position = new Vector3(lane == EM_RaceState.emRS_Normal ? 1.8f : -1.8f, 0f, z);
            CAICar car = go.GetComponent<CAICar>();
            car.InitData(lane, data.emType, data.fAcceleration, data.fMaxSpeed, data.fHorSpeed);
            return car;
        }

        [Fact]
        public void E4_AnAICarBehindASlowerTruckBrakesAndKeepsBehindIt()
        {
            EnterItec();
            // A car (14 m/s) behind a truck (10 m/s), with a truck beside that one in the fast lane.
            CAICar car = AICar(3, EM_RaceState.emRS_Normal, 1000f);
            CAICar truck = AICar(2, EM_RaceState.emRS_Normal, 1025f);
            AICar(2, EM_RaceState.emRS_Fast, 1025f);
            // For 20 s of steps, the car must stay more than 6 m behind the truck at every step.
            for (int i = 0; i < 20 * 50; i++)
            {
                Host.Step(1);
                Assert.True(car.transform.position.z < truck.transform.position.z - 6f);
            }
            TestHost.StopServer();
        }

        [Fact]
        public void E6_ProfileIsFilledFromTheServerAndTheIconIsSaved()
        {
            BusinessServer server = EnterItec();
            string screen = TestHost.Execute("click m_button_EnterRace", "click m_UIButton_UserInfo", "show");
            Assert.Contains("m_UIInput_Birthday [input \"1990-06-01\"]", screen);
            Assert.Contains("m_UIInput_Group [input \"Primary school\"]", screen);
            Assert.Contains("m_ImageUnlock [image]", screen);
            // The lock button toggles once per click, however often the screen was opened.
            screen = TestHost.Execute("click m_Button_Lock", "show");
            Assert.Contains("m_ImageLock [image]", screen);

            screen = TestHost.Execute("click m_UIButton_Icon", "show");
            // The icon panel lists Icon6 but not Icon7.
            Assert.Contains("Icon6", screen);
            Assert.DoesNotContain("Icon7", screen);
            TestHost.Execute("click Icon3/m_ButtonSelf", "wait 0.5");
            // Choosing an icon posts the profile update and closes the icon panel.
            Assert.Contains("POST /client/student/update_json", server.Log);
            Assert.DoesNotContain("objPanelIcon", TestHost.Execute("show"));
            TestHost.StopServer();
        }

        [Fact]
        public void E7_FailureAndSuccessScreensLeadBackToTheGarage()
        {
            EnterItec();
            TestHost.Execute("click m_button_EnterRace");
            // Index 5 is shown directly and cast to the failure screen, so its data can be filled
            // without playing a race.
            UIMgr.Instance.ShowUI((EM_UINode)5, true);
            ((UINode_Failure)UIMgr.Instance.arrUIRoot[5]).setFailureData("01:02:03", "00:58:10", "You hit a car!");
            string screen = TestHost.Execute("wait 0.1", "show");
            Assert.Contains("m_INText_failureInfo \"You hit a car!\"", screen);
            // The first failure button leads to Tuning and closes the failure screen; the second
            // below opens the code panel.
            screen = TestHost.Execute("click m_button_Performance_assembly", "show");
            Assert.DoesNotContain("Failure", screen);
            Assert.Contains("m_UILabel_Title \"Tuning\"", screen);

            UIMgr.Instance.ShowUI((EM_UINode)5, true);
            screen = TestHost.Execute("click m_button_Programming_debugging", "show");
            Assert.Contains("objPanelCode", screen);

            // Index 6 is the success screen, filled the same way; share shows its share buttons,
            // and confirm returns to the garage.
            UIMgr.Instance.ShowUI((EM_UINode)6, true);
            ((UINode_SuccessInfo)UIMgr.Instance.arrUIRoot[6]).setSuccessData("00:20:00", "00:19:00", "Well done");
            screen = TestHost.Execute("wait 0.1", "click m_button_share", "show");
            Assert.Contains("m_button_shareQqSpace [button]", screen);
            Assert.Contains("m_text_successInfo \"Well done\"", screen);
            screen = TestHost.Execute("click m_button_confirm", "show");
            Assert.DoesNotContain("SuccessInfo", screen);
            Assert.Contains("  MainMenu", screen);
            TestHost.StopServer();
        }
    }
}
