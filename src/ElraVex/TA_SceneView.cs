// Runtime-editor layer of the project: the 3D scene view.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// The part of the editor that shows the 3D scene. A click there (press and release without
    /// moving) outside play mode selects the actor under the pointer, or clears the selection
    /// when there is none. Is_LockInput tells that the camera is locked (following an actor or
    /// fixed by the venue), so venue camera settings are not applied.
    /// </summary>
    public class TA_SceneView : TA_EditorWindow
    {
        /// <summary>
        /// Largest pointer movement in pixels between press and release that still counts as a
        /// click.
        /// </summary>
        public float ClickTolerance = 4f;

        public bool Is_LockInput { get; set; }

        private bool m_wasDown;
        private bool m_pressInScene;
        private Vector3 m_pressPosition;

        public void LockInput()
        {
            Is_LockInput = true;
        }

        public void UnlockInput()
        {
            Is_LockInput = false;
        }

        private void Update()
        {
            bool down = Input.GetMouseButton(0);
            if (down && !m_wasDown)
            {
                m_pressInScene = IsPointerOnScene();
                m_pressPosition = Input.mousePosition;
            }
            else if (!down && m_wasDown && m_pressInScene)
            {
                m_pressInScene = false;
                Vector3 moved = Input.mousePosition - m_pressPosition;
                if (moved.magnitude <= ClickTolerance && !TA_EditorApplication.IsPlaying && IsPointerOnScene())
                {
                    TA_ExposeToEditor actor = TA_EditorApplication.PointerActor();
                    TA_EditorSelection.activeObject = actor != null ? actor.gameObject : null;
                }
            }
            m_wasDown = down;
        }

        /// <summary>
        /// True when the pointer is over the 3D scene itself, not over a window or other UI drawn
        /// on top of it (such as the selected actor's handles).
        /// </summary>
        private bool IsPointerOnScene()
        {
            if (!TA_EditorApplication.IsPointerOverWindow(EditorWindowType.SceneView))
            {
                return false;
            }
            GameObject ui = TA_EditorApplication.PointerUIObject();
            return ui == null || ui == gameObject;
        }
    }
}
