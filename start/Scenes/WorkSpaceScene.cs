/*
 * Builds the WorkSpace scene in code: Build creates the camera, the VR rig, the managers and one
 * editor canvas, then fills each component's fields with child objects made on the spot, so the
 * scene needs no authored layout. The private builders each return the component they made, and
 * Build passes those results on, so the order of calls matters. The program view must exist before
 * the top panel that stores it. The top panel must exist before the account button placed on it,
 * and that button before the VR export dialog that points at it. Prefabs are registered as builder
 * functions under a path and loaded back through that path. Place, Stretch and Row do all the
 * RectTransform layout; VenueConfig, VenueStaticData and FteManager are public and are not called
 * by Build itself.
 */
using System.Collections.Generic;
using DG.Tweening;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Start
{
    /// <summary>
    /// Scene WorkSpace: the scene editor (scene manager, camera, VR rig, toolbars, resource
    /// browser, dialogs, actor overlay) with the program editor from ProgramEditorParts.
    /// </summary>
    public static class WorkSpaceScene
    {
        /// <summary>
        /// Objects are created in dependency order, and each builder's result is handed to the ones
        /// that reference it; kit.Finish is the last call, after all wiring is done.
        /// </summary>
        public static void Build()
        {
            var kit = new SceneKit();
            // The kept managers (project, language, fader, venue settings, tutorial), made here
            // when the run began at this scene.
            WorldMapScene.AddManagers(kit);

            // The camera carries the AudioListener and TA_SceneCamera on the same root object.
            GameObject cameraGo = kit.Root("Main Camera", typeof(Camera), typeof(AudioListener), typeof(TA_SceneCamera));
            // The MainCamera tag is what lets Camera.main return this camera.
            cameraGo.tag = "MainCamera";
            cameraGo.transform.position = new Vector3(0, 5, -10);
            // A positive X rotation pitches the view down; from a height of 5 at 20 degrees, the
            // centre of the view meets the ground about 5 / tan 20° ≈ 13.7 units ahead, near z =
            // 3.7.
            cameraGo.transform.rotation = Quaternion.Euler(20, 0, 0);

            GameObject vr = kit.Root("VR");
            // The rig object is created with the flag false, unlike the eye and controller
            // children below, which get true.
            GameObject rigGo = SceneKit.Child(vr, "SolvodexCameraRig", false, typeof(solvodex.SolvodexCameraRig));
            solvodex.SolvodexCameraRig rig = rigGo.GetComponent<solvodex.SolvodexCameraRig>();
            // _left_transform is pointed at the LeftEye child made in this same line, so it is
            // never left unassigned.
            rig._left_transform = SceneKit.Child(rigGo, "LeftEye", true).transform;
            rigGo.AddComponent<solvodex.SolvodexDevice>();
            // TestFunctions gets the rig object itself as the only entry of its necks array.
            rigGo.AddComponent<TestFunctions>().necks = new[] { rigGo };
            SceneKit.Child(rigGo, "DaydreamController", true, typeof(solvodex.SolvodexDaydreamController), typeof(SolvodexDaydreamTest));
            // Each controller model type yields a child named after the type, for example
            // "SolvodexLeftControllerModel", carrying that component; each gets the seven part
            // children below, fourteen MeshRenderer parts in all.
            foreach (System.Type model in new[] { typeof(solvodex.SolvodexLeftControllerModel), typeof(solvodex.SolvodexRightControllerModel) })
            {
                GameObject controller = SceneKit.Child(rigGo, model.Name, true, model);
                foreach (string part in new[] { "grip1", "grip2", "stick", "sys_menu", "trigger", "XA", "YB" })
                {
                    SceneKit.Child(controller, part, true, typeof(MeshRenderer));
                }
            }
            // VRManager lives under the VR root and is handed the same rig component that the
            // editor later reaches through SolvodexGo.
            VRManager vrManager = SceneKit.Child<VRManager>(vr, "VRManager");
            vrManager.m_SolvodexCameraRig = rig;

            kit.Root("TA_ProgramManager", typeof(TA_ProgramManager));
            kit.Root("TA_VMUpdater", typeof(TA_VMUpdater));
            kit.Root("TA_SceneGizmo", typeof(TA_SceneGizmo));
            // Plays the browser's sounds.
            kit.Root("TA_AudioManager", typeof(AudioSource), typeof(TA_AudioManager));
            // The grid shown while editing.
            GameObject grid = kit.Root("GridShow");

            // Every UI piece built below is a child of this one canvas, and TA_Editor reads its
            // RectTransform later.
            GameObject canvas = kit.Canvas("EditorUIRoot");
            // Stretch with anchors (0,0)-(1,1) and zero size delta makes the scene view cover the
            // whole canvas.
            TA_SceneView sceneView = SceneKit.Child(canvas, "SceneView", true, typeof(RectTransform), typeof(TA_SceneView)).GetComponent<TA_SceneView>();
            Stretch(sceneView.gameObject, 0, 0, 1, 1);

            // The UI scene manager is built before the scene manager, because
            // sceneManager.uiSceneManager is assigned from it.
            TA_UISceneManager uiScene = SceneKit.Child<TA_UISceneManager>(canvas, "UISceneManager");
            uiScene.actorRoot = SceneKit.Child(canvas, "ActorRoot", true, typeof(RectTransform)).transform;
            uiScene.template = ActorTemplate();
            // ActorSelect returns the handles object; it is built before the scene manager, which
            // takes uiScene a few lines below.
            uiScene.actorSelectUI = ActorSelect(canvas);

            TA_SceneManager sceneManager = kit.Root<TA_SceneManager>("TA_SceneManager");
            sceneManager.sceneNodeGraphRoot = SceneKit.Child(sceneManager.gameObject, "SceneNodeGraphRoot", true).transform;
            sceneManager.uiSceneManager = uiScene;
            // The snapshot component is added to the scene manager's own object rather than to a
            // child.
            sceneManager.snapshot = sceneManager.gameObject.AddComponent<ObjectToTexture>();
            // The loading view is made with the flag false, covers the whole canvas, and holds the
            // progress bar as its child.
            GameObject loading = SceneKit.Child(canvas, "LoadingView", false, typeof(Image));
            Stretch(loading, 0, 0, 1, 1);
            sceneManager.LoadingView = loading;
            sceneManager.progressBar = SceneKit.Child<Progressbar>(loading, "progressBar");
            // These two dialog fields are filled through SceneKit.Set by field name instead of
            // direct assignment; each call makes its own world-space canvas root.
            SceneKit.Set(sceneManager, "m_worldCahcheDialog", WorldDialog(kit, "WorldChacheDialogCanvas"));
            SceneKit.Set(sceneManager, "m_worldTadiaoDialog", WorldDialog(kit, "WorldTadiaoDialogCanvas"));
            // The text canvas renders in world space under the scene manager, so its Text sits in
            // the 3D scene rather than on the screen overlay.
            GameObject worldText = SceneKit.Child(sceneManager.gameObject, "WorldTextCanvas", true, typeof(RectTransform), typeof(Canvas));
            worldText.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            SceneKit.Child<Text>(worldText, "Text");
            sceneManager.worldTextCanvas = worldText.transform;
            // The port and fish builders are registered under these asset-bundle paths, so a load
            // by that path yields the objects made by PortScene and Fish.
            Resources.RegisterPrefab("AssetBundles/portscene", PortScene);
            Resources.RegisterPrefab("AssetBundles/fish", Fish);

            // The program editor must be built first, because TopToolPanel stores programView in
            // top.ProgramView.
            TA_ProgramView programView = ProgramEditorParts.Build(kit, canvas);
            TA_EditorTopToolPanel top = TopToolPanel(canvas, grid, programView);
            // curExpose on the top panel is passed to kit.LeaveNull rather than being given a
            // value.
            kit.LeaveNull(top, "curExpose");
            BottomToolPanel(kit, canvas);

            // TA_Editor is created only after the scene view, canvas and rig exist, since it takes
            // all three.
            TA_Editor editor = kit.Root<TA_Editor>("TA_Editor");
            editor.SceneView = sceneView;
            editor.CanvasRectTrans = canvas.GetComponent<RectTransform>();
            editor.SolvodexGo = rigGo;
            SceneKit.Set(editor, "m_venuePropertyDialog", VenueDialog(canvas));
            // The account button (the VR export's upload asks for a login) and its panels.
            ClientLoginManager accounts = AccountPanels.Build(kit, canvas, false);
            accounts.LogBtn = Button(top.gameObject, "LogBtn");
            // At x = -450 from the right edge, the login button sits one 100-unit step left of
            // VRToggle at -350 in the same row of right-side buttons.
            Place(accounts.LogBtn.gameObject, 1, 0.5f, -450, 0, 90, 40);
            // SignUpBtn on the account manager is passed to kit.LeaveNull, so this scene gives it
            // no button.
            kit.LeaveNull(accounts, "SignUpBtn");
            TA_VRExportDialog vrExport = VRExportDialog(canvas);
            // The export dialog points at the same login button as the account manager, so both
            // refer to one object.
            vrExport.loginBtn = accounts.LogBtn;
            SceneKit.Set(editor, "m_vrExportDialog", vrExport);
            SceneKit.Set(editor, "m_courseDialog", CourseDialog(canvas));
            // The scene chooser uses the same background list layout as the venue dialog through
            // ChooseList.
            TA_SceneChooserDialog chooser = SceneKit.Child<TA_SceneChooserDialog>(canvas, "SceneChooserDialog", false);
            chooser.CloseBtn = Button(chooser.gameObject, "CloseBtn");
            chooser.SceneBgListView = ChooseList(chooser.gameObject);
            // The help dialog gets two dialog templates created right here with the flag false.
            SceneKit.Set(editor, "m_helpPopupDialog", WorldMapScene.HelpDialog(canvas, SceneKit.Child<Dialog>(canvas, "ConfirmDialogTemplate", false), SceneKit.Child<Dialog>(canvas, "updateDialogTemplate", false)));
            TA_HierarchyWindow hierarchy = SceneKit.Child<TA_HierarchyWindow>(canvas, "HierarchyWindow", false);
            // The hierarchy window's Content is an empty child that starts with no entries.
            hierarchy.Content = SceneKit.Child(hierarchy.gameObject, "Content", true).transform;
            SceneKit.Set(editor, "m_hierarchyWindow", hierarchy);
            WorldMapScene.ModalWindow(canvas);

            // Finish runs after every field above has been set.
            kit.Finish();
        }

        /// <summary>
        /// TA_VenueConfig with the venues' static data (the inspector data of the scene); a copy
        /// kept from an earlier scene takes its place.
        /// </summary>
        public static void VenueConfig(SceneKit kit)
        {
            // If a TA_VenueConfig already exists, nothing is created and that object's
            // VenueStaticData is left as it is.
            if (Object.FindObjectOfType<TA_VenueConfig>() != null)
            {
                return;
            }
            TA_VenueConfig config = kit.Root<TA_VenueConfig>("TA_VenueConfig");
            // A new config gets a freshly built list; VenueStaticData builds new objects on each
            // call, so configs do not share entries.
            config.VenueStaticData = VenueStaticData();
        }

        /// <summary>
        /// The venues as the inspector lists them (the same list as the world map's): those with a
        /// course icon go to CourseList; each has a default background "1", Aquarium a second one.
        /// </summary>
        public static List<TA_VenueStaticConfig> VenueStaticData()
        {
            // Seven venues, one per listed TA_Venue value, in this order; Lab, Sandbox and Chess
            // use fog 0, and each camera position gives the start view for that background.
            return new List<TA_VenueStaticConfig>
            {
                Venue(TA_Venue.Aquarium, "icon_course_aquarium",
                    Bg("1", "KEY_BG_AQUARIUM", "OceanScene", true, 0.01f, new Vector3(0f, 5f, -20f)),
                    Bg("2", "KEY_BG_CORAL_REEF", "CoralReef", false, 0.03f, new Vector3(0f, 4f, -12f))),
                Venue(TA_Venue.Physics, "icon_course_physics",
                    Bg("1", "KEY_BG_PHYSICS", "PhysicsScene", true, 0.005f, new Vector3(0f, 8f, -25f))),
                Venue(TA_Venue.Port, "icon_course_port",
                    Bg("1", "KEY_BG_PORT", "PortScene", true, 0.002f, new Vector3(0f, 15f, -40f))),
                Venue(TA_Venue.Lab, string.Empty,
                    Bg("1", "KEY_BG_LAB", "LabScene", true, 0f, new Vector3(0f, 5f, -15f))),
                Venue(TA_Venue.Microorganism, string.Empty,
                    Bg("1", "KEY_BG_MICROORGANISM", "MicroorganismScene", true, 0.02f, new Vector3(0f, 3f, -10f))),
                Venue(TA_Venue.Sandbox, string.Empty,
                    Bg("1", "KEY_BG_SANDBOX", "SandboxScene", true, 0f, new Vector3(0f, 10f, -30f))),
                Venue(TA_Venue.Chess, string.Empty,
                    Bg("1", "KEY_BG_CHESS", "ChessScene", true, 0f, new Vector3(0f, 12f, -12f))),
            };
        }

        /// <summary>
        /// The params array is copied into a new List; a venue given no items would get an empty
        /// list rather than null.
        /// </summary>
        static TA_VenueStaticConfig Venue(TA_Venue venue, string courseIconList, params TA_VenueSceneBgItem[] items)
        {
            return new TA_VenueStaticConfig { VenueType = venue, courseIconList = courseIconList, VenueSceneBgItemList = new List<TA_VenueSceneBgItem>(items) };
        }

        /// <summary>
        /// The thumbnail name is the prefab name in lower case, culture-independent; for example,
        /// "OceanScene" gives "oceanscene" and "CoralReef" gives "coralreef".
        /// </summary>
        static TA_VenueSceneBgItem Bg(string id, string nameKey, string prefab, bool isDefault, float fog, Vector3 camera)
        {
            return new TA_VenueSceneBgItem
            {
                SceneBgId = id,
                SceneBgNameKey = nameKey,
                sceneBgThumbImgName = prefab.ToLowerInvariant(),
                SceneBgPrefabName = prefab,
                IsDefault = isDefault,
                fogDensity = fog,
                cameraPosConfig = camera,
            };
        }

        /// <summary>
        /// The tutorial manager, kept across scenes, with its movie panel prefab.
        /// </summary>
        public static void FteManager(SceneKit kit)
        {
            // The movie panel is registered before the existence check, so the registration runs
            // even when a kept manager makes the rest of this method return early.
            Resources.RegisterPrefab("FTEMoviePanel", MoviePanel);
            if (Object.FindObjectOfType<TA_FTEManager>() != null)
            {
                return;
            }
            // The tutorial manager gets its own canvas root rather than a child of the editor
            // canvas.
            GameObject root = kit.Canvas("TA_FTEManager");
            TA_FTEManager fte = root.AddComponent<TA_FTEManager>();
            // This load depends on the registration at the top of the method; it returns the panel
            // built by MoviePanel.
            fte.FTEMoviePanelPrefab = Resources.Load<GameObject>("FTEMoviePanel");
            // FTEGuidePrefab is passed to kit.LeaveNull instead of receiving a prefab.
            kit.LeaveNull(fte, "FTEGuidePrefab");
        }

        /// <summary>
        /// Panel hierarchy: FTEMoviePanel, then MoviePlay, then MoviePlayTarget (RawImage and
        /// VideoPlayer), which holds JumpButton and LoadingRawImage.
        /// </summary>
        static GameObject MoviePanel()
        {
            GameObject panel = new GameObject("FTEMoviePanel", typeof(RectTransform), typeof(Image));
            GameObject play = SceneKit.Child(panel, "MoviePlay", true, typeof(RectTransform));
            GameObject movie = SceneKit.Child(play, "MoviePlayTarget", true, typeof(RawImage), typeof(VideoPlayer));
            SceneKit.Child(movie, "JumpButton", true, typeof(Image), typeof(Button));
            SceneKit.Child(movie, "LoadingRawImage", true, typeof(RawImage));
            return panel;
        }

        /// <summary>
        /// The prefab each actor's overlay (say and think bubbles) is copied from.
        /// </summary>
        static TA_UIActor ActorTemplate()
        {
            // The template is registered as a builder and then loaded by the same name, so
            // registration must come first.
            Resources.RegisterPrefab("UIActorTemplate", () =>
            {
                GameObject go = new GameObject("UIActorTemplate", typeof(RectTransform));
                TA_UIActor template = go.AddComponent<TA_UIActor>();
                template.sayBubble = Bubble(go, "sayBubble");
                template.thinkBubble = Bubble(go, "thinkBubble");
                return go;
            });
            // What is returned is the TA_UIActor component of the loaded object, not the
            // GameObject.
            return Resources.Load<GameObject>("UIActorTemplate").GetComponent<TA_UIActor>();
        }

        static TA_Bubble Bubble(GameObject parent, string name)
        {
            // Both bubbles are created with the flag false; each has an Image background and a
            // Text child named "text".
            TA_Bubble bubble = SceneKit.Child<TA_Bubble>(parent, name, false);
            bubble.gameObject.AddComponent<Image>();
            bubble.text = SceneKit.Child<Text>(bubble.gameObject, "text");
            return bubble;
        }

        /// <summary>
        /// The handles around the selected actor: move and scale buttons, a rotate toggle and the
        /// script button that opens its program.
        /// </summary>
        static UI_ActorSelect ActorSelect(GameObject canvas)
        {
            // The handles object is made with the flag false and laid out around its own centre.
            UI_ActorSelect select = SceneKit.Child<UI_ActorSelect>(canvas, "ActorSelectUI", false);
            select.gameObject.AddComponent<RectTransform>();
            select.bgObj = SceneKit.Child(select.gameObject, "bgObj", true, typeof(Image));
            select.moveObj = SceneKit.Child(select.gameObject, "moveObj", true, typeof(RectTransform));
            select.moveButton = Button(select.moveObj, "moveButton");
            select.scaleObj = SceneKit.Child(select.gameObject, "scaleObj", true, typeof(RectTransform));
            select.scaleButton = Button(select.scaleObj, "scaleButton");
            select.rotateObj = SceneKit.Child(select.gameObject, "rotateObj", true, typeof(RectTransform));
            select.rotateToggle = Toggle(select.rotateObj, "rotateToggle", false);
            // The move, scale and rotate handles are 50 × 50 and sit 70 units left, right and
            // above the centre; the script button sits 70 units below.
            Place(select.moveObj, 0.5f, 0.5f, -70, 0, 50, 50);
            Place(select.scaleObj, 0.5f, 0.5f, 70, 0, 50, 50);
            Place(select.rotateObj, 0.5f, 0.5f, 0, 70, 50, 50);
            Button script = Button(select.gameObject, "scriptButton");
            Place(script.gameObject, 0.5f, 0.5f, 0, -70, 50, 50);
            // A click on the script button calls select.OnClickScript on the handles component
            // built here.
            script.onClick.AddPersistentListener(new UnityAction(select.OnClickScript));
            return select;
        }

        static TA_EditorTopToolPanel TopToolPanel(GameObject canvas, GameObject grid, TA_ProgramView programView)
        {
            TA_EditorTopToolPanel top = SceneKit.Child(canvas, "TopToolPanel", true, typeof(RectTransform), typeof(TA_EditorTopToolPanel)).GetComponent<TA_EditorTopToolPanel>();
            GameObject editorTools = SceneKit.Child(top.gameObject, "EditorTools", true, typeof(RectTransform));
            // RuntimeTools is made with the flag false while EditorTools gets true; StopBtn is its
            // only child.
            GameObject runtimeTools = SceneKit.Child(top.gameObject, "RuntimeTools", false, typeof(RectTransform));
            top.EditorTools = editorTools;
            top.RuntimeTools = runtimeTools;
            top.GridShow = grid;
            top.ProgramView = programView;

            // The order in which these children are created sets their slots in Row below: PlayBtn
            // first at x = 50, then one step of 100 for each following button.
            top.PlayBtn = Button(editorTools, "PlayBtn");
            top.VRPlayButton = Button(editorTools, "VRPlayButton");
            top.SaveBtn = Button(editorTools, "SaveBtn");
            top.SaveAsBtn = Button(editorTools, "SaveAsBtn");
            top.ExportBtn = Button(editorTools, "ExportBtn");
            top.UndoBtn = Button(editorTools, "UndoBtn");
            top.RedoBtn = Button(editorTools, "RedoBtn");
            // Only ViewToggle starts on; these four toggles have no ToggleGroup, so nothing here
            // keeps them exclusive.
            top.ViewToggle = Toggle(editorTools, "ViewToggle", true);
            top.MoveToggle = Toggle(editorTools, "MoveToggle", false);
            top.RotateToggle = Toggle(editorTools, "RotateToggle", false);
            top.ScaleToggle = Toggle(editorTools, "ScaleToggle", false);
            top.VenueBtn = Button(editorTools, "VenueBtn");
            top.CourseBtn = Button(editorTools, "CourseBtn");
            top.StopBtn = Button(runtimeTools, "StopBtn");

            // These controls go on the panel itself, not in EditorTools, and are placed against
            // the right edge below.
            top.VRToggle = Toggle(top.gameObject, "VRToggle", false);
            top.BackBtn = Button(top.gameObject, "BackBtn");
            SceneKit.Child<Text>(top.BackBtn.gameObject, "Text");
            top.HelpBtn = Button(top.gameObject, "HelpBtn");
            top.LockCamBtn = Button(top.gameObject, "LockCamBtn");
            SceneKit.Child<Text>(top.LockCamBtn.gameObject, "Text");

            // Stretch zeroes the size and position, so the height and offset must be set after it;
            // anchors along the top edge, height 60 and y = -30 put the panel's top flush with the
            // canvas top.
            Stretch(top.gameObject, 0, 1, 1, 1);
            top.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 60);
            top.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30);
            Stretch(editorTools, 0, 0, 1, 1);
            Stretch(runtimeTools, 0, 0, 1, 1);
            // Row places each child at x = 50 + 100·i from the left, 90 wide and 40 high; the
            // thirteen editor tools span x = 50 to 1250.
            Row(editorTools, 50, 100);
            Row(runtimeTools, 50, 100);
            // Right-anchored centres at -350, -250, -150 and -50, each 90 wide, leave 10-unit
            // gaps; BackBtn spans -95 to -5 from the right edge.
            Place(top.VRToggle.gameObject, 1, 0.5f, -350, 0, 90, 40);
            Place(top.LockCamBtn.gameObject, 1, 0.5f, -250, 0, 90, 40);
            Place(top.HelpBtn.gameObject, 1, 0.5f, -150, 0, 90, 40);
            Place(top.BackBtn.gameObject, 1, 0.5f, -50, 0, 90, 40);

            // The hover text and both templates are children of the canvas, not of the panel.
            top.hoverShowTextGameObject = SceneKit.Child(canvas, "HoverText", true, typeof(RectTransform)).GetComponent<RectTransform>();
            SceneKit.Child<Text>(top.hoverShowTextGameObject.gameObject, "Text");
            top.notify = SceneKit.Child<Notify>(canvas, "notifyTemplate", false);
            top.ConfirmDialogTemplate = SceneKit.Child<Dialog>(canvas, "ConfirmDialogTemplate", false);
            return top;
        }

        static void BottomToolPanel(SceneKit kit, GameObject canvas)
        {
            TA_EditorBottomToolPanel bottom = SceneKit.Child(canvas, "BottomToolPanel", true, typeof(RectTransform), typeof(TA_EditorBottomToolPanel)).GetComponent<TA_EditorBottomToolPanel>();
            // The DOTween animation component is added with no settings here.
            bottom.DoTween = bottom.gameObject.AddComponent<DOTweenAnimation>();
            ToggleGroup group = bottom.gameObject.AddComponent<ToggleGroup>();
            // With allowSwitchOff true, the three toggles below may all start off; a group that
            // disallows switch-off would turn one of them on.
            group.allowSwitchOff = true;
            bottom.ModelToggle = Toggle(bottom.gameObject, "ModelToggle", false, group);
            bottom.AudioToggle = Toggle(bottom.gameObject, "AudioToggle", false, group);
            bottom.MineToggle = Toggle(bottom.gameObject, "MineToggle", false, group);

            // The anchors lie along the bottom edge; height 240 with y = 120 puts the panel's
            // bottom flush with the canvas bottom, and this must come after Stretch, which zeroes
            // both values.
            Stretch(bottom.gameObject, 0, 0, 1, 0);
            bottom.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 240);
            bottom.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 120);
            // The three toggles are stacked down the panel's top-left corner, 50 units apart, at y
            // = -30, -80 and -130.
            Place(bottom.ModelToggle.gameObject, 0, 1, 50, -30, 90, 40);
            Place(bottom.AudioToggle.gameObject, 0, 1, 50, -80, 90, 40);
            Place(bottom.MineToggle.gameObject, 0, 1, 50, -130, 90, 40);
            GameObject panel = SceneKit.Child(bottom.gameObject, "ResourcePanel", true, typeof(RectTransform));
            Stretch(panel, 0, 0, 1, 1);
            // The model view is the only one whose tiles get no audio button (sounds false); the
            // audio and mine views pass true.
            TA_ModelResouceView model = SceneKit.Child<TA_ModelResouceView>(panel, "ModelResView", false);
            model.SerachInputField = SceneKit.Child<InputField>(model.gameObject, "SerachInputField");
            model.CategoryCombobox = Combobox(model.gameObject);
            model.ModelResourceTileView = TileView(kit, model.gameObject, "ModelResourceTileView", false);
            bottom.ModelResViewTab = model;

            TA_AudioResouceView audio = SceneKit.Child<TA_AudioResouceView>(panel, "AudioResView", false);
            audio.SerachInputField = SceneKit.Child<InputField>(audio.gameObject, "SerachInputField");
            audio.CategoryCombobox = Combobox(audio.gameObject);
            audio.AudioResourceTileView = TileView(kit, audio.gameObject, "AudioResourceTileView", true);
            bottom.AudioResViewTab = audio;

            TA_MineResouceView mine = SceneKit.Child<TA_MineResouceView>(panel, "MineResView", false);
            mine.SerachInputField = SceneKit.Child<InputField>(mine.gameObject, "SerachInputField");
            mine.CategoryCombobox = Combobox(mine.gameObject);
            mine.MineResourceTileView = TileView(kit, mine.gameObject, "MineResourceTileView", true);
            bottom.MineResViewTab = mine;
        }

        static Combobox Combobox(GameObject parent)
        {
            // The combobox object is made with the flag false and switched on at the end, after
            // its button and list have been set.
            GameObject go = SceneKit.Child(parent, "CategoryCombobox", false, typeof(InputField), typeof(Combobox));
            Combobox combobox = go.GetComponent<Combobox>();
            // The button and the drop-down list lie beside the input field, not inside it.
            SceneKit.Set(combobox, "toggleButton", Button(parent, "CategoryButton"));
            // The list view is a UIWidgets.ListView created beside the input field under the same
            // parent.
            SceneKit.Set(combobox, "listView", SceneKit.Child(parent, "CategoryList", true, typeof(RectTransform), typeof(UIWidgets.ListView)).GetComponent<UIWidgets.ListView>());
            go.SetActive(true);
            return combobox;
        }

        /// <summary>
        /// A resource tile list: the add button first, then a tile per resource (name, thumbnail,
        /// play button for sounds).
        /// </summary>
        static TA_ResourceTileView TileView(SceneKit kit, GameObject parent, string name, bool sounds)
        {
            // This stretches the resource view that holds the tile list over its own parent, so
            // that parent fills the resource panel.
            Stretch(parent, 0, 0, 1, 1);
            GameObject go = SceneKit.Child(parent, name, false, typeof(RectTransform));
            // The tile list covers the lower 80% of the view (Y anchors 0 to 0.8), leaving the top
            // fifth for the search field and combobox.
            Stretch(go, 0, 0, 1, 0.8f);
            TA_ResourceTileView view = go.AddComponent<TA_ResourceTileView>();
            view.ScrollRect = go.AddComponent<ScrollRect>();
            view.Container = SceneKit.Child(go, "Container", true, typeof(RectTransform)).transform;
            // The add button is created as the Container's first child, before any tile, and its
            // click calls view.OnAddClicked.
            Button add = Button(view.Container.gameObject, "addButton");
            add.onClick.AddPersistentListener(new UnityAction(view.OnAddClicked));
            view.addButton = add.gameObject;
            // The add button starts hidden.
            view.addButton.SetActive(false);

            // The item template lives under the list object, not inside Container, so it is not
            // one of the rows.
            GameObject item = SceneKit.Child(go, "DefaultItem", false, typeof(RectTransform), typeof(Image));
            TA_ResourceListViewItemComponent component = item.AddComponent<TA_ResourceListViewItemComponent>();
            component.Name = SceneKit.Child<Text>(item, "Name");
            component.ThumbnailImg = SceneKit.Child<Image>(item, "ThumbnailImg");
            component.SoundImg = SceneKit.Child<Image>(item, "SoundImg", false);
            // Only sound lists get an audio button wired to OnPlayClicked, with a Text child;
            // otherwise the field is passed to LeaveNull.
            if (sounds)
            {
                component.AudioButton = Button(item, "AudioButton");
                SceneKit.Child<Text>(component.AudioButton.gameObject, "Text");
                component.AudioButton.onClick.AddPersistentListener(new UnityAction(component.OnPlayClicked));
            }
            else
            {
                kit.LeaveNull(component, "AudioButton");
            }
            view.DefaultItem = component;
            // The list is switched on only after DefaultItem and its children exist.
            go.SetActive(true);
            return view;
        }

        /// <summary>
        /// The venue settings: camera movability and speed, fog, and the background list.
        /// </summary>
        static TA_VenuePropertyDialog VenueDialog(GameObject canvas)
        {
            // The dialog starts with the flag false; only CanMoveToggle is created on.
            TA_VenuePropertyDialog dialog = SceneKit.Child<TA_VenuePropertyDialog>(canvas, "VenuePropertyDialog", false);
            dialog.gameObject.AddComponent<Image>();
            dialog.CanMoveToggle = Toggle(dialog.gameObject, "CanMoveToggle", true);
            dialog.SpeedSpinner = SceneKit.Child<Spinner>(dialog.gameObject, "SpeedSpinner");
            dialog.FogSlider = SceneKit.Child<Slider>(dialog.gameObject, "FogSlider");
            dialog.SceneBgNameText = SceneKit.Child<Text>(dialog.gameObject, "SceneBgNameText");
            dialog.MoreSceneBtn = Button(dialog.gameObject, "MoreSceneBtn");
            dialog.OKBtn = Button(dialog.gameObject, "OKBtn");
            dialog.SceneBgListView = ChooseList(dialog.gameObject);
            return dialog;
        }

        static TA_SceneChooseListView ChooseList(GameObject parent)
        {
            // The list object is made with the flag false and switched on at the end, after its
            // row template is set.
            GameObject go = SceneKit.Child(parent, "SceneBgListView", false, typeof(RectTransform));
            TA_SceneChooseListView list = go.AddComponent<TA_SceneChooseListView>();
            list.Container = SceneKit.Child(go, "Container", true, typeof(RectTransform)).transform;
            // The row template is the container's first child; the rows follow it.
            GameObject item = SceneKit.Child(list.Container.gameObject, "SceneBgItem", false, typeof(RectTransform), typeof(Image));
            TA_SceneChooseItemComponent component = item.AddComponent<TA_SceneChooseItemComponent>();
            component.SceneBGImg = SceneKit.Child<Image>(item, "SceneBGImg");
            // The selection highlight image is created with the flag false, while the background
            // image and name are created with true.
            component.SceneSelectBGImg = SceneKit.Child<Image>(item, "SceneSelectBGImg", false);
            component.SceneBGName = SceneKit.Child<Text>(item, "SceneBGName");
            list.DefaultItem = component;
            go.SetActive(true);
            return list;
        }

        static TA_VRExportDialog VRExportDialog(GameObject canvas)
        {
            TA_VRExportDialog dialog = SceneKit.Child<TA_VRExportDialog>(canvas, "VRExportDialog", false);
            dialog.gameObject.AddComponent<Image>();
            // Each of these two buttons calls its own dialog handler and holds a background Image
            // child.
            Button dapeng = Button(dialog.gameObject, "DapengBtn");
            dapeng.onClick.AddPersistentListener(new UnityAction(dialog.OnDapengBtnClicked));
            dialog.DapengBg = SceneKit.Child<Image>(dapeng.gameObject, "DapengBg");
            Button yitiji = Button(dialog.gameObject, "YitijiBtn");
            yitiji.onClick.AddPersistentListener(new UnityAction(dialog.OnYitijiBtnClicked));
            dialog.YitijiBg = SceneKit.Child<Image>(yitiji.gameObject, "YitijiBg");
            dialog.TipText = SceneKit.Child<Text>(dialog.gameObject, "TipText");
            dialog.OKBtn = Button(dialog.gameObject, "OKBtn");
            Button close = Button(dialog.gameObject, "CloseBtn");
            close.onClick.AddPersistentListener(new UnityAction(dialog.OnCloseBtnClicked));
            // The export notify template is a child of the canvas, not of the dialog, and is given
            // to the dialog through Set by field name.
            Notify notify = SceneKit.Child<Notify>(canvas, "exportNotifyTemplate", false);
            SceneKit.Set(dialog, "notify", notify);
            return dialog;
        }

        static CourseListDialog CourseDialog(GameObject canvas)
        {
            CourseListDialog dialog = SceneKit.Child<CourseListDialog>(canvas, "CourseListDialog", false);
            // BgBtn calls OnBgBtnClicked; courseItem is both a button calling OnItemClicked and
            // the holder of the two icons and the name.
            Button bg = Button(dialog.gameObject, "BgBtn");
            bg.onClick.AddPersistentListener(new UnityAction(dialog.OnBgBtnClicked));
            dialog.courseItem = Button(dialog.gameObject, "courseItem");
            dialog.courseItem.onClick.AddPersistentListener(new UnityAction(dialog.OnItemClicked));
            dialog.iconGame = SceneKit.Child<Image>(dialog.courseItem.gameObject, "iconGame");
            dialog.iconVideo = SceneKit.Child<Image>(dialog.courseItem.gameObject, "iconVideo");
            dialog.txtName = SceneKit.Child<Text>(dialog.courseItem.gameObject, "txtName");
            return dialog;
        }

        /// <summary>
        /// The port background holds the forklift and the crane, which the editor finds by tag.
        /// </summary>
        static GameObject PortScene()
        {
            GameObject port = new GameObject("portscene");
            GameObject forklift = ChaCheScene.EditorModel();
            // Parenting with worldPositionStays false keeps the local position set next, so the
            // forklift and the crane sit 20 units apart at x = -10 and x = 10.
            forklift.transform.SetParent(port.transform, false);
            forklift.transform.localPosition = new Vector3(-10, 0, 0);
            GameObject crane = TaDiaoScene.EditorModel();
            crane.transform.SetParent(port.transform, false);
            crane.transform.localPosition = new Vector3(10, 0, 0);
            return port;
        }

        /// <summary>
        /// The fish model with the animation clips its bundle holds (blank art).
        /// </summary>
        static GameObject Fish()
        {
            GameObject fish = new GameObject("fish");
            Mesh mesh = new Mesh();
            // With two opposite corners and no triangles, RecalculateBounds gives a 1 × 1 × 1 box
            // around the origin, while nothing is drawn.
            mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
            mesh.RecalculateBounds();
            fish.AddComponent<MeshFilter>().mesh = mesh;
            fish.AddComponent<MeshRenderer>();
            Animation animation = fish.AddComponent<Animation>();
            foreach (string name in new[] { "idle", "swim" })
            {
                // Each clip is registered under its own name; the default is taken by GetClip
                // below, so it must come after AddClip.
                animation.AddClip(new AnimationClip { name = name }, name);
            }
            animation.clip = animation.GetClip("idle");
            return fish;
        }

        /// <summary>
        /// A world-space canvas holding the dialog template of a small game's model.
        /// </summary>
        static Dialog WorldDialog(SceneKit kit, string name)
        {
            // The GraphicRaycaster lets UI clicks reach the dialog on this world-space canvas;
            // each name gives a separate root.
            GameObject world = kit.Root(name, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
            world.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            return SceneKit.Child<Dialog>(world, "DialogTemplate", false);
        }

        /// <summary>
        /// Places a rect at anchor (0..1 of the parent) with an offset and a size.
        /// </summary>
        static void Place(GameObject go, float ax, float ay, float x, float y, float w, float h)
        {
            // Anchors min and max are the same point, so sizeDelta is the real size; for example,
            // anchor (1, 0.5), x = -50 and width 90 put the rect from 95 to 5 units left of the
            // parent's right edge.
            RectTransform rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rt.anchorMin = new Vector2(ax, ay);
            rt.anchorMax = new Vector2(ax, ay);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
        }

        /// <summary>
        /// Stretches a rect over the part of its parent between the anchors.
        /// </summary>
        static void Stretch(GameObject go, float minX, float minY, float maxX, float maxY)
        {
            // With zero size delta and zero position, the rect's edges match the anchor box
            // exactly; for example, (0, 0, 1, 0.8) covers the lower 80% of the parent.
            RectTransform rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rt.anchorMin = new Vector2(minX, minY);
            rt.anchorMax = new Vector2(maxX, maxY);
            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Lays the children out from the left edge, one after another.
        /// </summary>
        static void Row(GameObject parent, float from, float step)
        {
            // Only the children present when Row is called are placed, so it has to run after all
            // of them are created.
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                // A negative "from" anchors to the right edge and steps leftward; Mathf.Sign(0) is
                // 1, so from = 0 steps rightward from the left; with from = -50 and step 100,
                // child 1 sits at -150 from the right.
                Place(parent.transform.GetChild(i).gameObject, from < 0 ? 1 : 0, 0.5f, from + Mathf.Sign(from) * step * i, 0, step - 10, 40);
            }
        }

        static Button Button(GameObject parent, string name)
        {
            // Each button gets an Image beside it as its graphic and is created with the flag
            // true.
            return SceneKit.Child(parent, name, true, typeof(Image), typeof(Button)).GetComponent<Button>();
        }

        static Toggle Toggle(GameObject parent, string name, bool on, ToggleGroup group = null)
        {
            Toggle toggle = SceneKit.Child(parent, name, true, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            // A null group leaves the toggle ungrouped; isOn is set before the group is assigned.
            toggle.isOn = on;
            toggle.group = group;
            return toggle;
        }
    }
}
