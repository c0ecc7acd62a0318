/*
 * Drives a screen-space handle panel for one actor and lets it switch the runtime editing tool.
 * Every frame it follows the owner's world position projected by the owner's camera. Until owner
 * is set, the panel stays where it is. Start wires press, release, enter and exit callbacks on the
 * move and scale buttons through EventTriggerListener, plus a listener on the rotate toggle. A
 * press sets TA_EditorRunTimeTools.Current and hides the other handles. A release shows all of
 * them again. The four read-only flags expose hover and press state for other components to poll.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
    public class UI_ActorSelect : MonoBehaviour
    {

        /// <summary>
        /// Marked NonSerialized so Unity neither saves nor shows this reference; it is assigned at
        /// runtime.
        /// </summary>
        [System.NonSerialized]
        public TA_Actor owner;

        public Button moveButton;
        public Button scaleButton;
        public Toggle rotateToggle;
        public GameObject bgObj;
        public GameObject moveObj;
        public GameObject scaleObj;
        public GameObject rotateObj;

        /// <summary>
        /// True between pointer enter and pointer exit on the move button.
        /// </summary>
        public bool IsPointerInMove
        {
            private set;
            get;
        }

        public bool IsPointerInScale
        {
            private set;
            get;
        }

        /// <summary>
        /// True from a press on the move button until a release on either button.
        /// </summary>
        public bool IsClickingMove
        {
            private set;
            get;
        }

        public bool IsClickingScale
        {
            private set;
            get;
        }

        void Start()
        {
            // In a chess venue the move button is disabled and its image stops being a raycast
            // target, so pointer events no longer land on it.
            if (TA_SceneManager.Instance.CheckIsChessVenue())
            {
                moveButton.interactable = false;
                moveButton.GetComponent<Image>().raycastTarget = false;
            }

            // Both buttons share one handler per event, and each handler tells them apart by the
            // GameObject passed in.
            EventTriggerListener.Get(moveButton.gameObject).onPress = OnPressController;
            EventTriggerListener.Get(scaleButton.gameObject).onPress = OnPressController;

            EventTriggerListener.Get(moveButton.gameObject).onRelease = OnReleaseController;
            EventTriggerListener.Get(scaleButton.gameObject).onRelease = OnReleaseController;

            // Rotate is a toggle rather than a press, so it stays selected until it is switched
            // off.
            rotateToggle.onValueChanged.AddListener(OnClickRotate);

            EventTriggerListener.Get(moveButton.gameObject).onEnter = onEnterButton;
            EventTriggerListener.Get(scaleButton.gameObject).onEnter = onEnterButton;
            EventTriggerListener.Get(moveButton.gameObject).onExit = onExitButton;
            EventTriggerListener.Get(scaleButton.gameObject).onExit = onExitButton;
        }

        // Update is called once per frame
        void Update()
        {
            if (owner != null && owner.GetCamera() != null)
            {
                // WorldToScreenPoint stores the depth in front of the camera in z. A negative z
                // means the actor is behind the camera, so the panel keeps its last position
                // instead of jumping to a mirrored point.
                Vector3 pos = owner.GetCamera().WorldToScreenPoint(owner.transform.position);
                if (pos.z >= 0)
                {
                    // With z cleared, only the screen x and y place the panel.
                    pos.z = 0;
                    this.transform.position = pos;
                }
            }
        }

        void onEnterButton(GameObject obj)
        {
            if (obj == moveButton.gameObject)
            {
                IsPointerInMove = true;
            }
            else if (obj == scaleButton.gameObject)
            {
                IsPointerInScale = true;
            }
        }

        void onExitButton(GameObject obj)
        {
            if (obj == moveButton.gameObject)
            {
                IsPointerInMove = false;
            }
            else if (obj == scaleButton.gameObject)
            {
                IsPointerInScale = false;
            }
        }

        public void OnPressController(GameObject obj)
        {
            if (obj == moveButton.gameObject)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Move;
                IsClickingMove = true;

                // While dragging, only the pressed handle stays visible; the background and the
                // other handles are hidden.
                bgObj.SetActive(false);
                scaleObj.SetActive(false);
                rotateObj.SetActive(false);
            }
            else if (obj == scaleButton.gameObject)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Scale;
                IsClickingScale = true;

                bgObj.SetActive(false);
                moveObj.SetActive(false);
                rotateObj.SetActive(false);
            }
        }

        /// <summary>
        /// Restores all four objects and clears both clicking flags, whichever button was pressed.
        /// </summary>
        public void OnReleaseController(GameObject obj)
        {
            bgObj.SetActive(true);
            moveObj.SetActive(true);
            scaleObj.SetActive(true);
            rotateObj.SetActive(true);

            IsClickingMove = false;
            IsClickingScale = false;
        }

        /// <summary>
        /// Turning rotate off falls back to Move, not to whichever tool was active before.
        /// </summary>
        public void OnClickRotate(bool value)
        {
            if (value)
            {
                moveObj.SetActive(false);
                scaleObj.SetActive(false);
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Rotate;
            }
            else
            {
                moveObj.SetActive(true);
                scaleObj.SetActive(true);
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Move;
            }
        }

        public void OnClickScript()
        {
            // The as cast turns a window of another type into null, and in that case nothing
            // happens.
            TA_ProgramView window = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
            if (window != null)
            {
                window.Show(true);
                window.SetActor(owner, false);
            }
        }
    }
}
