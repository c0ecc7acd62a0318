/*
 * Runs the scene editor in the WorkSpace scene and checks the scene graph, files in the data
 * folder and the text that "show" prints. Open sets the static venue fields that the scene reads
 * when it starts, then begins a run. NewProject makes the current project without any server by
 * handing the login manager a successful reply directly. Reopen loads that project from its folder
 * and moves to WorkSpace again, so saved state is checked after a real reload. There is no
 * constructor, so each test calls FreshData itself, and only C8 starts and stops a server.
 */
using System.IO;
using System.Linq;
using ElraVex;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The scene editor (WorkSpace): jobs C1-C12, begun behind the licence check as the world map's
    /// venue button does (venue name and camera position, then the scene).
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// These statics must be set before Run, because the scene reads them when it loads. The
        /// course item is empty here, and C11 sets a real one.
        /// </summary>
        static string Open(string venue, params string[] commands)
        {
            TA_EditorApplication.CurrentVenueName = venue;
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            TA_EditorApplication.m_currentCourseItem = new CourseItemJsonData();
            return TestHost.Run("WorkSpace", commands);
        }

        /// <summary>
        /// A logged-in user's new project in the data folder, made current as the world map makes
        /// the personal one.
        /// </summary>
        static string NewProject(string data)
        {
            // The reply has the shape of a successful login, status 200 with the seeded id 1001,
            // so the program counts as logged in without any request being sent.
            Object.FindObjectOfType<ClientLoginManager>().LoginData(new CheckLoginJsonClass { s = 200, data = new CheckLoginDataJsonClass { id = 1001 } });
            string dir = Path.Combine(data, "p1");
            TA_ProjectManager.Instance.OnCreate(dir, "p1");
            return dir;
        }

        /// <summary>
        /// The project opened again from its folder, as the world map opens one, and the venue entered again.
        /// </summary>
        static string Reopen(string dir, params string[] commands)
        {
            // The project is loaded and its path recorded before the transition, so WorkSpace
            // opens it. The 2 second wait lets the fade and the scene load finish before the
            // caller's commands.
            TA_ProjectManager.Instance.currentProject = TA_ProjectItem.LoadFromFile(dir);
            TA_EditorApplication.CurrentLoadedProjectPath = dir;
            FadeTransition.instance.transitionScene("WorkSpace");
            return TestHost.Execute(new[] { "wait 2" }.Concat(commands).ToArray());
        }

        static Transform Actor(string name)
        {
            // Only direct children of the scene root are searched, and the first match by name
            // wins. An actor parented under another actor, or one that is missing, gives null.
            return TA_SceneManager.Instance.sceneNodeGraphRoot.Cast<Transform>().FirstOrDefault(t => t.name == name);
        }

        static readonly string[] CtrlS = { "hold LeftControl", "key S", "release LeftControl" };

        /// <summary>
        /// In the Aquarium's default Animals category, item 1 is the turtle and item 0 the fish.
        /// The drop target is the scene view.
        /// </summary>
        const string DragTurtle = "drag ModelResourceTileView/Container/DefaultItem_1 SceneView";

        /// <summary>
        /// Picks a file in the open file dialog: its folder, its row, OK.
        /// </summary>
        static string[] PickFile(string path)
        {
            // The folder is typed into the crumbs field, the file's row is clicked by name, and
            // SaveButton serves as the dialog's OK.
            return new[] { "type DirectoryCrumbsField " + Path.GetDirectoryName(path), "click " + Path.GetFileName(path), "click SaveButton", "wait 0.5" };
        }

        [Fact]
        public void C1_VenueLoadsBackgroundAndSavedActors()
        {
            string data = TestHost.FreshData();
            Open("Aquarium", "wait 1");
            string dir = NewProject(data);
            // A turtle is added and moved by a drag, then saved. Its position is recorded before
            // the reload.
            TestHost.Execute("click ModelToggle", "wait 1", DragTurtle, "wait 1", "click MoveToggle", "drag moveObj/moveButton ModelToggle", "click SaveBtn");
            Vector3 moved = Actor("Turtle").position;

            Reopen(dir);

            Assert.Equal("oceanscene(Clone)", TA_SceneManager.Instance.SceneBgGO.name);
            // This shows the actor was really placed, so the equality after the reload means
            // something.
            Assert.NotEqual(Vector3.zero, moved);
            Assert.Equal(moved, Actor("Turtle").position);
            Assert.NotNull(Actor("Turtle").GetComponent<TA_Actor>());
        }

        [Fact]
        public void C2_BrowserListsByVenueTagSearchAndMine()
        {
            TestHost.FreshData();
            // The Aquarium opens the models on its Animals category. Ball belongs to another
            // venue's list and is not shown here.
            string screen = Open("Aquarium", "wait 1", "click ModelToggle", "wait 1", "show");
            Assert.Contains("CategoryCombobox [input \"Animals\"]", screen);
            Assert.Contains("Name \"Fish\"", screen);
            Assert.Contains("Name \"Turtle\"", screen);
            Assert.DoesNotContain("Ball", screen);

            // The search keeps only the names that contain what is typed.
            screen = TestHost.Execute("type ModelResView/SerachInputField Tur", "show");
            Assert.Contains("Name \"Turtle\"", screen);
            Assert.DoesNotContain("Name \"Fish\"", screen);

            // The second category in the list is the one that holds Coral.
            screen = TestHost.Execute("click ModelResView/CategoryButton", "click ModelResView/CategoryList/DefaultItem_1", "show");
            Assert.Contains("Name \"Coral\"", screen);

            screen = TestHost.Execute("click AudioToggle", "wait 1", "show");
            Assert.Contains("CategoryCombobox [input \"Nature\"]", screen);
            Assert.Contains("Name \"Bubbles\"", screen);
            Assert.DoesNotContain("Bell", screen);

            // The Mine tab opens on its Models category, the only one with an add button.
            screen = TestHost.Execute("click MineToggle", "wait 1", "show");
            Assert.Contains("CategoryCombobox [input \"Models\"]", screen);
            Assert.Contains("addButton [button]", screen);
        }

        [Fact]
        public void C3_DraggingAModelIntoTheSceneAddsAnActor()
        {
            TestHost.FreshData();
            string screen = Open("Aquarium", "wait 1", "click ModelToggle", "wait 1", DragTurtle, "wait 1", "show");
            Transform turtle = Actor("Turtle");
            Assert.NotNull(turtle);
            // The new actor is registered in the program's actor list and becomes the selection,
            // and the move and undo controls appear.
            Assert.Contains(turtle.GetComponent<TA_Actor>(), EvraNor.VM.instance.actorList);
            Assert.Equal(turtle.gameObject, TA_EditorSelection.activeGameObject);
            Assert.Contains("moveButton [button]", screen);
            Assert.Contains("UndoBtn [button]", screen);

            // A drop on a window other than the scene view adds nothing.
            TestHost.Execute("drag ModelResourceTileView/Container/DefaultItem_0 ProgramPlay", "wait 1");
            Assert.Null(Actor("Fish"));
        }

        [Fact]
        public void C4_ImportingAnObjMakesModelIconAndListEntry()
        {
            string data = TestHost.FreshData();
            string obj = Path.Combine(TestHost.NewFolder(), "cube.obj");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n");
            Open("Aquarium", "wait 1", "click MineToggle", "wait 1", "click addButton");
            TestHost.Execute(PickFile(obj));
            TestHost.Execute("click addButton");
            // The same file is imported twice. The second copy becomes cube2 because cube is
            // taken, and each one gets a model and icon file plus an entry in model.json.
            string screen = TestHost.Execute(PickFile(obj).Concat(new[] { "show" }).ToArray());

            Assert.True(File.Exists(Path.Combine(data, "Model", "cube", "model")));
            Assert.True(File.Exists(Path.Combine(data, "Model", "cube", "icon")));
            Assert.True(File.Exists(Path.Combine(data, "Model", "cube2", "model")));
            string list = File.ReadAllText(Path.Combine(data, "model.json"));
            Assert.Contains("\"cube\"", list);
            Assert.Contains("\"cube2\"", list);
            Assert.Contains("Name \"cube2\"", screen);

            // The search sees the names the items show.
            Assert.Contains("Name \"cube2\"", TestHost.Execute("type MineResView/SerachInputField cube", "show"));
            // The text without a closing quote matches any name that starts with cube.
            Assert.DoesNotContain("Name \"cube", TestHost.Execute("type MineResView/SerachInputField xyz", "show"));
        }

        [Fact]
        public void C5_ImportingAudioCopiesWavAndOggAndConvertsMp3()
        {
            string data = TestHost.FreshData();
            string folder = TestHost.NewFolder();
            // Short byte files are given the wav and ogg extensions, so they can be checked for a
            // byte-for-byte copy.
            File.WriteAllBytes(Path.Combine(folder, "beep.wav"), new byte[] { 82, 73, 70, 70, 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(folder, "song.ogg"), new byte[] { 79, 103, 103, 83, 4, 5 });
            File.WriteAllBytes(Path.Combine(folder, "tune.mp3"), SilentMp3(20));
            // The Mine list is moved to its second category before the three imports.
            Open("Aquarium", "wait 1", "click MineToggle", "wait 1",
                "click MineResView/CategoryButton", "click MineResView/CategoryList/DefaultItem_1");
            foreach (string name in new[] { "beep.wav", "song.ogg", "tune.mp3" })
            {
                TestHost.Execute("click addButton");
                TestHost.Execute(PickFile(Path.Combine(folder, name)));
            }
            string screen = TestHost.Execute("show");

            // The wav and ogg files are copied unchanged, under their names without the extension.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "beep.wav")), File.ReadAllBytes(Path.Combine(data, "Sound", "beep")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "song.ogg")), File.ReadAllBytes(Path.Combine(data, "Sound", "song")));
            // The mp3 is converted. The result starts with the RIFF tag and is longer than 44
            // bytes, which is the size of a canonical WAV header, so it holds sample data.
            byte[] wav = File.ReadAllBytes(Path.Combine(data, "Sound", "tune"));
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            Assert.True(wav.Length > 44);
            string list = File.ReadAllText(Path.Combine(data, "sound.json"));
            // Spaces are removed so the check does not depend on how the JSON is formatted. The
            // format names are stored under VenueName.
            Assert.Contains("\"VenueName\":\"WAV\"", list.Replace(" ", ""));
            Assert.Contains("\"VenueName\":\"OGGVORBIS\"", list.Replace(" ", ""));
            Assert.Contains("Name \"tune\"", screen);
        }

        /// <summary>
        /// MPEG-1 layer III frames (128 kbit/s, 44.1 kHz, mono) whose side information is all zero: silence.
        /// </summary>
        static byte[] SilentMp3(int frames)
        {
            var bytes = new System.Collections.Generic.List<byte>();
            for (int i = 0; i < frames; i++)
            {
                // 417 bytes is the length of an MPEG-1 layer III frame at these rates: 144 ×
                // 128000 / 44100 = 417.96, rounded down. Only the four header bytes are set, and
                // the rest stay zero.
                var frame = new byte[417];
                frame[0] = 0xFF;
                frame[1] = 0xFB;
                frame[2] = 0x90;
                frame[3] = 0xC4;
                bytes.AddRange(frame);
            }
            return bytes.ToArray();
        }

        [Fact]
        public void C6_MoveRotateScaleByDragWithUndoAndRedo()
        {
            TestHost.FreshData();
            Open("Aquarium", "wait 1", "click ModelToggle", "wait 1", DragTurtle, "wait 1");
            Transform turtle = Actor("Turtle");
            Vector3 start = turtle.position;

            // The drag toward ModelToggle moves the turtle across the ground, so its height stays
            // the same to 3 decimal places.
            TestHost.Execute("click MoveToggle", "drag moveObj/moveButton ModelToggle");
            Vector3 moved = turtle.position;
            Assert.NotEqual(start, moved);
            Assert.Equal(start.y, moved.y, 3);

            TestHost.Execute("click rotateObj/rotateToggle", "drag rotateObj/rotateToggle HelpBtn");
            Quaternion turned = turtle.rotation;
            Assert.NotEqual(Quaternion.identity, turned);

            // Clicking rotateToggle a second time turns rotation off before the scale handle is
            // dragged.
            TestHost.Execute("click rotateObj/rotateToggle", "drag scaleObj/scaleButton HelpBtn");
            Assert.True(turtle.localScale.x > 1.5f);

            // Ctrl+Z undoes only the last step, the scale. The two undo clicks then reverse the
            // rotation and the move, newest first.
            TestHost.Execute("hold LeftControl", "key Z", "release LeftControl");
            Assert.Equal(Vector3.one, turtle.localScale);
            TestHost.Execute("click UndoBtn", "click UndoBtn");
            Assert.Equal(start, turtle.position);
            Assert.Equal(Quaternion.identity, turtle.rotation);

            // The redo button restores the move and Ctrl+Y the rotation. The scale is left undone,
            // so it is not checked.
            TestHost.Execute("click RedoBtn", "hold LeftControl", "key Y", "release LeftControl");
            Assert.Equal(moved, turtle.position);
            Assert.Equal(turned, turtle.rotation);
        }

        [Fact]
        public void C7_SaveWritesTheSceneAndBackWithChangesAsksFirst()
        {
            string data = TestHost.FreshData();
            Open("Physics", "wait 1");
            // Ctrl+Shift+S saves as: the folder dialog, not the save dialog.
            string screen = TestHost.Execute("hold LeftControl", "hold LeftShift", "key S", "release LeftShift", "release LeftControl", "show", "click CancelButton");
            Assert.Contains("FileDialog(Clone)", screen);
            string dir = NewProject(data);
            // In the Physics venue, item 0 is the ball. After Ctrl+S the scene file names it, and
            // the save button is disabled because nothing is left unsaved.
            screen = TestHost.Execute("click ModelToggle", "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1",
                "hold LeftControl", "key S", "release LeftControl", "show");
            Assert.Contains("\"Name\": \"Ball\"", File.ReadAllText(Path.Combine(dir, "Scene", "Physics.tascene")));
            Assert.Contains("SaveBtn [button disabled]", screen);

            // Moving the actor creates unsaved changes again, so the back button asks before
            // leaving.
            screen = TestHost.Execute("click MoveToggle", "drag moveObj/moveButton ModelToggle", "click BackBtn", "show");
            Assert.Contains("Your world has unsaved changes. Save them before leaving?", screen);
            screen = TestHost.Execute("click Cancel", "wait 1", "show");
            Assert.StartsWith("== WorkSpace ==", screen);
            Assert.DoesNotContain("unsaved changes", screen);

            // "Don't save" leaves without writing and goes on to the course list.
            screen = TestHost.Execute("click BackBtn", "click Don't save", "wait 2", "show");
            Assert.StartsWith("== CourseList ==", screen);
        }

        [Fact]
        public void C8_ExportAndVRExportUploadToTheServer()
        {
            string data = TestHost.FreshData();
            var server = TestHost.StartServer();
            try
            {
                string obj = Path.Combine(TestHost.NewFolder(), "box.obj");
                File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nf 1 2 3\n");
                // This run logs in through the UI against the live server, because the upload
                // below needs a session.
                Open("Aquarium", "wait 1", "click LogBtn", "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn", "wait 2");
                Assert.Equal(LogState.Login, TA_ProjectManager.Instance.curLogState);
                TA_ProjectManager.Instance.OnCreate(Path.Combine(data, "p1"), "p1");
                TestHost.Execute("click MineToggle", "wait 1", "click addButton");
                TestHost.Execute(PickFile(obj));
                TestHost.Execute("drag MineResourceTileView/Container/DefaultItem_0 SceneView", "wait 1");
                Assert.NotNull(Actor("box"));

                string outBase = TestHost.NewFolder();
                // The export writes a folder named out. It holds the project file, the imported
                // model, an empty Sound folder, and lists in which sound.json has no files.
                TestHost.Execute("click ExportBtn", "type DirectoryCrumbsField " + outBase, "type FileInputField out", "click SaveButton", "wait 0.5");
                string exported = Path.Combine(outBase, "out");
                Assert.True(File.Exists(Path.Combine(exported, "proj.taproj")));
                Assert.True(File.Exists(Path.Combine(exported, "Model", "box")));
                Assert.True(Directory.Exists(Path.Combine(exported, "Sound")));
                Assert.Contains("box", File.ReadAllText(Path.Combine(exported, "model.json")));
                Assert.Equal("{\"files\":{}}", File.ReadAllText(Path.Combine(exported, "sound.json")));

                // The upload builds a zip named after the project and the venue, keeps it in the
                // data folder, and puts a copy in the server's upload folder.
                string screen = TestHost.Execute("click VRPlayButton", "click YitijiBtn", "click OKBtn", "wait 1", "show");
                Assert.Contains("Uploaded to the cloud.", screen);
                Assert.True(File.Exists(Path.Combine(data, "p1_Aquarium.zip")));
                Assert.True(File.Exists(Path.Combine(server.UploadFolder, "p1_Aquarium.zip")));
            }
            finally
            {
                TestHost.StopServer();
            }
        }

        [Fact]
        public void C9_VenueDialogChangesCameraFogAndBackgroundKeptPerBackground()
        {
            string data = TestHost.FreshData();
            Open("Aquarium", "wait 1");
            string dir = NewProject(data);
            string screen = TestHost.Execute("click VenueBtn", "show");
            Assert.Contains("SceneBgNameText \"Ocean\"", screen);
            Assert.Contains("SceneBGName \"Coral reef\"", screen);

            // The dialog's controls take effect at once on the venue config, on the scene camera
            // and on the fog density.
            TestHost.Execute("click CanMoveToggle", "type SpeedSpinner 30", "slide FogSlider 0.05");
            TA_VenueConfigData config = TA_SceneManager.Instance.VenueConfigData;
            Assert.False(config.CameraMovable);
            Assert.Equal(30f, config.CameraMoveSpeed);
            Assert.Equal(30f, TA_SceneCamera.Instance.MoveSpeed);
            Assert.Equal(0.05f, RenderSettings.fogDensity);
            // Playing applies the venue's camera settings.
            TestHost.Execute("click OKBtn", "click PlayBtn");
            Assert.False(TA_SceneCamera.Instance.CanMove);
            TestHost.Execute("click StopBtn");
            Assert.True(TA_SceneCamera.Instance.CanMove);

            // Saved, they come back in a new run.
            TestHost.Execute(CtrlS);
            // Open starts the program again, and Reopen loads the saved project into it.
            Open("Aquarium");
            Reopen(dir);
            Assert.Equal(30f, TA_SceneCamera.Instance.MoveSpeed);
            Assert.Equal(0.05f, RenderSettings.fogDensity);
            screen = TestHost.Execute("click VenueBtn", "show");
            Assert.Contains("CanMoveToggle [toggle off]\n    SpeedSpinner [input \"30\"]\n    FogSlider [slider 0.05]", screen);

            // Each background has its own settings, which the dialog then shows and edits.
            screen = TestHost.Execute("click Container/SceneBgItem_1", "wait 1", "show", "type SpeedSpinner 40", "click OKBtn");
            Assert.Equal("coralreef(Clone)", TA_SceneManager.Instance.SceneBgGO.name);
            Assert.Contains("CanMoveToggle [toggle on]\n    SpeedSpinner [input \"15\"]", screen);
            TestHost.Execute(CtrlS);
            Assert.Contains("SpeedSpinner [input \"40\"]", Reopen(dir, "click VenueBtn", "show"));
            Assert.Equal("coralreef(Clone)", TA_SceneManager.Instance.SceneBgGO.name);

            // A named venue config is written to the data folder.
            TA_VenueConfig.Instance.AddVenueConfig(new TA_VenueConfigData { VenueName = "Aquarium" });
            Assert.Contains("\"Aquarium\"", File.ReadAllText(Path.Combine(data, "venue.config")));
        }

        [Fact]
        public void C10_CameraMovesWithTheAxesWithinBoundsAndLocksOnAnActor()
        {
            TestHost.FreshData();
            Open("Aquarium", "wait 1");
            Transform camera = Camera.main.transform;
            Vector3 start = camera.position;
            // One second with the horizontal axis at full moves the camera between 15 and 16
            // units, which fits the default speed of 15 seen in C9.
            TestHost.Execute("axis Horizontal 1", "wait 1", "axis Horizontal 0");
            Assert.InRange(camera.position.x - start.x, 15f, 16f);

            camera.position = new Vector3(4995, 5, 0);
            TestHost.Execute("axis Horizontal 1", "wait 1", "axis Horizontal 0");
            // It stops short of the bound: a step that would reach it is refused.
            Assert.InRange(camera.position.x, 4999.5f, 4999.99f);

            camera.position = start;
            // Locking the camera on the selected turtle changes the button's label.
            string screen = TestHost.Execute("click ModelToggle", "wait 1", DragTurtle, "wait 1", "click LockCamBtn", "show");
            Assert.Contains("\"Unlock camera\"", screen);
            // The camera keeps this offset from the turtle while the turtle is moved, to within
            // 0.5 units after 2 seconds.
            Vector3 offset = camera.position - Actor("Turtle").position;
            TestHost.Execute("click MoveToggle", "drag moveObj/moveButton ModelToggle", "wait 2");
            Assert.True((camera.position - Actor("Turtle").position - offset).magnitude < 0.5f);
            screen = TestHost.Execute("click LockCamBtn", "show");
            Assert.Contains("\"Lock camera\"", screen);
        }

        [Fact]
        public void C11_CourseVideoPanelOpensAndClosingMarksTheStepDone()
        {
            TestHost.FreshData();
            Open("Aquarium");
            // The course item is set and WorkSpace is entered again, because the scene reads the
            // item only when it loads.
            TA_EditorApplication.m_currentCourseItem = new CourseItemJsonData { name = "AQUARIUM", index = 1, resURL = "http://videos.example/course1.mp4" };
            FadeTransition.instance.transitionScene("WorkSpace");
            Assert.Contains("txtName \"Fish that swim\"", TestHost.Execute("wait 2", "click CourseBtn", "show"));
            string screen = TestHost.Execute("click courseItem", "wait 1", "show");
            // The video player gets the course's resURL and is prepared, and the loading image is
            // gone.
            UnityEngine.Video.VideoPlayer player = Host.Find("MoviePlayTarget").GetComponent<UnityEngine.Video.VideoPlayer>();
            Assert.Equal("http://videos.example/course1.mp4", player.url);
            Assert.True(player.isPrepared);
            Assert.DoesNotContain("LoadingRawImage", screen);
            Assert.False(TA_ProjectManager.Instance.FinishCurrentFTE);
            // JumpButton closes the video and marks the current course step as done.
            TestHost.Execute("click JumpButton", "wait 1");
            Assert.True(TA_ProjectManager.Instance.FinishCurrentFTE);
        }

        [Fact]
        public void C12_VRPlayMovesTheRigAndStops()
        {
            TestHost.FreshData();
            Open("Aquarium", "wait 1");
            Vector3 cameraStart = Camera.main.transform.position;
            // VR play turns on the camera rig and sets both the VR and the editor play state.
            string screen = TestHost.Execute("click VRPlayButton", "click OKBtn", "show");
            Assert.Contains("StopBtn [button]", screen);
            Assert.True(VRManager.instance.IsPlaying);
            Assert.True(TA_EditorApplication.IsPlaying);
            Transform rig = VRManager.instance.m_SolvodexCameraRig.transform;
            Assert.True(rig.gameObject.activeSelf);
            Vector3 rigStart = rig.position;
            TestHost.Execute("axis Vertical 1", "wait 1", "axis Vertical 0");
            // One second on the vertical axis moves the rig about 6 units.
            Assert.InRange((rig.position - rigStart).magnitude, 5.5f, 6.5f);

            screen = TestHost.Execute("click StopBtn", "show");
            Assert.False(VRManager.instance.IsPlaying);
            Assert.False(rig.gameObject.activeSelf);
            Assert.Contains("PlayBtn [button]", screen);
        }

        [Fact]
        public void UndoneActorsAreNotSavedAndTheVenueDialogMarksTheCurrentBackground()
        {
            string data = TestHost.FreshData();
            Open("Aquarium", "wait 1");
            string dir = NewProject(data);
            // An actor added and then undone is hidden, and a hidden actor is not saved.
            TestHost.Execute("click ModelToggle", "wait 1", DragTurtle, "wait 1", "click UndoBtn", "click VenueBtn", "click Container/SceneBgItem_1", "wait 1", "click OKBtn");
            Assert.False(Actor("Turtle").gameObject.activeSelf);
            TA_SceneManager.Instance.Save();
            Assert.DoesNotContain("Turtle", File.ReadAllText(Path.Combine(dir, "Scene", "Aquarium.tascene")));

            // Reopened on its second background, the dialog marks that row (its rows exist before one is marked).
            string screen = Reopen(dir, "click VenueBtn", "show");
            Assert.Equal("coralreef(Clone)", TA_SceneManager.Instance.SceneBgGO.name);
            Assert.True(Host.Find("Container/SceneBgItem_1/SceneSelectBGImg").activeSelf);
            Assert.False(Host.Find("Container/SceneBgItem_0").transform.Find("SceneSelectBGImg").gameObject.activeSelf);
            Assert.Contains("SceneBGName \"Ocean\"", screen);
        }

        [Fact]
        public void SavedSceneLoadsRepeatedAndNestedActorsAndSkipsMissingModels()
        {
            string data = TestHost.FreshData();
            string obj = Path.Combine(TestHost.NewFolder(), "rock.obj");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nf 1 2 3\n");
            Open("Aquarium", "wait 1");
            string dir = NewProject(data);
            TestHost.Execute("click MineToggle", "wait 1", "click addButton");
            TestHost.Execute(PickFile(obj));
            TestHost.Execute("drag MineResourceTileView/Container/DefaultItem_0 SceneView", "wait 1", "click ModelToggle", "wait 1",
                DragTurtle, "wait 1", DragTurtle, "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1",
                "click ModelResView/CategoryButton", "click ModelResView/CategoryList/DefaultItem_1", DragTurtle.Replace("_1", "_0"), "wait 1");
            Transform[] actors = TA_SceneManager.Instance.sceneNodeGraphRoot.Cast<Transform>().ToArray();
            // The actors are, in order: rock, turtle, turtle, fish, coral. The fish (index 3) is
            // put under the second turtle and keeps its world position.
            actors[3].SetParent(actors[2], true);
            TA_SceneManager.Instance.Save();
            // The imported model's file is gone, and the coral was a model this install lacks.
            File.Delete(Path.Combine(data, "Model", "rock", "model"));
            string scene = Path.Combine(dir, "Scene", "Aquarium.tascene");
            // The coral's name is replaced with a model this install lacks, and the rock's model
            // file was deleted, so two saved actors cannot load.
            File.WriteAllText(scene, File.ReadAllText(scene).Replace("\"Coral\"", "\"Shark\""));

            Reopen(dir);
            // The loading view is closed, so the load finished even though two models could not be
            // found.
            Assert.False(TA_SceneManager.Instance.LoadingView.activeSelf);
            // The fish saved inside the second turtle comes back (the load places every actor at the top).
            Assert.Equal(new[] { "Turtle", "Turtle", "Fish" }, TA_SceneManager.Instance.sceneNodeGraphRoot.Cast<Transform>().Select(t => t.name));
            Assert.NotNull(Actor("Fish").GetComponent<TA_Actor>());
        }

        [Fact]
        public void ProgramStoppingByItselfShowsTheGridAndQuittingAsksFirst()
        {
            TestHost.FreshData();
            Open("Aquarium", "wait 1", "click ModelToggle", "wait 1", DragTurtle, "wait 1", "click PlayBtn");
            // Playing hides the grid.
            Assert.False(TA_EditorTopToolPanel.instance.GridShow.activeSelf);
            // A block dropped while playing stops the program.
            TestHost.Execute("click Tab_Event", "drag Blocks/WhenStart Area1");
            Assert.False(TA_EditorApplication.IsPlaying);
            Assert.True(TA_EditorTopToolPanel.instance.GridShow.activeSelf);

            // Closing the program asks first; "No" keeps it open, "Yes" quits.
            Application.Quit();
            Assert.Contains("Quit the program?", TestHost.Execute("show", "click No"));
            Assert.False(Application.QuitRequested);
            Application.Quit();
            TestHost.Execute("click Yes");
            Assert.True(Application.QuitRequested);
        }
    }
}
