// Stand-in for the solvodex VR library's headset components (device library not available here).
using UnityEngine;

namespace solvodex
{
    /// <summary>The headset: display modes only, no rendering here.</summary>
    public class SolvodexDevice : MonoBehaviour
    {
        public static SolvodexDevice _instance;

        private bool monoScopic;
        private bool freezed;

        private void Awake()
        {
            _instance = this;
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public void MonoScopic(bool enable)
        {
            monoScopic = enable;
        }

        public bool GetMonoScopic()
        {
            return monoScopic;
        }

        public void Freeze(bool enable)
        {
            freezed = enable;
        }

        public bool GetFreezed()
        {
            return freezed;
        }
    }

    /// <summary>
    /// The VR camera rig. _left_transform is the left eye: a child "LeftEye" is made in Awake
    /// when none is set, so it follows the rig's pose.
    /// </summary>
    public class SolvodexCameraRig : MonoBehaviour
    {
        public Transform _left_transform;

        private void Awake()
        {
            if (_left_transform == null)
            {
                _left_transform = new GameObject("LeftEye").transform;
                _left_transform.SetParent(transform, false);
            }
        }

        /// <summary>Shuts the device library down; nothing is running here, so it only logs.</summary>
        public static void End()
        {
            Debug.Log("SolvodexCameraRig: End");
        }
    }

    /// <summary>GUI drawn into the headset view; OnSolvodexGUI is never called here (no renderer).</summary>
    public abstract class SolvodexGUI : MonoBehaviour
    {
        public abstract void OnSolvodexGUI();
    }
}
