// Runtime-editor layer of the project: editor-wide state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElraVex
{
    /// <summary>
    /// Kinds of editor windows. None is the value of a window whose kind is not set.
    /// </summary>
    public enum EditorWindowType
    {
        SceneView,
        ProgramView,
        HierarchyView,
        None = -1,
    }

    /// <summary>
    /// Editor-wide state: the current venue and project, play mode, the scene camera and the
    /// registered editor windows.
    /// </summary>
    public static class TA_EditorApplication
    {
        /// <summary>
        /// Raised when IsPlaying changes.
        /// </summary>
        public static event Action PlaymodeStateChanged;

        public static string CurrentVenueName = string.Empty;
        public static string CurrentLoadedProjectPath = string.Empty;
        public static bool DidCreatedRecentProjectWindow;
        public static Vector3 VenueCameraPosition;
        public static CourseItemJsonData m_currentCourseItem = new CourseItemJsonData();

        private static bool s_isPlaying;
        private static readonly List<TA_EditorWindow> s_windows = new List<TA_EditorWindow>();

        public static bool IsPlaying
        {
            get { return s_isPlaying; }
            set
            {
                if (s_isPlaying == value)
                {
                    return;
                }
                s_isPlaying = value;
                if (PlaymodeStateChanged != null)
                {
                    PlaymodeStateChanged();
                }
            }
        }

        /// <summary>
        /// Leaves play mode without raising PlaymodeStateChanged: for a new editor session, whose
        /// objects have not subscribed yet, while the subscribers of the old one are gone.
        /// </summary>
        internal static void ResetPlayMode()
        {
            s_isPlaying = false;
        }

        /// <summary>
        /// The camera that renders the scene being edited (the main camera).
        /// </summary>
        public static Camera ActiveSceneCamera
        {
            get { return Camera.main; }
        }

        /// <summary>
        /// The kind of window last pressed with the left mouse button (TA_Editor keeps it).
        /// </summary>
        public static EditorWindowType ActiveWindowType = EditorWindowType.SceneView;

        public static TA_EditorWindow GetWindow(EditorWindowType type)
        {
            for (int i = s_windows.Count - 1; i >= 0; i--)
            {
                TA_EditorWindow window = s_windows[i];
                if (window == null)
                {
                    s_windows.RemoveAt(i);
                }
                else if (window.WindowType == type)
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the topmost UI object under the pointer belongs to a window of this kind.
        /// Where no editor window is under the pointer, the pointer is over the scene view.
        /// </summary>
        public static bool IsPointerOverWindow(EditorWindowType type)
        {
            return WindowTypeUnderPointer() == type;
        }

        internal static EditorWindowType WindowTypeUnderPointer()
        {
            GameObject ui = PointerUIObject();
            TA_EditorWindow window = ui != null ? ui.GetComponentInParent<TA_EditorWindow>() : null;
            return window != null ? window.WindowType : EditorWindowType.SceneView;
        }

        /// <summary>
        /// The topmost UI object under the mouse pointer, or null.
        /// </summary>
        internal static GameObject PointerUIObject()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return null;
            }
            PointerEventData data = new PointerEventData(eventSystem);
            data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            eventSystem.RaycastAll(data, results);
            foreach (RaycastResult result in results)
            {
                if (result.gameObject != null)
                {
                    return result.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The exposed actor the mouse pointer is over in the 3D scene, or null.
        /// </summary>
        internal static TA_ExposeToEditor PointerActor()
        {
            RaycastHit hit;
            if (RaycastScene(out hit) && hit.transform != null)
            {
                return hit.transform.GetComponentInParent<TA_ExposeToEditor>();
            }
            return null;
        }

        internal static bool RaycastScene(out RaycastHit hit)
        {
            hit = new RaycastHit();
            Camera camera = ActiveSceneCamera;
            if (camera == null)
            {
                return false;
            }
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            return Physics.Raycast(ray, out hit, 10000f);
        }

        internal static void RegisterWindow(TA_EditorWindow window)
        {
            if (window.WindowType == EditorWindowType.None)
            {
                window.WindowType = DefaultWindowType(window);
            }
            if (!s_windows.Contains(window))
            {
                s_windows.Add(window);
            }
        }

        internal static void UnregisterWindow(TA_EditorWindow window)
        {
            s_windows.Remove(window);
        }

        private static EditorWindowType DefaultWindowType(TA_EditorWindow window)
        {
            if (window is TA_ProgramView)
            {
                return EditorWindowType.ProgramView;
            }
            if (window is TA_HierarchyWindow)
            {
                return EditorWindowType.HierarchyView;
            }
            if (window is TA_SceneView)
            {
                return EditorWindowType.SceneView;
            }
            return EditorWindowType.None;
        }
    }
}
