// Stand-in for the solvodex VR library's Daydream controller types (device library not available here).
using System;
using UnityEngine;

namespace solvodex
{
    /// <summary>Numbers follow the library's CONTROLLER_API_* codes; Error is this side's own.</summary>
    public enum SolvodexControllerApiStatus
    {
        Error = -1,
        Ok = 0,
        Unsupported = 1,
        NotAuthorized = 2,
        Unavailable = 3,
        ApiServiceObsolete = 4,
        ApiClientObsolete = 5,
        ApiMalfunction = 6
    }

    /// <summary>One reading of the controller, filled by the project's controller provider.</summary>
    public class SolvodexDaydreamControllerState
    {
        /// <summary>
        /// Holds a SolvodexConnectionState: that enum is declared in the project's own code,
        /// which this assembly cannot see, so the field is typed System.Enum.
        /// </summary>
        public Enum connectionState;
        public SolvodexControllerApiStatus apiStatus;
        public string errorDetails;
        public Quaternion orientation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 gyro;
        public Vector3 accel;
        public Vector2 touchPos;
        public bool isTouching;
        public bool touchDown;
        public bool touchUp;
        public bool appButtonState;
        public bool appButtonDown;
        public bool appButtonUp;
        public bool clickButtonState;
        public bool clickButtonDown;
        public bool clickButtonUp;
        public bool volumeUpButtonState;
        public bool volumeUpButtonDown;
        public bool volumeUpButtonUp;
        public bool volumeDownButtonState;
        public bool volumeDownButtonDown;
        public bool volumeDownButtonUp;
        public bool recentering;
        public bool recentered;
        public bool headsetRecenterRequested;

        internal SolvodexDaydreamControllerState Copy()
        {
            return (SolvodexDaydreamControllerState)MemberwiseClone();
        }
    }

    /// <summary>
    /// The Daydream controller peripheral: it opens the device through the project's
    /// SolvodexDaydreamControllerProvider when it wakes and reads the controller state through it at
    /// every peripheral update (SolvodexCameraRig drives the updates).
    /// </summary>
    public class SolvodexDaydreamController : BasePeripheral
    {
        private static SolvodexDaydreamControllerState state = new SolvodexDaydreamControllerState();
        private static SolvodexDaydreamControllerState lastState = new SolvodexDaydreamControllerState();
        private object provider;

        static SolvodexDaydreamController()
        {
            EngineLoop.Resetting += () =>
            {
                state = new SolvodexDaydreamControllerState();
                lastState = new SolvodexDaydreamControllerState();
            };
        }

        /// <summary>The controller's orientation of the last read; identity before any.</summary>
        public static Quaternion Orientation
        {
            get { return state.orientation; }
        }

        private void Awake()
        {
            provider = ProjectCode.Create("solvodex.SolvodexDaydreamControllerProvider");
        }

        public override void DpnpUpdate()
        {
            lastState = state.Copy();
            ProjectCode.Call(provider, "ReadState", state, lastState);
        }

        public override void DpnpPause()
        {
            ProjectCode.Call(provider, "OnPause");
        }

        public override void DpnpResume()
        {
            ProjectCode.Call(provider, "OnResume");
        }
    }
}
