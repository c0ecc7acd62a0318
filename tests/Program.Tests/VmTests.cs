/*
 * These tests exercise the block-program VM in two ways. Some put JSON program trees straight onto
 * an actor's environment and call the VM's play and stop. Others drive the WorkSpace editor
 * through TestHost command strings (click, drag, type, hold, key, wait, show) and build the
 * program as a user would. All of them share the VM.instance singleton and static
 * TA_EditorApplication settings, so each test first goes through a helper that calls
 * TestHost.FreshData and resets that state. Program turns an actor's tree into comparable JSON.
 * Host.Wait and the "wait" command advance play time, so timing assertions use ranges.
 */
using System;
using System.Linq;
using ElraVex;
using EvraNor;
using EvraNor.VMAction;
using EvraNor.VMSerializer;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Every test reaches the same VM.instance and static editor fields, so it must begin with
    /// Setup, Open, NewProject or FreshData, or state from an earlier test leaks in.
    /// </summary>
    public class VmTests
    {
        /// <summary>
        /// The scene parts a block program needs: the scene and program managers (the latter loads
        /// ActionList.json) and the updater that ticks the VM each frame.
        /// </summary>
        static TA_Actor Setup(string actorName)
        {
            TestHost.FreshData();
            EngineLoop.Reset();
            // The venue name is static and would otherwise keep whatever venue an earlier test
            // set.
            TA_EditorApplication.CurrentVenueName = string.Empty;
            // The scene manager is added with enabled set to false, so Unity calls none of its
            // per-frame methods while the VM runs without the editor scene.
            new GameObject("SceneManager").AddComponent<TA_SceneManager>().enabled = false;
            new GameObject("ProgramManager").AddComponent<TA_ProgramManager>();
            new GameObject("VMUpdater").AddComponent<TA_VMUpdater>();
            // The actor comes last, after the managers and the updater exist, so it registers with
            // a VM that is already set up.
            return AddActor(actorName);
        }

        static TA_Actor AddActor(string name)
        {
            TA_Actor actor = new GameObject(name).AddComponent<TA_Actor>();
            // Registering appends the actor to VM.instance.actorList and gives it an environment,
            // so GetEnv and the name lookups in these tests can find it.
            // ClearedVmTakesItsActorsBackOnce shows that the order of registration becomes the
            // actor's index.
            actor.AddToVM();
            return actor;
        }

        [Fact]
        public void WhenStartMoveMovesTheActorAndStopPutsItBack()
        {
            TA_Actor actor = Setup("Robot");
            // As a saved scene hands the program back (TA_ActorSerializer.ApplyProperties).
            VM.instance.GetEnv(actor).actions = Serializer.Deserialize(
                "{\"t\":\"\",\"c\":[{\"t\":\"WhenStart\",\"c\":[{\"t\":\"MoveAction\",\"f\":{\"speed\":{\"x\":0,\"y\":0,\"z\":2},\"duration\":1.5}}]}]}", actor);

            VM.instance.PlayAll();
            Host.Wait(2f);
            // Speed z = 2 for 1.5 s gives 2 × 1.5 = 3 units. The 2 s wait lets the move finish,
            // and the range allows for frame-step error.
            Assert.InRange(actor.transform.position.z, 2.95f, 3.05f);

            VM.instance.Stop();
            // Stop puts the actor back where it stood before PlayAll. That is the origin here,
            // because the GameObject was created there.
            Assert.Equal(Vector3.zero, actor.transform.position);
        }
    
        /// <summary>
        /// WorkSpace in the venue with one model dropped into the scene, which selects it and
        /// opens its program.
        /// </summary>
        static string Open(string venue, params string[] commands)
        {
            TestHost.FreshData();
            TA_EditorApplication.CurrentVenueName = venue;
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            // The waits let the scene and the model panel finish loading. Dragging the first model
            // tile onto SceneView creates the actor that the later commands program.
            TestHost.Run("WorkSpace", "wait 1", "click ModelToggle", "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1");
            // Only the caller's commands go into the returned text, so a trailing "show" returns
            // the screen dump that the assertions search.
            return TestHost.Execute(commands);
        }

        static string Program(string actor)
        {
            var found = VM.instance.actorList.Find(a => a.name == actor);
            // Find returns the first actor with that name. Its action tree is serialized from the
            // root, including scripts that no editor is showing.
            string json = Serializer.Serialize(VM.instance.GetEnv(found).actions);
            // The listed keys are removed, each with its value up to the next comma, brace or
            // bracket. Each ",\"c\":null" is removed too. This leaves only tokens, fields and
            // children. For example, {"t":"X","pos_x":12.0,"f":{}} becomes {"t":"X","f":{}}.
            return System.Text.RegularExpressions.Regex.Replace(json, ",\"(v|vindex|cdv|cdvIndex|pos_x|pos_y)\":[^,}\\]]*|,\"c\":null", "");
        }

        [Fact]
        public void PaletteListsEachCategorysBlocksByName()
        {
            string motion = Open("Aquarium", "click Tab_Motion", "show");
            Assert.Contains("Tab_Motion [toggle on]", motion);
            Assert.Contains("Label \"Motion\"", motion);
            Assert.Contains("nameText \"Move\"", motion);
            Assert.Contains("nameText \"Circle around Y\"", motion);
            // The Aquarium venue's palette has no Sensing tab at all.
            Assert.DoesNotContain("Tab_Sensing", motion);

            string events = TestHost.Execute("click Tab_Event", "show");
            Assert.Contains("nameText \"When start\"", events);
            // In this venue the event tab lacks some blocks that other venues list.
            Assert.DoesNotContain("When touching", events);
            Assert.DoesNotContain("nameText \"Move\"", events);
        }

        [Fact]
        public void ProgramIsBuiltByDraggingTypingChoosingMovingDeletingFoldingAndCopying()
        {
            Open("Aquarium",
                "click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Variable", "drag Blocks/CreatVariableAction Content/WhenStart/In",
                "type subActionPanel/CreatVariableAction/parameterPanel/Variable(Clone)/variableBox score",
                "drag Blocks/SetVariableToAction subActionPanel/CreatVariableAction/After",
                "type subActionPanel/SetVariableToAction/parameterPanel/Variable(Clone)/variableBox score",
                "type subActionPanel/SetVariableToAction/parameterPanel/Input(Clone)/field 7",
                "click Tab_Event", "drag Blocks/SendMessageAction subActionPanel/SetVariableToAction/After",
                "type subActionPanel/SendMessageAction/parameterPanel/Message(Clone)/box go",
                "drag Blocks/CheckKeyPressedAction Area2",
                "type Content/CheckKeyPressedAction/parameterPanel/List(Clone)/box Space");
            // The root has an empty token. WhenStart holds the three chained blocks, and
            // CheckKeyPressedAction stands as its own script with an empty child list. Index 0 in
            // variableIndex and messageIndex points at the first entry of the VM's variable and
            // message lists, which typing "score" and "go" created.
            Assert.Equal("{\"t\":\"\",\"f\":{},\"c\":[{\"t\":\"WhenStart\",\"f\":{},\"c\":["
                + "{\"t\":\"CreatVariableAction\",\"f\":{\"variableIndex\":0}},"
                + "{\"t\":\"SetVariableToAction\",\"f\":{\"variableIndex\":0,\"variableTargetValue\":7.0}},"
                + "{\"t\":\"SendMessageAction\",\"f\":{\"messageIndex\":0}}]},"
                + "{\"t\":\"CheckKeyPressedAction\",\"f\":{\"keyCode\":\"Space\"},\"c\":[]}]}", Program("Fish"));
            // variableList is a non-generic dictionary, so its entries are cast to DictionaryEntry
            // before Single checks that exactly one variable exists.
            Assert.Equal("score", VM.instance.variableList.Cast<System.Collections.DictionaryEntry>().Single().Key);
            Assert.Equal(new[] { "go" }, VM.instance.messageList);

            // Up moves a block one place earlier: Creat, Set, Send becomes Creat, Send, Set.
            // Deleting CreatVariableAction then leaves Send, Set, and Fold collapses WhenStart.
            string folded = TestHost.Execute(
                "click subActionPanel/SendMessageAction/MenuBtn", "click subActionPanel/SendMessageAction/menu/Up",
                "click subActionPanel/CreatVariableAction/MenuBtn", "click subActionPanel/CreatVariableAction/menu/Delete",
                "click Content/WhenStart/MenuBtn", "click Content/WhenStart/menu/Fold", "show");
            string fish = Program("Fish");
            Assert.Contains("\"c\":[{\"t\":\"SendMessageAction\",\"f\":{\"messageIndex\":0}},{\"t\":\"SetVariableToAction\"", fish);
            Assert.DoesNotContain("CreatVariableAction", fish);
            // After the fold, no sub-block panel appears anywhere in the dump past the first
            // "Content".
            Assert.DoesNotContain("subActionPanel", folded.Substring(folded.IndexOf("Content")));

            // Ctrl+C copies the program of the selected Fish. Dropping a second model selects the
            // new Turtle, so Ctrl+V pastes into the Turtle.
            TestHost.Execute("hold LeftControl", "key C", "release LeftControl",
                "drag ModelResourceTileView/Container/DefaultItem_1 SceneView", "wait 1",
                "hold LeftControl", "key V", "release LeftControl");
            // After Program strips positions, the pasted tree must match the Fish's tree exactly.
            Assert.Equal(fish, Program("Turtle"));
        }

        [Fact]
        public void ValueBlockDroppedOnAnInputGoesIntoThatInput()
        {
            Open("Aquarium", "click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Looks", "drag Blocks/SayAction Content/WhenStart/In",
                "click Tab_Operator", "drag Blocks/VariableOperatorAddAction subActionPanel/SayAction/parameterPanel/Input(Clone)/Slot",
                "drag Blocks/VariableActionRandom subActionPanel/SayAction/parameterPanel/Input(Clone)#2/Slot");
            // The root's first child is the WhenStart script, and its first child is the
            // SayAction.
            var whenStart = (CombinedAction)VM.instance.GetEnv(Actor("Fish")).actions.actionSteps[0];
            // The "#2" in the drag path addresses the second Input(Clone), so the add block fills
            // input 0 and the random block fills input 1.
            Assert.Equal(new[] { "VariableOperatorAddAction 0", "VariableActionRandom 1" },
                whenStart.actionSteps[0].fieldActions.Select(v => v.token + " " + v.inputFieldIndex));
        }

        /// <summary>
        /// The shared steps create variable t, set it to 1.5, add a Move with z speed 2, and drop
        /// the variable's value block into the Move's first input slot.
        /// </summary>
        static readonly string[] MoveForVariable =
        {
            "click Tab_Event", "drag Blocks/WhenStart Area1",
            "click Tab_Variable", "drag Blocks/CreatVariableAction Content/WhenStart/In",
            "type subActionPanel/CreatVariableAction/parameterPanel/Variable(Clone)/variableBox t",
            "drag Blocks/SetVariableToAction subActionPanel/CreatVariableAction/After",
            "type subActionPanel/SetVariableToAction/parameterPanel/Variable(Clone)/variableBox t",
            "type subActionPanel/SetVariableToAction/parameterPanel/Input(Clone)/field 1.5",
            "click Tab_Motion", "drag Blocks/MoveAction subActionPanel/SetVariableToAction/After",
            "type subActionPanel/MoveAction/parameterPanel/Vector(Clone)/z 2",
            "click Tab_Variable", "drag Blocks/SingleVariableAction subActionPanel/MoveAction/parameterPanel/Input(Clone)/Slot",
        };

        static float Z(string actor)
        {
            return VM.instance.actorList.Find(a => a.name == actor).transform.position.z;
        }

        [Fact]
        public void EditorBuiltProgramPlaysStopsAndComesBackFromTheSavedScene()
        {
            string data = TestHost.FreshData();
            TA_EditorApplication.CurrentVenueName = "Aquarium";
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            TestHost.Run("WorkSpace", "wait 1");
            // The login is given an id so that OnCreate and SaveBtn have a logged-in user for whom
            // to write the project.
            UnityEngine.Object.FindObjectOfType<ClientLoginManager>().LoginData(new CheckLoginJsonClass { s = 200, data = new CheckLoginDataJsonClass { id = 1001 } });
            string dir = System.IO.Path.Combine(data, "p1");
            TA_ProjectManager.Instance.OnCreate(dir, "p1");
            TestHost.Execute("click ModelToggle", "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1");
            TestHost.Execute(MoveForVariable);
            TestHost.Execute("click SaveBtn");

            // The program and the start position are both captured before play, for comparison
            // after the stop and after the reload.
            string saved = Program("Fish");
            float start = Z("Fish");

            // Move for (t) with t set to 1.5 just before: 2 units a second for 1.5 s.
            TestHost.Execute("click ProgramPlayAll", "wait 2");
            // t = 1.5 with speed 2 gives 3 units. The upper bound is a little looser than in the
            // direct VM test.
            Assert.InRange(Z("Fish") - start, 2.95f, 3.1f);
            TestHost.Execute("click ProgramStop");
            Assert.Equal(start, Z("Fish"));

            // Opened again as the world map opens a project; nothing is selected, so no editor
            // shows the loaded program while it plays.
            TA_ProjectManager.Instance.currentProject = TA_ProjectItem.LoadFromFile(dir);
            TA_EditorApplication.CurrentLoadedProjectPath = dir;
            FadeTransition.instance.transitionScene("WorkSpace");
            TestHost.Execute("wait 2");
            // The reloaded tree must equal the one captured before play, so saving and loading
            // neither drop nor change blocks.
            Assert.Equal(saved, Program("Fish"));
            // PlayBtn starts the loaded program with no editor open, and it must move the Fish the
            // same 3 units.
            TestHost.Execute("click PlayBtn", "wait 2");
            Assert.InRange(Z("Fish") - start, 2.95f, 3.1f);
        }

        /// <summary>
        /// A logged-in user's new project, so that SaveBtn writes the scene.
        /// </summary>
        static string NewProject(string venue)
        {
            string data = TestHost.FreshData();
            TA_EditorApplication.CurrentVenueName = venue;
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            // "wait 1" lets WorkSpace load before the login manager is looked up in it.
            TestHost.Run("WorkSpace", "wait 1");
            UnityEngine.Object.FindObjectOfType<ClientLoginManager>().LoginData(new CheckLoginJsonClass { s = 200, data = new CheckLoginDataJsonClass { id = 1001 } });
            string dir = System.IO.Path.Combine(data, "p1");
            TA_ProjectManager.Instance.OnCreate(dir, "p1");
            return dir;
        }

        static void Reopen(string dir)
        {
            // Reopening follows the same steps as the world map: load the project from disk,
            // record its path, then fade into WorkSpace.
            TA_ProjectManager.Instance.currentProject = TA_ProjectItem.LoadFromFile(dir);
            TA_EditorApplication.CurrentLoadedProjectPath = dir;
            FadeTransition.instance.transitionScene("WorkSpace");
            // The 2 s wait covers the fade and the scene load, before any actor is looked up.
            TestHost.Execute("wait 2");
        }

        static TA_Actor Actor(string name)
        {
            // actorList holds a more general type, so the cast gives access to TA_Actor members
            // such as uiActor, audioSource and animationNames.
            return (TA_Actor)VM.instance.actorList.Find(a => a.name == name);
        }

        static void SetProgram(string actor, string scripts)
        {
            // The scripts are wrapped in a root with an empty token, as a saved scene stores them.
            // Every ' becomes ", so any apostrophe inside text would turn into a quote too.
            VM.instance.GetEnv(Actor(actor)).actions = Serializer.Deserialize("{\"t\":\"\",\"c\":[" + scripts.Replace('\'', '"') + "]}", Actor(actor));
        }

        [Fact]
        public void SavedProgramsRunMessagesVariablesLoopsWaitsKeysClicksLooksAndClones()
        {
            string dir = NewProject("Aquarium");
            TestHost.Execute("click ModelToggle", "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1",
                "drag ModelResourceTileView/Container/DefaultItem_1 SceneView", "wait 1");
            // The JSON refers to variables and messages by index, so "n" and "go" must exist at
            // index 0 before the programs are set.
            VM.instance.variableList.Add("n", 0f);
            VM.instance.messageList.Add("go");
            // WhenStart adds 2 to n three times (0 → 6), waits 0.5 s, then sends "go". Once n is
            // compared with 6, the Fish says "six". Space enlarges it to 200%, and a click on it
            // hides it.
            SetProgram("Fish",
                "{'t':'WhenStart','c':[{'t':'LoopByTimesAction','f':{'times':3},'c':[{'t':'SetVariableByAction','f':{'variableIndex':0,'variableByValue':2}}]},"
                + "{'t':'WaitAction','f':{'duration':0.5},'c':[]},{'t':'SendMessageAction','f':{'messageIndex':0}}]},"
                + "{'t':'CheckVariableCompareAction','f':{'variableIndex':0,'compareKeyIndex':2,'compareValue':6},'c':[{'t':'SayAction','f':{'text':'six','duration':9}}]},"
                + "{'t':'CheckKeyPressedAction','f':{'keyCode':'Space'},'c':[{'t':'EnlargeAction','f':{'percent':200}}]},"
                + "{'t':'CheckClickAction','c':[{'t':'VisibleAction','f':{'visible':false}}]}");
            // Receiving "go" makes the Turtle clone itself and then think "hm".
            SetProgram("Turtle", "{'t':'ReceiveMessageAction','f':{'messageIndex':0},'c':[{'t':'CloneAction'},{'t':'ThinkAction','f':{'text':'hm','duration':9}}]},{'t':'CheckActorAction','c':[]}");
            string fish = Program("Fish");
            string turtle = Program("Turtle");
            TestHost.Execute("click SaveBtn");

            Reopen(dir);
            Assert.Equal(fish, Program("Fish"));
            Assert.Equal(turtle, Program("Turtle"));
            TestHost.Execute("click PlayBtn", "wait 0.2");
            // At 0.2 s the loop has finished (3 × 2 = 6) and the comparison has already shown the
            // say bubble.
            Assert.Equal(6f, Convert.ToSingle(VM.instance.variableList["n"]));
            Assert.True(Actor("Fish").uiActor.sayBubble.gameObject.activeSelf);
            Assert.Equal("six", Actor("Fish").uiActor.sayBubble.text.text);
            // The message goes out only after the 0.5 s wait, so at 0.2 s the Turtle has not yet
            // reacted.
            Assert.False(Actor("Turtle").uiActor.thinkBubble.gameObject.activeSelf);
            TestHost.Execute("wait 1");
            Assert.True(Actor("Turtle").uiActor.thinkBubble.gameObject.activeSelf);
            Assert.Equal("hm", Actor("Turtle").uiActor.thinkBubble.text.text);
            // By 1.2 s the Turtle has received "go". Its clone is tracked by the scene manager and
            // registered in the VM as a third actor.
            Assert.Single(TA_SceneManager.Instance.clonedGos);
            Assert.Equal(3, VM.instance.actorList.Count);

            TestHost.Execute("key Space", "click SceneNodeGraphRoot/Fish");
            // An enlargement of 200% doubles the default scale of 1 on every axis.
            Assert.Equal(new Vector3(2, 2, 2), Actor("Fish").transform.localScale);
            Assert.False(Actor("Fish").gameObject.activeSelf);

            TestHost.Execute("click StopBtn");
            // Stop restores the Fish's scale and visibility, destroys the clone and removes it
            // from the VM's actors.
            Assert.Equal(Vector3.one, Actor("Fish").transform.localScale);
            Assert.True(Actor("Fish").gameObject.activeSelf);
            Assert.Empty(TA_SceneManager.Instance.clonedGos);
            Assert.Equal(2, VM.instance.actorList.Count);
        }

        [Fact]
        public void MouseOverBlockFiresWhileTheMouseIsOverTheActor()
        {
            Open("Aquarium");
            SetProgram("Fish", "{'t':'CheckMouseOverAction','c':[{'t':'SayAction','f':{'text':'hi','duration':9}}]}");
            // The pointer starts at the screen origin, so the block must not fire before the
            // click.
            Input.mousePosition = Vector3.zero;
            TestHost.Execute("click PlayBtn", "wait 0.2");
            Assert.False(Actor("Fish").uiActor.sayBubble.gameObject.activeSelf);
            TestHost.Execute("click SceneNodeGraphRoot/Fish");
            Assert.True(Actor("Fish").uiActor.sayBubble.gameObject.activeSelf);
            Assert.Equal("hi", Actor("Fish").uiActor.sayBubble.text.text);
            TestHost.Execute("click StopBtn");
        }

        [Fact]
        public void WhenStartDoesNotStartAgainInAClone()
        {
            Open("Aquarium");
            // The original Fish runs WhenStart and makes one clone. Only the clone runs
            // WhenStartAsCloneAction, moving up at 2 units/s for 0.5 s, which is 1 unit.
            SetProgram("Fish", "{'t':'WhenStart','c':[{'t':'CloneAction'}]},{'t':'WhenStartAsCloneAction','c':[{'t':'MoveAction','f':{'speed':{'x':0,'y':2,'z':0},'duration':0.5}}]}");
            float y = Actor("Fish").transform.position.y;
            TestHost.Execute("click PlayBtn", "wait 1.5");
            // There is exactly one clone, so WhenStart did not run again inside the clone.
            GameObject clone = Assert.Single(TA_SceneManager.Instance.clonedGos);
            // The original never ran the clone-only script, so its height is unchanged.
            Assert.Equal(y, Actor("Fish").transform.position.y);
            Assert.InRange(clone.transform.position.y - y, 0.95f, 1.1f);
            TestHost.Execute("click StopBtn");
            Assert.Empty(TA_SceneManager.Instance.clonedGos);
        }

        [Fact]
        public void RandomFromOneToTwoGivesBothEnds()
        {
            // The loop runs 100 times, each adding a random value from 1 to 2 to n. The 6 s wait
            // gives the loop time to finish.
            float n = PlayForN(Setup("Robot"), "{'t':'WhenStart','c':[{'t':'LoopByTimesAction','f':{'times':100},'c':["
                + "{'t':'SetVariableByAction','f':{'variableIndex':0},'v':[{'t':'VariableActionRandom','f':{'min':1,'max':2},'vindex':1}]}]}]}", 6f);
            // If every draw were 1, n would be 100; if every draw were 2, it would be 200.
            // Anything from 101 to 199 means both ends came up.
            Assert.InRange(n, 101f, 199f);
            VM.instance.Stop();
        }

        static Vector3 Cell(string name)
        {
            // Board cells are named "Piece_<column>_<row>". The cell's transform position is the
            // spot where a piece standing on it is placed.
            return TA_ChessSceneManager.Instance.allPieces.Find(p => p.name == name).transform.position;
        }

        [Fact]
        public void ChessBlocksMoveToAndLightNamedCellsAndPiecesSnap()
        {
            TestHost.FreshData();
            TA_EditorApplication.CurrentVenueName = "Chess";
            TA_EditorApplication.VenueCameraPosition = new Vector3(0, 5, -10);
            // The first model is dropped on cell D4 rather than on the scene view.
            string screen = TestHost.Run("WorkSpace", "wait 2", "click ModelToggle", "wait 1",
                "drag ModelResourceTileView/Container/DefaultItem_0 Piece_D_4", "wait 1", "show");
            Assert.Contains("Tab_Sensing", screen);
            // The dropped Ball snaps to the cell's position, and the cell is marked as occupied.
            Assert.Equal(Cell("Piece_D_4"), Actor("Ball").transform.position);
            Assert.True(TA_ChessSceneManager.Instance.allPieces.Find(p => p.name == "Piece_D_4").haveChessman);

            TestHost.Execute("click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Motion", "drag Blocks/ChessMoveTo Content/WhenStart/In",
                "type subActionPanel/ChessMoveTo/parameterPanel/Input(Clone)/field 8",
                "type subActionPanel/ChessMoveTo/parameterPanel/Input(Clone)#2/field 5",
                "click Tab_Looks", "drag Blocks/ChessboardAppearanceLightAction subActionPanel/ChessMoveTo/After",
                "type subActionPanel/ChessboardAppearanceLightAction/parameterPanel/Input(Clone)/field i",
                "type subActionPanel/ChessboardAppearanceLightAction/parameterPanel/Input(Clone)#2/field 2");
            // The number 8 typed into the column input is stored as the column letter "H", and the
            // row keeps its number.
            Assert.Contains("{\"t\":\"ChessMoveTo\",\"f\":{\"horizontal\":\"H\",\"vertical\":5}}", Program("Ball"));
            Assert.Contains("{\"t\":\"ChessboardAppearanceLightAction\",\"f\":{\"horizontal\":\"A\",\"vertical\":2}}", Program("Ball"));

            TestHost.Execute("click ProgramPlay", "wait 1.5");
            Assert.Equal(Cell("Piece_H_5"), Actor("Ball").transform.position);
            // Cell A2 lies at zero-based indices [0, 1]: column A is 0 and row 2 is 1. Its first
            // child is the light that the block turns on.
            Transform a2 = TA_ChessSceneManager.Instance.chessPieces[0, 1].transform;
            Assert.True(a2.GetChild(0).gameObject.activeSelf);
            TestHost.Execute("click ProgramStop");
            // Stop moves the Ball back to the cell where it started.
            Assert.Equal(Cell("Piece_D_4"), Actor("Ball").transform.position);

            // The right button held while the mouse moves sideways turns the board.
            Transform board = TA_ChessSceneManager.Instance.chessBoard;
            float before = board.eulerAngles.y;
            Input.SetAxis("Mouse X", 1);
            TestHost.Execute("hold Mouse1", "wait 0.5", "release Mouse1");
            // The axis is reset to 0, so no sideways movement remains after the turn.
            Input.SetAxis("Mouse X", 0);
            Assert.NotEqual(before, board.eulerAngles.y);
        }

        /// <summary>
        /// As RacingTests: logged in, scene ITEC loaded as the world map loads it.
        /// </summary>
        static void EnterItec()
        {
            TA_ProjectManager manager = TA_ProjectManager.Instance;
            bool done = false;
            // The login reply arrives through a callback. The flag it sets ends the loop below,
            // which steps the engine for at most 100 frames while it waits.
            BusinessAPI.checkLogin("teacher", "xyz98765", BusinessAPI.MY_PLATFORM, r => { TA_ProjectManager.Instance.CurLoginData = r; done = true; });
            for (int i = 0; i < 100 && !done; i++)
            {
                Host.Step(1);
            }
            // ITEC is loaded directly, as the world map would load it, once the login data is in
            // place.
            UnityEngine.SceneManagement.SceneManager.LoadScene("ITEC");
            Host.Wait(1f);
        }

        [Fact]
        public void CarProgramIsSavedLoadedBackAndDrivesTheCarInTheRace()
        {
            string data = TestHost.FreshData();
            TestHost.StartServer();
            EngineLoop.Reset();
            // A fixed seed makes the race's random choices repeat from one run to the next.
            UnityEngine.Random.InitState(7);
            EnterItec();
            TestHost.Execute("click m_button_EnterRace", "click m_UIButton_Code",
                "click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Car", "drag Blocks/CarSetSpeedAction Content/WhenStart/In",
                "type subActionPanel/CarSetSpeedAction/parameterPanel/Input(Clone)/field 50",
                "drag Blocks/CarChangeToPassLaneAction subActionPanel/CarSetSpeedAction/After",
                "click CarProgramSave");
            Assert.Contains("The program is saved", TestHost.Execute("show"));
            string program = Program("CarProgram");
            // A speed of 50 typed into the block is stored as the ratio 50.0. The lane change
            // block has no fields.
            Assert.Contains("{\"t\":\"CarSetSpeedAction\",\"f\":{\"ratio\":50.0}},{\"t\":\"CarChangeToPassLaneAction\",\"f\":{}}", program);
            // The competition scene is saved in the data folder under the logged-in user's id with
            // the extension .userCompetitionScene.
            Assert.Contains("CarSetSpeedAction", System.IO.File.ReadAllText(System.IO.Path.Combine(data, TA_ProjectManager.Instance.CurLoginData.data.id + ".userCompetitionScene")));

            TestHost.Execute("click CarProgramBack", "wait 2");
            Assert.Equal("WorldMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            UnityEngine.SceneManagement.SceneManager.LoadScene("ITEC");
            TestHost.Execute("wait 1");
            // After returning to WorldMap and loading ITEC again, the car program read back from
            // the save equals the one that was built.
            Assert.Equal(program, Program("CarProgram"));

            TestHost.Execute("click m_button_EnterRace", "click m_UIButton_Change", "click m_UIButton_Start", "wait 6");
            CMainPlayer car = CGameMgr.Instance.pMainPlayer;
            // m_fSpeedupRate is private, so it is read by reflection. The ratio of 50 shows up
            // there as 0.5.
            Assert.Equal(0.5f, (float)typeof(CMainPlayer).GetField("m_fSpeedupRate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car));
            // Six seconds into the race, the car is in the race state that the assertion names.
            Assert.Equal(EM_RaceState.emRS_Fast, car.m_emRaceState);

            TestHost.StopServer();
        }

        [Fact]
        public void SoundBlockPlaysTheAudioDroppedOnIt()
        {
            string screen = Open("Aquarium",
                "click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Sound", "drag Blocks/PlayAudioAction Content/WhenStart/In",
                "click AudioToggle", "wait 1",
                "drag AudioResourceTileView/Container/DefaultItem_0 subActionPanel/PlayAudioAction/parameterPanel/Drop(Clone)",
                "type subActionPanel/PlayAudioAction/parameterPanel/Input(Clone)/field 2", "show");
            Assert.Contains("text \"Bubbles\"", screen);
            TestHost.Execute("click ProgramPlay", "wait 0.5");
            Assert.True(Actor("Fish").audioSource.isPlaying);
            TestHost.Execute("click ProgramStop");
            // Stop also stops the actor's audio source.
            Assert.False(Actor("Fish").audioSource.isPlaying);
        }

        [Fact]
        public void AnimationBlockPlaysTheModelsClip()
        {
            NewProject("Aquarium");
            TestHost.Execute("click ModelToggle", "wait 1", "drag ModelResourceTileView/Container/DefaultItem_0 SceneView", "wait 1");
            // The model's clips are listed by name, and the animation block plays one of them by
            // that name.
            Assert.Equal(new[] { "idle", "swim" }, Actor("Fish").animationNames);
            SetProgram("Fish", "{'t':'WhenStart','c':[{'t':'PlayAnimAction','f':{'animName':'swim','duration':2}}]}");
            TestHost.Execute("click PlayBtn", "wait 0.5");
            // Half a second into a 2 s block, the swim clip is still playing.
            Assert.True(Actor("Fish").animationComponent.IsPlaying("swim"));
            TestHost.Execute("click StopBtn");
        }

        [Fact]
        public void ConditionBlockWithNoEditorShowingItDecidesTheIf()
        {
            // The condition 1 < 2 holds, so the if body sets n to 5. No WorkSpace editor is
            // loaded, so the condition block decides on its own.
            Assert.Equal(5f, PlayForN(Setup("Robot"), "{'t':'CheckConditionVariableAction',"
                + "'cdv':[{'t':'ConditionVariableLessAction','f':{'frontValue':1,'backValue':2},'cdvIndex':0}],"
                + "'c':[{'t':'SetVariableToAction','f':{'variableIndex':0,'variableTargetValue':5}}]}", 0.5f));
            VM.instance.Stop();
        }

        /// <summary>
        /// Plays the scripts (JSON with ' for ") on the actor with the variable n at 0; gives n
        /// after the wait.
        /// </summary>
        static float PlayForN(TA_Actor actor, string scripts, float seconds)
        {
            // Clearing first leaves n as the only variable, so variableIndex 0 in the scripts
            // always means n.
            VM.instance.variableList.Clear();
            VM.instance.variableList.Add("n", 0f);
            // Unlike SetProgram, this root has no "t" key.
            VM.instance.GetEnv(actor).actions = Serializer.Deserialize("{\"c\":[" + scripts.Replace('\'', '"') + "]}", actor);
            VM.instance.PlayAll();
            Host.Wait(seconds);
            return Convert.ToSingle(VM.instance.variableList["n"]);
        }

        [Fact]
        public void ChessBlocksOffTheBoardAndATurnOfNoDegreesEndSoTheNextBlockRuns()
        {
            // Chess blocks, as the chess venue's list registers them, on an actor that stands on no
            // cell; the turn keeps its default of 0 degrees.
            TA_Actor actor = Setup("Robot");
            // Setup loads no chess venue, so the two chess blocks are registered by hand before
            // the JSON that names them is read.
            VM.instance.AddAction(new ActionFactory.ActionInfo { name = "ChessMoveTo", type = typeof(ChessMoveTo) });
            VM.instance.AddAction(new ActionFactory.ActionInfo { name = "MoveChessTo", type = typeof(MoveChessTo) });
            // Off the board, the chess blocks and the 0° turn must each end; only then can
            // SetVariableToAction set n to 5 within 1 s.
            Assert.Equal(5f, PlayForN(actor, "{'t':'WhenStart','c':[{'t':'ChessMoveTo'},{'t':'MoveChessTo'},{'t':'RotateYAction'},"
                + "{'t':'SetVariableToAction','f':{'variableIndex':0,'variableTargetValue':5}}]}", 1f));
            VM.instance.Stop();
        }

        [Fact]
        public void SavedProgramSkipsUnknownBlocksAndAValueBlockEndsWithItsBlock()
        {
            TA_Actor actor = Setup("Robot");
            // Unknown tokens such as GoneAction and GoneValue are skipped at load. The random
            // value with min = max = 2 always gives 2, so n goes from 0 to 2.
            Assert.Equal(2f, PlayForN(actor, "{'t':'WhenStart','c':[{'t':'GoneAction'},{'t':'SetVariableByAction','f':{'variableIndex':0},"
                + "'v':[{'t':'GoneValue'},{'t':'VariableActionRandom','f':{'min':2,'max':2},'vindex':1}]}]}", 0.5f));
            // A value block still playing keeps its editor lit after its block has ended.
            var whenStart = (CombinedAction)VM.instance.GetEnv(actor).actions.actionSteps[0];
            // Single also shows that the unknown value block was dropped, leaving only the random
            // block on the SetVariableByAction.
            Assert.False(whenStart.actionSteps[0].fieldActions.Single().IsPlaying);
            VM.instance.Stop();
        }

        [Fact]
        public void BlockDraggedAfterALaterSiblingLandsRightAfterIt()
        {
            Open("Aquarium", "click Tab_Event", "drag Blocks/WhenStart Area1",
                "click Tab_Looks", "drag Blocks/SayAction Content/WhenStart/In",
                "drag Blocks/ThinkAction subActionPanel/SayAction/After",
                "drag Blocks/VisibleAction subActionPanel/ThinkAction/After",
                "drag subActionPanel/SayAction subActionPanel/ThinkAction/After");
            var whenStart = (CombinedAction)VM.instance.GetEnv(Actor("Fish")).actions.actionSteps[0];
            Assert.Equal(new[] { "ThinkAction", "SayAction", "VisibleAction" }, whenStart.actionSteps.Select(a => a.token));
        }

        [Fact]
        public void ClearedVmTakesItsActorsBackOnce()
        {
            TA_Actor robot = Setup("Robot");
            TA_Actor ball = AddActor("Ball");
            // After Clear, both actors are registered again. The assertions expect each name once,
            // in the order of re-adding, so no entry from before the Clear remains.
            VM.instance.Clear();
            robot.AddToVM();
            ball.AddToVM();
            Assert.Equal(new[] { "Robot", "Ball" }, VM.instance.GetActorNameList());
            Assert.Equal(ball, VM.instance.GetActorByIndex(1));
        }
}
}
