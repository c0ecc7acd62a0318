// Stand-in for the solvodex VR library's headset components (device library not available here).
using UnityEngine;

namespace solvodex
{
    /// <summary>
    /// The headset: display modes only, no rendering here. Waking it configures the engine for
    /// the device (the project's ConfigEngine.Init).
    /// </summary>
    public class SolvodexDevice : MonoBehaviour
    {
        public static SolvodexDevice _instance;

        private bool monoScopic;
        private bool freezed;

        private void Awake()
        {
            _instance = this;
            ProjectCode.CallStatic("solvodex.ConfigEngine", "Init");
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
    /// when none is set, so it follows the rig's pose. Each frame it updates the registered
    /// peripherals (the project's SolvodexPeripheralManager), until End shuts the library down;
    /// enabling a rig starts it again.
    /// </summary>
    public class SolvodexCameraRig : MonoBehaviour
    {
        public Transform _left_transform;

        /// <summary>True after End, until a rig is enabled again.</summary>
        public static bool Ended { get; private set; }

        static SolvodexCameraRig()
        {
            EngineLoop.Resetting += () => Ended = false;
        }

        private void Awake()
        {
            if (_left_transform == null)
            {
                _left_transform = new GameObject("LeftEye").transform;
                _left_transform.SetParent(transform, false);
            }
        }

        private void OnEnable()
        {
            if (Ended)
            {
                Ended = false;
                ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "PeripheralsResume");
            }
        }

        private void Update()
        {
            if (!Ended)
            {
                ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "PeripheralsUpdate");
            }
        }

        /// <summary>Shuts the device library down: the peripherals are paused and no longer updated.</summary>
        public static void End()
        {
            Debug.Log("SolvodexCameraRig: End");
            if (!Ended)
            {
                Ended = true;
                ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "PeripheralsPause");
            }
        }
    }

    /// <summary>GUI drawn into the headset view; OnSolvodexGUI is never called here (no renderer).</summary>
    public abstract class SolvodexGUI : MonoBehaviour
    {
        public abstract void OnSolvodexGUI();
    }
}
