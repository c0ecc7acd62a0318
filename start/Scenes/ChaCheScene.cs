/*
 * Builds the forklift scene in code and gathers its parts into ChaCheGameMain, which ends up
 * holding the player, the UI manager, the box stack and the truck's drop point. The player is
 * built before the camera, so the follow component can be pointed at the player's CameraPoint
 * child. The truck is built before main takes its animation and audio. Clips are empty objects
 * that carry only a name. EditorModel builds a separate, tagged forklift model with the point its
 * dialog opens at.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene ChaChe, the forklift game: the forklift (forks, wheel, the two levers, the six fork
    /// clips) faces +z at the origin; the box stack is 5 ahead, the truck with its load bed 5 to the
    /// right; a camera follows the forklift; the canvas holds the tip text, the guide button over
    /// the control tips, the music and the back button.
    /// </summary>
    public static class ChaCheScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            ChaCheGameMain main = kit.Root<ChaCheGameMain>("ChaCheGameMain");
            // A 20 x 20 play area; its four bounding walls are children Wall0 to Wall3 of the main
            // object.
            main.f_PlayArea = new Vector2(20, 20);
            main.f_AreaWalls = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                main.f_AreaWalls[i] = SceneKit.Child(main.gameObject, "Wall" + i, true).transform;
            }
            // The truck's leave time, stay time and move speed, stored on main for its truck
            // cycle.
            main.f_YunShuCheLeaveTime = 6f;
            main.f_YunShuCheStayTime = 2f;
            main.f_YunShuCheSpeed = 2f;

            ChaChePlayer player = kit.Root<ChaChePlayer>("ChaChe");
            player.f_MoveSpeed = 2f;
            player.f_RotateSpeed = 50f;
            player.f_FangXiangPan = SceneKit.Child(player.gameObject, "f_FangXiangPan", true);
            // Each lever gets an EventTrigger on creation, so the two lines after this one can
            // read the triggers back from the new children.
            player.f_UpCaoZongGan = SceneKit.Child(player.gameObject, "f_UpCaoZongGan", true, typeof(EventTrigger));
            player.f_DownCaoZongGan = SceneKit.Child(player.gameObject, "f_DownCaoZongGan", true, typeof(EventTrigger));
            player.f_UPCaoZongGanEventTrigger = player.f_UpCaoZongGan.GetComponent<EventTrigger>();
            player.f_DownCaoZongGanEventTrigger = player.f_DownCaoZongGan.GetComponent<EventTrigger>();
            // Tilt angles for the levers: the up lever turns to -30 degrees about x and the down
            // lever to +30.
            player.f_UPCaoZongGanUpAngle = new Vector3(-30, 0, 0);
            player.f_DownCaoZongGanDownAngle = new Vector3(30, 0, 0);
            player.f_ChaZi = SceneKit.Child(player.gameObject, "f_ChaZi", true).transform;
            // The forks sit one unit ahead of the forklift's origin, along its local +z.
            player.f_ChaZi.localPosition = new Vector3(0, 0, 1);
            // The engine sound loops on the forklift itself; the separate one-shot AudioSource
            // child plays the lever and turn-off clips over it.
            player.f_AudioSource = player.gameObject.AddComponent<AudioSource>();
            player.f_AudioSource.clip = new AudioClip { name = "engine" };
            player.f_AudioSource.loop = true;
            player.f_AudioSourceOneShot = SceneKit.Child<AudioSource>(player.gameObject, "f_AudioSourceOneShot");
            player.f_CaoZongGanClip = new AudioClip { name = "f_CaoZongGanClip" };
            player.f_TurnOffClip = new AudioClip { name = "f_TurnOffClip" };
            player.f_animation = player.gameObject.AddComponent<Animation>();
            // Each of the six lift animations is added under the name ChaCheStringConfig holds for
            // it, so a play call by that name finds a clip of length 1.
            foreach (string clip in new[] { ChaCheStringConfig.f_UPHaveToHaveAnimation, ChaCheStringConfig.f_UPHaveToNoneAnimation,
                ChaCheStringConfig.f_UPNoneToNoneAnimation, ChaCheStringConfig.f_DownHaveToHaveAnimation,
                ChaCheStringConfig.f_DownHaveToNoneAnimation, ChaCheStringConfig.f_DownNoneToNoneAnimation })
            {
                player.f_animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
            }
            // With automatic play off, no lift animation runs when the scene starts.
            player.f_animation.playAutomatically = false;
            Transform cameraPoint = SceneKit.Child(player.gameObject, "CameraPoint", true).transform;
            // The camera point is 3 up and 4 behind in the forklift's local space, so it moves and
            // turns with the forklift.
            cameraPoint.localPosition = new Vector3(0, 3, -4);

            GetBox getBox = kit.Root<GetBox>("GetBox");
            // The box stack stands 5 ahead of the forklift; the forks count as near it within 1.5.
            getBox.transform.position = new Vector3(0, 0, 5);
            getBox.f_LimitDistance = 1.5f;
            Boxes(getBox.gameObject);

            GameObject truck = kit.Root("YunShuChe", typeof(Animation), typeof(AudioSource));
            // The truck stands 5 to the right and is turned 90 degrees about y, so its forward
            // axis points along +x.
            truck.transform.position = new Vector3(5, 0, 0);
            truck.transform.eulerAngles = new Vector3(0, 90, 0);
            Animation drive = truck.GetComponent<Animation>();
            // The drive clip loops once started, but automatic play is off, so the truck stays put
            // until the game starts it.
            drive.clip = new AnimationClip { name = "yunshuche", wrapMode = WrapMode.Loop };
            drive.playAutomatically = false;
            truck.GetComponent<AudioSource>().clip = new AudioClip { name = "yunshuche" };
            truck.GetComponent<AudioSource>().loop = true;
            // PutBox is a child of the truck, so the load bed and its boxes move with the truck;
            // it uses the same 1.5 reach as the stack.
            PutBox putBox = SceneKit.Child<PutBox>(truck, "PutBox");
            putBox.f_LimitDistance = 1.5f;
            Boxes(putBox.gameObject);
            main.f_YunShuChe = truck;
            main.f_YunShuCheAnimation = drive;
            main.f_AudioSource = truck.GetComponent<AudioSource>();

            GameObject camera = kit.Root("Main Camera", typeof(Camera), typeof(AudioListener), typeof(ChaCheCameraFollow));
            // The MainCamera tag makes this camera the one Camera.main returns.
            camera.tag = "MainCamera";
            camera.GetComponent<ChaCheCameraFollow>().f_CameraPoint = cameraPoint;

            GameObject canvas = kit.Canvas("Canvas");
            ChaCheUIManager ui = canvas.AddComponent<ChaCheUIManager>();
            ui.f_TipText = SceneKit.Child<Text>(canvas, "f_TipText");
            ui.f_ControlTips = SceneKit.Child(canvas, "f_ControlTips", true, typeof(Image));
            ui.f_GuideBtn = SceneKit.Child(canvas, "f_GuideBtn", true, typeof(Image), typeof(Button)).GetComponent<Button>();
            ui.f_GuideBtnText = SceneKit.Child<Text>(ui.f_GuideBtn.gameObject, "f_GuideBtnText");
            ui.f_BackAudioSource = SceneKit.Child<AudioSource>(canvas, "f_BackAudioSource");
            ui.f_BackAudioSource.clip = new AudioClip { name = "music" };
            ui.f_BackAudioSource.loop = true;
            Button back = SceneKit.Child(canvas, "BackBtn", true, typeof(Image), typeof(Button)).GetComponent<Button>();
            back.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(main.BacktoWorkSpace));

            main.f_ChaChePlayer = player;
            main.f_ChaCheUIManager = ui;
            main.f_GetBox = getBox;
            main.f_PutBox = putBox;
            kit.Finish();
        }

        /// <summary>
        /// The forklift model as the editor's port shows it: tagged "Chache" (TA_SceneManager gives it
        /// DriverBehaviour), with the point its world dialog opens at.
        /// </summary>
        public static GameObject EditorModel()
        {
            GameObject model = new GameObject("Chache");
            model.tag = "Chache";
            // ShowPoint is 2.5 above the model's origin.
            SceneKit.Child(model, "ShowPoint", true).transform.localPosition = new Vector3(0, 2.5f, 0);
            return model;
        }

        /// <summary>The five boxes of a stack or of the truck's load bed, one above another.</summary>
        static void Boxes(GameObject parent)
        {
            // Box1 is placed at y = 0 and Box5 at y = 4, one unit apart in the parent's local
            // space.
            for (int i = 1; i <= 5; i++)
            {
                SceneKit.Child(parent, "Box" + i, true).transform.localPosition = new Vector3(0, i - 1, 0);
            }
        }
    }
}
