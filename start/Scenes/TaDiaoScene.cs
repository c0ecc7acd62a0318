using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene TaDiao, the tower-crane game: ground, the ship, and a dock holding the ten containers,
    /// all inside the safe range; the crane with the camera's follow point; the music source; the
    /// canvas with the tip text, the guide button over the control tips and the back button. The
    /// hook hangs 10 above the crane's foot; the containers fall when let go.
    /// </summary>
    public static class TaDiaoScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            TaDiaoGameController game = kit.Root<TaDiaoGameController>("TaDiaoGameController");
            game.f_safeRange = SceneKit.Child(game.gameObject, "SafeRange", true, typeof(BoxCollider));
            game.f_safeRange.tag = TaDiaoStringConfig.TagString.SafeRange;
            game.f_safeRange.GetComponent<BoxCollider>().isTrigger = true;
            game.f_backClip = new AudioClip { name = "f_backClip" };
            game.f_backAudioSource = SceneKit.Child<AudioSource>(game.gameObject, TaDiaoStringConfig.GameObjectString.TaDiaoAudioSourceManager);
            game.f_backAudioSource.clip = game.f_backClip;
            game.f_backAudioSource.loop = true;

            Solid(kit, "Ground", TaDiaoStringConfig.TagString.Ground, new Vector3(0, -0.5f, 0), new Vector3(50, 1, 50));
            Solid(kit, "Ship", TaDiaoStringConfig.TagString.Ship, new Vector3(10, 0.5f, 0), new Vector3(4, 1, 16));
            Solid(kit, "Dock", "Untagged", new Vector3(-10, 0.5f, 0), new Vector3(4, 1, 16));
            for (int i = 0; i < 10; i++)
            {
                GameObject container = kit.Root("Container" + (i + 1), typeof(BoxCollider), typeof(Rigidbody), typeof(TaDiaoPropContainer));
                container.tag = TaDiaoStringConfig.TagString.PropContainer;
                container.transform.position = new Vector3(-10 + (i % 2) * 1.5f, 1.5f, -6 + (i / 2) * 3f);
                container.GetComponent<TaDiaoPropContainer>().f_gameController = game;
            }

            GameObject crane = kit.Root("TaDiao");
            crane.tag = TaDiaoStringConfig.TagString.Player;
            Transform cameraPoint = SceneKit.Child(crane, "CameraPoint", true).transform;
            cameraPoint.position = new Vector3(0, 20, -20);
            cameraPoint.eulerAngles = new Vector3(30, 0, 0);
            TaDiaoDiaoGou hook = SceneKit.Child<TaDiaoDiaoGou>(crane, "DiaoGou");
            hook.tag = TaDiaoStringConfig.TagString.DiaoGou;
            hook.transform.position = new Vector3(0, 10, 0);
            BoxCollider hookBox = hook.gameObject.AddComponent<BoxCollider>();
            hookBox.isTrigger = true;
            hookBox.size = new Vector3(1, 0.5f, 1);
            hook.f_gameController = game;
            hook.f_moveSpeed = 10f;
            hook.f_liftSpeed = 5f;
            hook.f_minHeight = 1f;
            hook.f_maxHeight = 10f;
            GameObject camera = kit.Root(TaDiaoStringConfig.TagString.MainCamera, typeof(Camera), typeof(AudioListener), typeof(TaDiaoCameraFollow));
            camera.tag = TaDiaoStringConfig.TagString.MainCamera;
            camera.GetComponent<TaDiaoCameraFollow>().f_CameraPoint = cameraPoint;

            GameObject canvas = kit.Canvas("Canvas");
            TaDiaoUIManager ui = canvas.AddComponent<TaDiaoUIManager>();
            ui.f_tipsCanvas = canvas.GetComponent<Canvas>();
            ui.f_tipsText = SceneKit.Child<Text>(canvas, "f_tipsText");
            ui.f_controlTipsText = SceneKit.Child(canvas, "f_controlTipsText", true, typeof(Image));
            ui.f_guideBtn = SceneKit.Child(canvas, "f_guideBtn", true, typeof(Image), typeof(Button)).GetComponent<Button>();
            ui.f_guideBtnText = SceneKit.Child<Text>(ui.f_guideBtn.gameObject, "f_guideBtnText");
            ui.f_gameController = game;
            Button back = SceneKit.Child(canvas, "BackBtn", true, typeof(Image), typeof(Button)).GetComponent<Button>();
            back.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(game.BacktoWorkSpace));
            game.f_uiManager = ui;
            kit.Finish();
        }

        /// <summary>
        /// The crane model as the editor's port shows it: tagged "Tadiao" (TA_SceneManager gives it
        /// TadiaoBehaviour), with the jib, pulley block and tensioning system that show a label on
        /// hover and the cab that opens the game, each with its ShowPoint.
        /// </summary>
        public static GameObject EditorModel()
        {
            GameObject model = new GameObject("Tadiao");
            model.tag = "Tadiao";
            Part(model, "Qizhongbi", new Vector3(0, 30, 10));
            Part(model, "Hualunzu", new Vector3(0, 28, 20));
            Part(model, "Zhangjinxitong", new Vector3(0, 34, 0));
            Part(model, "Jiashishi", new Vector3(0, 26, 1));
            return model;
        }

        static void Part(GameObject model, string name, Vector3 position)
        {
            GameObject part = SceneKit.Child(model, name, true);
            part.transform.localPosition = position;
            SceneKit.Child(part, "ShowPoint", true).transform.localPosition = new Vector3(0, 1.5f, 0);
        }

        static void Solid(SceneKit kit, string name, string tag, Vector3 position, Vector3 size)
        {
            GameObject go = kit.Root(name, typeof(BoxCollider));
            go.tag = tag;
            go.transform.position = position;
            go.GetComponent<BoxCollider>().size = size;
        }
    }
}
