// Runtime-editor layer of the project: the scene's axis gizmo.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// The orientation gizmo in a corner of the scene view. OnLeftGizmo tells whether the left
    /// property panel is shown, i.e. on which side the gizmo keeps clear of it.
    /// </summary>
    public class TA_SceneGizmo : MonoBehaviour
    {
        public static TA_SceneGizmo Instance { get; private set; }

        public bool OnLeftGizmo { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
