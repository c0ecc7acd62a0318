// Runtime-editor layer of the project: the editor's scene root.
using System;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// The scene editor's root object: it holds the scene view, the UI canvas, the VR rig and the
    /// dialogs the toolbar opens, and keeps TA_EditorApplication.ActiveWindowType up to date.
    /// </summary>
    public class TA_Editor : MonoBehaviour
    {
        public static TA_Editor Instance { get; private set; }

        public TA_SceneView SceneView;
        public RectTransform CanvasRectTrans;
        public GameObject SolvodexGo;

        [SerializeField]
        private TA_VRExportDialog m_vrExportDialog;
        [SerializeField]
        private TA_VenuePropertyDialog m_venuePropertyDialog;
        [SerializeField]
        private TA_HierarchyWindow m_hierarchyWindow;
        [SerializeField]
        private TA_HelpPopupDialog m_helpPopupDialog;
        [SerializeField]
        private CourseListDialog m_courseDialog;

        private bool m_wasDown;

        private void Awake()
        {
            Instance = this;
            // A new editor session starts in edit mode, with the scene view active and an empty history; records of an
            // earlier session refer to objects that are gone. Leaving the editor while playing
            // (Back stops the VM without its onStopped) would otherwise keep IsPlaying set.
            TA_EditorApplication.ResetPlayMode();
            TA_EditorApplication.ActiveWindowType = EditorWindowType.SceneView;
            TA_EditorUndo.Purge();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Update()
        {
            // The window pressed with the left button becomes the active one.
            bool down = Input.GetMouseButton(0);
            if (down && !m_wasDown)
            {
                TA_EditorApplication.ActiveWindowType = TA_EditorApplication.WindowTypeUnderPointer();
            }
            m_wasDown = down;
        }

        /// <summary>
        /// Shows or hides the VR export dialog; okAction runs when its first option is confirmed.
        /// </summary>
        public void ShowVRExportDialog(bool show, Action okAction)
        {
            if (m_vrExportDialog != null)
            {
                m_vrExportDialog.DapengAction = okAction;
                m_vrExportDialog.Show(show);
            }
        }

        public void ShowVenuePropertyDialog(bool show)
        {
            if (m_venuePropertyDialog != null)
            {
                m_venuePropertyDialog.Show(show);
            }
        }

        public void ShowHierarchyWindow(bool show)
        {
            if (m_hierarchyWindow != null)
            {
                m_hierarchyWindow.gameObject.SetActive(show);
            }
        }

        public void ShowHelpPopupDialog(bool show)
        {
            if (m_helpPopupDialog != null)
            {
                m_helpPopupDialog.gameObject.SetActive(show);
            }
        }

        public void ShowCourseDialog(bool show)
        {
            if (m_courseDialog != null)
            {
                m_courseDialog.gameObject.SetActive(show);
            }
        }
    }
}
