/*
 * Builds the racing scene in code. It registers the racing prefabs, then creates the garage stand
 * with a car assembled on it, the player's car, the game and road managers, the cameras, and a
 * canvas whose UIMgr holds seven screens in a fixed order. Later lines index into that order: 0 is
 * the main menu and 3 is the grade menu. Once the screens are filled, Layout gives each element a
 * grid cell, and the car program is built into the main menu's code panel. The race's start and
 * over events then play and stop that program, audio slots are filled by field name, and a share
 * root is added before kit.Finish().
 */
using System.Linq;
using System.Reflection;
using cn.sharesdk.unity3d;
using ElraVex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene ITEC: the racing game (garage, race, result, profile) and the car program.
    /// </summary>
    public static class ItecScene
    {
        public static void Build()
        {
            // Registration comes first, so the Prefab/... paths resolve for anything that loads
            // them.
            ItecPrefabs.Register();
            var kit = new SceneKit();
            kit.Root("httpDataHelper", typeof(httpDataHelper));
            GameObject manager = kit.Root("Manager", typeof(QuitGame), typeof(ScreenSizeChanger));
            // The screen size matches the 1920 x 1080 canvas rect set further down.
            manager.GetComponent<ScreenSizeChanger>().ScreenSize = new Vector2(1920, 1080);

            // The garage stand, with the car assembled on it.
            GameObject viewPoint = kit.Root("ViewPoint");
            // The stand sits at z = -100, behind the terrain start point of z = -50 set below.
            viewPoint.transform.position = new Vector3(0f, 0f, -100f);
            GameObject floor = SceneKit.Child(viewPoint, "Floor", true);
            floor.layer = ItecPrefabs.TerrainLayer;
            // The floor collider is 10 x 10 with its centre at -0.5 and a height of 1, so its top
            // face lies at y = 0 under the car.
            Box(floor, new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f), false);
            CCombineCar car = SceneKit.Child<CCombineCar>(viewPoint, "CarModel");
            // SetParent with worldPositionStays false puts each part at its own local position
            // under the car model.
            car.objChassis = Part(car, ItecPrefabs.Chassis(1));
            car.objBody = Part(car, ItecPrefabs.Body(1));
            for (int i = 0; i < 4; i++)
            {
                car.objShoes[i] = Part(car, ItecPrefabs.Tyre(1));
                // All four tyres come from Tyre(1) and so all start named Tyre_1; renaming gives
                // Tyre_1 to Tyre_4.
                car.objShoes[i].name = "Tyre_" + (i + 1);
            }
            car.arrRadius = new[] { 0.35f, 0.4f, 0.45f, 0.4f, 0.4f, 0.4f };

            GameObject player = kit.Root("MainPlayer", typeof(CMainPlayer));
            player.layer = ItecPrefabs.MainCarLayer;
            // The player's collider is 1.8 wide, 1.6 high and 4 long; its centre at 0.8 puts its
            // bottom at y = 0.
            Box(player, new Vector3(0f, 0.8f, 0f), new Vector3(1.8f, 1.6f, 4f), false);
            CMainPlayer mainPlayer = player.GetComponent<CMainPlayer>();

            CGameMgr game = kit.Root<CGameMgr>("GameMgr");
            game.tranViewPoint = viewPoint.transform;
            game.pCarModel = car;
            game.pMainPlayer = mainPlayer;

            // The road: six pieces of 100, four laid out and two in the pool.
            CSceneMgr sceneMgr = kit.Root<CSceneMgr>("SceneMgr");
            GameObject road = kit.Root("Road");
            sceneMgr.tranActiveRoot = SceneKit.Child(road, "Active", true).transform;
            sceneMgr.tranIdleRoot = SceneKit.Child(road, "Idle", true).transform;
            for (int i = 0; i < 6; i++)
            {
                // Pieces i = 0 to 3 go under the Active root and list, and i = 4 and 5 go under
                // Idle, so each piece is both parented and listed on the same side.
                CTerrain_Road piece = RoadPiece(i < 4 ? sceneMgr.tranActiveRoot : sceneMgr.tranIdleRoot, "Road_" + (i + 1));
                (i < 4 ? sceneMgr.m_lstActive : sceneMgr.m_lstIdle).Add(piece);
            }
            sceneMgr.m_pPlayer = mainPlayer;
            sceneMgr.vecStartPoint_Terrain = new Vector3(0f, 0f, -50f);
            // The player's car starts half of CommonDefine.TURNDIS to the side along x.
            sceneMgr.vecStartPoint_MainCar = new Vector3(CommonDefine.TURNDIS / 2f, 0f, 0f);
            GameObject finish = kit.Root("TriggerEnd", typeof(CTriggerEnd));
            // The finish trigger is 12 wide and 4 high, with its bottom at y = 0.
            Box(finish, new Vector3(0f, 2f, 0f), new Vector3(12f, 4f, 1f), true);
            sceneMgr.objTriggerEnd = finish;

            GameObject camera = kit.Root("Main Camera", typeof(Camera), typeof(CameraFollow));
            camera.tag = "MainCamera";
            camera.GetComponent<CameraFollow>().target = player.transform;
            GameObject uiCamera = kit.Root("UICamera", typeof(Camera), typeof(CameraAdapter));
            // The UI camera is orthographic; CameraAdapter is added alongside it.
            uiCamera.GetComponent<Camera>().orthographic = true;
            GameObject scenery = kit.Root("Scenery", typeof(ChildAnimatorController));
            SceneKit.Child(scenery, "Flags", true, typeof(Animator));

            GameObject canvas = kit.Canvas("Canvas");
            // With the canvas centred at (960, 540) and sized 1920 x 1080, it covers the same 0 to
            // 1920 and 0 to 1080 range that Layout's grid fills.
            canvas.transform.position = new Vector3(960f, 540f, 0f);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920f, 1080f);
            UIMgr ui = canvas.AddComponent<UIMgr>();
            // The order of this array is relied on: index 0 is cast to UINode_MainMenu and index 3
            // to UINode_GradeMenu below.
            ui.arrUIRoot = new UINode[]
            {
                MainMenu(canvas),
                GameInfo(canvas, mainPlayer),
                ResultInfo(canvas),
                GradeMenu(canvas),
                UserInfo(canvas),
                Node<UINode_Failure>(canvas, "Failure"),
                SuccessInfo(canvas),
            };
            foreach (UINode screen in ui.arrUIRoot)
            {
                SceneKit.Fill(screen.gameObject, 4);
                // Every button on a screen, inactive ones included, that still has no Text
                // anywhere under it gets one named Text.
                foreach (Button button in screen.GetComponentsInChildren<Button>(true))
                {
                    if (button.GetComponentInChildren<Text>(true) == null)
                    {
                        SceneKit.Child<Text>(button.gameObject, "Text");
                    }
                }
            }
            // This runs after every screen is built, so each element is counted; the code panel is
            // skipped because CodePanel places its parts itself.
            Layout(ui.arrUIRoot, ((UINode_MainMenu)ui.arrUIRoot[0]).objPanelCode);
            SceneKit.Fill(player, 4);

            CarProgramParts.Build(kit, canvas);
            // The race's start and end run and stop the car's program.
            CarProgramManager carProgram = Resources.FindObjectsOfTypeAll<CarProgramManager>().First(p => p != null);
            TA_ProgramView programView = carProgram.programView;
            // Fresh events are created, so start and over each carry only this one persistent
            // call: Play at the start and Stop at the end.
            game.StartEvent = new UnityEvent();
            game.StartEvent.AddPersistentListener(new UnityAction(programView.Play));
            game.OverEvent = new UnityEvent();
            game.OverEvent.AddPersistentListener(new UnityAction(programView.Stop));
            // The grade menu's "back to the world" button.
            ((UINode_GradeMenu)ui.arrUIRoot[3]).m_button_backWorld.onClick.AddPersistentListener(new UnityAction(carProgram.BackToWorldMap));
            // The scene manager and each of the seven screens have their public audio-slot fields
            // filled.
            foreach (MonoBehaviour behaviour in new MonoBehaviour[] { sceneMgr }.Concat(ui.arrUIRoot))
            {
                Clips(behaviour);
            }
            // Sharing the race (CShare's texts are the racing tables'), with its four buttons.
            kit.Root("Share", typeof(ShareSDK), typeof(CShare), typeof(ShareTest));
            kit.Finish();
        }

        /// <summary>
        /// Gives every screen element its own place (a grid of 36-unit cells over the 1920 x 1080
        /// canvas), as a laid-out screen has, so that pointing at one element does not also point
        /// at others. The code panel has its own layout.
        /// </summary>
        static void Layout(UINode[] screens, GameObject codePanel)
        {
            // One counter runs across all screens, so elements on different screens still get
            // different cells until the grid wraps.
            int cell = 0;
            foreach (RectTransform rt in screens.SelectMany(s => s.GetComponentsInChildren<RectTransform>(true)))
            {
                // Screen roots keep their 1920 x 1080 size from Node, and everything under the
                // code panel keeps its own placement.
                if (screens.Any(s => s.gameObject == rt.gameObject) || rt.IsChildOf(codePanel.transform))
                {
                    continue;
                }
                rt.sizeDelta = new Vector2(30f, 30f);
                // The grid has 53 columns and 30 rows of 36 units, with a 30-unit rect in each
                // cell. Cell 0 lands at (18, 1062), and cell 54 (column 1, row 1) lands at (54,
                // 1026). From cell 1590 (53 x 30) the positions repeat.
                rt.position = new Vector3(18f + 36f * (cell % 53), 1062f - 36f * (cell / 53 % 30), 0f);
                cell++;
            }
        }

        static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static GameObject Part(CCombineCar car, GameObject part)
        {
            // Passing false keeps the part's local position, rotation and scale as they were
            // before reparenting.
            part.transform.SetParent(car.transform, false);
            return part;
        }

        /// <summary>
        /// A road piece: ground on layer Terrain, the end point 100 ahead, and near its end the
        /// trigger that lays the next piece.
        /// </summary>
        static CTerrain_Road RoadPiece(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            CTerrain_Road piece = go.AddComponent<CTerrain_Road>();
            GameObject ground = SceneKit.Child(go, "Ground", true);
            ground.layer = ItecPrefabs.TerrainLayer;
            // The ground is 20 wide and 100 long, running from z = 0 to z = 100 with its top at y
            // = 0.
            Box(ground, new Vector3(0f, -0.5f, 50f), new Vector3(20f, 1f, 100f), false);
            piece.tranEndPos = SceneKit.Child(go, "EndPos", true).transform;
            piece.tranEndPos.localPosition = new Vector3(0f, 0f, 100f);
            GameObject trigger = SceneKit.Child(go, "Trigger", true);
            // The trigger sits at z = 90, 10 short of the end point, so the next piece is laid
            // before the car reaches the end.
            trigger.transform.localPosition = new Vector3(0f, 0f, 90f);
            trigger.AddComponent<CTriggerTerrain>().pTerrain = piece;
            Box(trigger, new Vector3(0f, 1f, 0f), new Vector3(20f, 2f, 1f), true);
            return piece;
        }

        /// <summary>
        /// The audio slots (CAudioSlottInfo) get a clip named after the field, as the inspector sets.
        /// </summary>
        static void Clips(MonoBehaviour behaviour)
        {
            // Only public instance fields are read. A slot field named clipRun, for example, would
            // get the clip Audio/Racing/clipRun at volume 1.
            foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType == typeof(CAudioManager.CAudioSlottInfo))
                {
                    field.SetValue(behaviour, new CAudioManager.CAudioSlottInfo { pClip = ItecPrefabs.Clip(field.Name), fVolum = 1f });
                }
            }
        }

        /// <summary>
        /// A screen. The garage and the profile are open when the scene starts (the profile is
        /// filled by the server's reply while open, and the home reply closes both); the others
        /// are opened by the code.
        /// </summary>
        static T Node<T>(GameObject canvas, string name, bool active = false) where T : UINode
        {
            T node = SceneKit.Child<T>(canvas, name, active);
            RectTransform rt = node.gameObject.GetComponent<RectTransform>() ?? node.gameObject.AddComponent<RectTransform>();
            // Every screen covers the full 1920 x 1080 canvas.
            rt.sizeDelta = new Vector2(1920f, 1080f);
            return node;
        }

        static T Item<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            T item = SceneKit.Child<T>(parent, name, active);
            // A RectTransform is added only when the child has none, so UI components whose
            // creation already brings one are left alone.
            if (item.GetComponent<RectTransform>() == null)
            {
                item.gameObject.AddComponent<RectTransform>();
            }
            return item;
        }

        static Button Button(GameObject parent, string name)
        {
            // Each button gets an Image, a Button and a Text child, so
            // GetComponentInChildren<Text> finds its label later.
            Button button = SceneKit.Child(parent, name, true, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            SceneKit.Child<Text>(button.gameObject, "Text");
            return button;
        }

        static T[] Items<T>(GameObject parent, string name, int count, bool active = true) where T : Component
        {
            // Numbering starts at 1: Items(parent, "Rank", 5) creates Rank1 to Rank5.
            return Enumerable.Range(1, count).Select(i => Item<T>(parent, name + i, active)).ToArray();
        }

        static UINode GradeMenu(GameObject canvas)
        {
            UINode_GradeMenu node = Node<UINode_GradeMenu>(canvas, "GradeMenu");
            GameObject go = node.gameObject;
            // Four of each header text: time, title and status description.
            node.head_time = Items<Text>(go, "head_time", 4);
            node.head_title = Items<Text>(go, "head_title", 4);
            node.head_statusDesc = Items<Text>(go, "head_statusDesc", 4);
            GameObject rank = SceneKit.Child(go, "RankList", true);
            node.lstRankInfo = Items<CUIItem_Rank>(rank, "Rank", 5).ToList();
            node.homePage = Button(go, "homePage");
            // The home button exists but starts hidden.
            node.homePage.gameObject.SetActive(false);

            // The first-time guide: masks cover the screen and each step uncovers one part.
            node.objGuider = SceneKit.Child(go, "objGuider", false, typeof(RectTransform));
            node.lstMask = Items<Image>(node.objGuider, "Mask", 5).ToList();
            node.m_TextTitle = Item<Text>(node.objGuider, "m_TextTitle");
            node.objGuiderInfo = SceneKit.Child(node.objGuider, "objGuiderInfo", true, typeof(RectTransform));
            node.m_TextInfoTitle = Item<Text>(node.objGuiderInfo, "m_TextInfoTitle");
            node.m_TextInfo = Item<Text>(node.objGuiderInfo, "m_TextInfo");
            node.m_TextHint = Item<Text>(node.objGuider, "m_TextHint");
            node.m_ButtonCloseGuider = Button(node.objGuider, "m_ButtonCloseGuider");
            node.m_ButtonNext = Button(node.objGuider, "m_ButtonNext");
            node.m_button_EnterRace = Button(node.objGuider, "m_button_EnterRace");
            return node;
        }

        static UINode MainMenu(GameObject canvas)
        {
            UINode_MainMenu node = Node<UINode_MainMenu>(canvas, "MainMenu", true);
            GameObject go = node.gameObject;

            // Each name fills two fields by name. For example, "Code" sets m_UIButton_Code and
            // sets m_TextCode to that button's label.
            foreach (string name in new[] { "Start", "UserInfo", "View", "Change", "Code", "QA" })
            {
                Button button = Button(go, "m_UIButton_" + name);
                SceneKit.Set(node, "m_UIButton_" + name, button);
                SceneKit.Set(node, "m_Text" + name, button.GetComponentInChildren<Text>(true));
            }
            node.objPanelChange = SceneKit.Child(go, "objPanelChange", true, typeof(RectTransform));
            node.m_UILabel_Title = Item<Text>(node.objPanelChange, "m_UILabel_Title");
            node.m_Grid_PartButton = Item<GridLayoutGroup>(node.objPanelChange, "m_Grid_PartButton");
            // Part1 to Part3 exist only as children of the grid; no field here keeps a reference
            // to them.
            Items<UIItem_Part>(node.m_Grid_PartButton.gameObject, "Part", 3);
            node.m_Grid_PartDetail = Item<GridLayoutGroup>(node.objPanelChange, "m_Grid_PartDetail");
            Items<UIItem_PartDetail>(node.m_Grid_PartDetail.gameObject, "PartDetail", 3);
            node.m_ButtonClosePanel = Button(node.objPanelChange, "m_ButtonClosePanel");
            node.objPartInfo = SceneKit.Child(node.objPanelChange, "objPartInfo", false, typeof(RectTransform));
            node.m_textPartInfoTitle = Item<Text>(node.objPartInfo, "m_textPartInfoTitle");
            node.m_textPartInfo = Item<Text>(node.objPartInfo, "m_textPartInfo");

            node.m_objAttr = SceneKit.Child(go, "m_objAttr", false, typeof(RectTransform));
            // Each stat fills three fields by name. For example, "Acce" sets m_TextAcce,
            // m_TextAcceNum and m_SliderAcce.
            foreach (string stat in new[] { "Acce", "MaxSpeed", "Control" })
            {
                SceneKit.Set(node, "m_Text" + stat, Item<Text>(node.m_objAttr, "m_Text" + stat));
                SceneKit.Set(node, "m_Text" + stat + "Num", Item<Text>(node.m_objAttr, "m_Text" + stat + "Num"));
                SceneKit.Set(node, "m_Slider" + stat, Item<Slider>(node.m_objAttr, "m_Slider" + stat));
            }

            CodePanel(node);

            node.objGuider = SceneKit.Child(go, "objGuider", false, typeof(RectTransform));
            // The four masks are created inactive inside an inactive guide root.
            node.lstMask = Items<Image>(node.objGuider, "Mask", 4, false).ToList();
            foreach (string text in new[] { "m_TextTitle", "m_TextInfoTitle", "m_TextInfo", "m_TextHint", "m_TextCodeGuider", "m_TextChangeGuider", "m_TextAttrGuider" })
            {
                SceneKit.Set(node, text, Item<Text>(node.objGuider, text));
            }
            node.m_ButtonCloseGuider = Button(node.objGuider, "m_ButtonCloseGuider");
            node.m_ButtonNext = Button(node.objGuider, "m_ButtonNext");
            return node;
        }

        /// <summary>
        /// The block editor: five category buttons and palettes, the work area (operate area) and
        /// the root that dropped blocks go under. The canvas is in screen units.
        /// </summary>
        static void CodePanel(UINode_MainMenu node)
        {
            node.objPanelCode = SceneKit.Child(node.gameObject, "objPanelCode", false, typeof(RectTransform));
            GameObject panel = node.objPanelCode;
            node.m_TextCodeTitle = Item<Text>(panel, "m_TextCodeTitle");
            node.m_ButtonCloseCode = Button(panel, "m_ButtonCloseCode");
            node.objOperateArea = SceneKit.Child(panel, "objOperateArea", true, typeof(RectTransform), typeof(Image));
            // The work area and the code root share one 1000 x 900 rect at (1300, 540), so dropped
            // blocks lie over the area that receives them.
            Place(node.objOperateArea, new Vector2(1300f, 540f), new Vector2(1000f, 900f));
            node.tranCodeRoot = SceneKit.Child(panel, "tranCodeRoot", true, typeof(RectTransform)).transform;
            Place(node.tranCodeRoot.gameObject, new Vector2(1300f, 540f), new Vector2(1000f, 900f));

            string[] categories = { "Condition", "Var", "Judge", "Action", "Lane" };
            for (int i = 0; i < 5; i++)
            {
                // This indexes arrBlockly and arrTargetPanel from 0 to 4, so both arrays must
                // already have at least five slots.
                node.arrBlockly[i] = Button(panel, "Blockly_" + categories[i]);
                node.arrTargetPanel[i] = SceneKit.Child(panel, "Panel_" + categories[i], false, typeof(RectTransform));
                // Every palette is a 400 x 900 rect at (400, 540), left of the work area's centre
                // at x = 1300; each opens inactive.
                Place(node.arrTargetPanel[i], new Vector2(400f, 540f), new Vector2(400f, 900f));
            }
            // Within a palette the first block sits at y = 900 and the second at y = 780, 120
            // lower.
            Control(node.arrTargetPanel[0], "If", new Vector2(400f, 900f));
            VarJudge(node.arrTargetPanel[1], "Speed", EM_BlocklyType.emBT_Var, new Vector2(400f, 900f));
            VarJudge(node.arrTargetPanel[2], "RedLight", EM_BlocklyType.emBT_Judge, new Vector2(400f, 900f));
            Block<UIItem_MyBlockly>(node.arrTargetPanel[3], "SpeedUp", EM_BlocklyType.emBT_Condition, new Vector2(400f, 900f));
            Block<UIItem_MyBlockly>(node.arrTargetPanel[3], "Brake", EM_BlocklyType.emBT_Condition, new Vector2(400f, 780f));
            Block<UIItem_MyBlockly>(node.arrTargetPanel[4], "PassLane", EM_BlocklyType.emBT_Condition, new Vector2(400f, 900f));
            Block<UIItem_MyBlockly>(node.arrTargetPanel[4], "NormalLane", EM_BlocklyType.emBT_Condition, new Vector2(400f, 780f));
        }

        static void Place(GameObject go, Vector2 position, Vector2 size)
        {
            RectTransform rt = (RectTransform)go.transform;
            rt.sizeDelta = size;
            rt.position = position;
        }

        /// <summary>
        /// The block types a drop area accepts, as its [EnumFlags] field holds them: bit i for type i.
        /// </summary>
        static EM_BlocklyType Accepts(params EM_BlocklyType[] types)
        {
            // Each type t adds 1 << t; for example, types 1 and 2 would give 2 + 4 = 6.
            return (EM_BlocklyType)types.Sum(t => 1 << (int)t);
        }

        static CCheckEventArea Area(GameObject block, string name, EM_BlocklyType accepts, EM_EventAreaType slot, Vector2 position)
        {
            GameObject go = SceneKit.Child(block, name, true, typeof(RectTransform), typeof(Image), typeof(CCheckEventArea));
            // A drop area is 160 x 20 and placed at the absolute point it is given.
            Place(go, position, new Vector2(160f, 20f));
            CCheckEventArea area = go.GetComponent<CCheckEventArea>();
            area.pParentBlockly = block.GetComponent<UIItem_MyBlockly>();
            area.emBlockly = accepts;
            area.emEventAreaType = slot;
            return area;
        }

        /// <summary>
        /// A block 160 x 58 at the given point, which is its own button, with the area under it that
        /// the next block snaps to.
        /// </summary>
        static T Block<T>(GameObject palette, string name, EM_BlocklyType type, Vector2 position) where T : UIItem_MyBlockly
        {
            GameObject go = SceneKit.Child(palette, name, true, typeof(RectTransform), typeof(Image), typeof(Button), typeof(T));
            // Each block is 160 x 58, and its Text child carries the block's name.
            Place(go, position, new Vector2(160f, 58f));
            SceneKit.Child<Text>(go, "Text").text = name;
            T block = go.GetComponent<T>();
            block.m_ButtonSelf = go.GetComponent<Button>();
            block.m_emBlockly = type;
            // The base area is 50 below the block's point and accepts only condition blocks; a
            // block at (400, 900) gets its base area at (400, 850).
            block.imgBaseEventArea = (RectTransform)Area(go, "BaseEventArea", Accepts(EM_BlocklyType.emBT_Condition), EM_EventAreaType.emEAT_Base, position - new Vector2(0f, 50f)).transform;
            return block;
        }

        static void VarJudge(GameObject palette, string name, EM_BlocklyType type, Vector2 position)
        {
            UIItem_MyBlockly_Var_Judge block = Block<UIItem_MyBlockly_Var_Judge>(palette, name, type, position);
            // The variable and judge slot sits 40 to the right of the block's point and accepts
            // variable and judge blocks.
            block.rtLstInterEventArea.Add((RectTransform)Area(block.gameObject, "VJEventArea", Accepts(EM_BlocklyType.emBT_Var, EM_BlocklyType.emBT_Judge), EM_EventAreaType.emEAT_VJ01, position + new Vector2(40f, 0f)).transform);
        }

        /// <summary>
        /// A control block: its head with a condition slot, one nested link with its slot, and the
        /// foot under which the next block snaps.
        /// </summary>
        static void Control(GameObject palette, string name, Vector2 position)
        {
            UIItem_MyBlockly_Control block = Block<UIItem_MyBlockly_Control>(palette, name, EM_BlocklyType.emBT_Condition, position);
            GameObject go = block.gameObject;
            block.rtBase = (RectTransform)go.transform;
            // For the If block at (400, 900), the condition slot is at (440, 900), the link at
            // (340, 850), the foot at (400, 800) and the nested slot at (420, 850).
            block.imgVJEventArea = (RectTransform)Area(go, "VJEventArea", Accepts(EM_BlocklyType.emBT_Var, EM_BlocklyType.emBT_Judge), EM_EventAreaType.emEAT_VJ01, position + new Vector2(40f, 0f)).transform;
            GameObject link = SceneKit.Child(go, "Link", true, typeof(RectTransform), typeof(Image));
            Place(link, position - new Vector2(60f, 50f), new Vector2(20f, 50f));
            block.rtLstLink.Add((RectTransform)link.transform);
            GameObject foot = SceneKit.Child(go, "Node", true, typeof(RectTransform), typeof(Image));
            Place(foot, position - new Vector2(0f, 100f), new Vector2(160f, 20f));
            block.rtLstNode.Add((RectTransform)foot.transform);
            block.rtLstInterEventArea.Add((RectTransform)Area(go, "InterEventArea", Accepts(EM_BlocklyType.emBT_Condition), (EM_EventAreaType)1, position - new Vector2(-20f, 50f)).transform);
        }

        static UINode GameInfo(GameObject canvas, CMainPlayer player)
        {
            UINode_GameInfo node = Node<UINode_GameInfo>(canvas, "GameInfo");
            node.objReadyGo = SceneKit.Child(node.gameObject, "objReadyGo", false, typeof(RectTransform), typeof(Image), typeof(CBlink));
            // The blinking component blinks the ready panel's own Image.
            node.objReadyGo.GetComponent<CBlink>().imgTarget = node.objReadyGo.GetComponent<Image>();
            node.m_TextTimer = Item<Text>(node.objReadyGo, "m_TextTimer");
            node.objConfirmPanel = SceneKit.Child(node.gameObject, "objConfirmPanel", false, typeof(RectTransform));
            foreach (string text in new[] { "m_TextConfirmTitle", "m_TextConfirmContent" })
            {
                SceneKit.Set(node, text, Item<Text>(node.objConfirmPanel, text));
            }
            foreach (string button in new[] { "m_ButtonClose", "m_ButtonConfirm", "m_ButtonCancel" })
            {
                SceneKit.Set(node, button, Button(node.objConfirmPanel, button));
            }
            // The label fields are read from the Text children that Button adds.
            node.m_TextConfirm = node.m_ButtonConfirm.GetComponentInChildren<Text>(true);
            node.m_TextCancel = node.m_ButtonCancel.GetComponentInChildren<Text>(true);
            node.m_ButtonPause = Button(node.gameObject, "m_ButtonPause");
            node.m_TextPause = node.m_ButtonPause.GetComponentInChildren<Text>(true);
            // The timer slider is placed on this screen but assigned to the player, and it starts
            // hidden.
            player.timerSlider = Item<Slider>(node.gameObject, "timerSlider", false);
            return node;
        }

        static UINode ResultInfo(GameObject canvas)
        {
            UINode_ResultInfo node = Node<UINode_ResultInfo>(canvas, "ResultInfo");
            node.objWinResult = SceneKit.Child(node.gameObject, "objWinResult", false, typeof(RectTransform));
            // The win panel holds five share buttons, each assigned by field name.
            foreach (string button in new[] { "m_ButtonWechat", "m_ButtonFriendGroup", "m_ButtonQQ", "m_ButtonQQZone", "twitterBtn" })
            {
                SceneKit.Set(node, button, Button(node.objWinResult, button));
            }
            node.m_TextShare = Item<Text>(node.objWinResult, "m_TextShare");
            node.objLoseResult = SceneKit.Child(node.gameObject, "objLoseResult", false, typeof(RectTransform));
            node.m_UIButton_Change = Button(node.objLoseResult, "m_UIButton_Change");
            node.m_TextChange = node.m_UIButton_Change.GetComponentInChildren<Text>(true);
            node.m_UIButton_Code = Button(node.objLoseResult, "m_UIButton_Code");
            node.m_TextCode = node.m_UIButton_Code.GetComponentInChildren<Text>(true);
            node.m_ButtonConfirm = Button(node.gameObject, "m_ButtonConfirm");
            node.m_TextConfirm = node.m_ButtonConfirm.GetComponentInChildren<Text>(true);
            // The hidden panel holds a RawImage for the code picture and its own close button.
            node.obj2DCode = SceneKit.Child(node.gameObject, "obj2DCode", false, typeof(RectTransform));
            node.m_Ima2DCode = Item<RawImage>(node.obj2DCode, "m_Ima2DCode");
            node.m_ButtonClose = Button(node.obj2DCode, "m_ButtonClose");
            return node;
        }

        /// <summary>
        /// The success screen; its four share buttons are hidden until Share is pressed.
        /// </summary>
        static UINode SuccessInfo(GameObject canvas)
        {
            UINode_SuccessInfo node = Node<UINode_SuccessInfo>(canvas, "SuccessInfo");
            foreach (string name in new[] { "m_button_shareWxFriends", "m_button_shareWxSpace", "m_button_shareQqFriends", "m_button_shareQqSpace" })
            {
                Button button = Button(node.gameObject, name);
                // Hidden at creation; these four stay hidden until Share is pressed.
                button.gameObject.SetActive(false);
                SceneKit.Set(node, name, button);
            }
            return node;
        }

        static UINode UserInfo(GameObject canvas)
        {
            // The profile screen opens active, along with both of its panels.
            UINode_UserInfo node = Node<UINode_UserInfo>(canvas, "UserInfo", true);
            node.objPanelChoose = SceneKit.Child(node.gameObject, "objPanelChoose", true, typeof(RectTransform));
            node.m_ViewOption = Item<ScrollRect>(node.objPanelChoose, "m_ViewOption");
            node.m_Grid_Option = Item<GridLayoutGroup>(node.m_ViewOption.gameObject, "m_Grid_Option");
            // Eight option items, Option1 to Option8, under the scroll view's grid.
            Items<UIItem_Option>(node.m_Grid_Option.gameObject, "Option", 8);
            node.m_ButtonCloseChoose = Button(node.objPanelChoose, "m_ButtonCloseChoose");
            node.objPanelIcon = SceneKit.Child(node.gameObject, "objPanelIcon", true, typeof(RectTransform));
            node.m_Grid_Icon = Item<GridLayoutGroup>(node.objPanelIcon, "m_Grid_Icon");
            // Eight icon items, Icon1 to Icon8, under the icon grid.
            Items<UIItem_Icon>(node.m_Grid_Icon.gameObject, "Icon", 8);
            node.m_ButtonCloseIcon = Button(node.objPanelIcon, "m_ButtonCloseIcon");
            return node;
        }
    }
}
