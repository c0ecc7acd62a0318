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
    }

    public static class SolvodexDaydreamController
    {
        /// <summary>
        /// The simulated controller's orientation in Unity's frame (the same conversion as the
        /// project's SolvodexDaydreamControllerProvider: conjugate, then z negated); identity
        /// when no controller is connected.
        /// </summary>
        public static Quaternion Orientation
        {
            get
            {
                if (!SolvodexPeripheral.Connected)
                {
                    return new Quaternion(0f, 0f, 0f, 1f);
                }
                Quaternion q = SolvodexPeripheral.Orientation;
                return new Quaternion(-q.x, -q.y, q.z, q.w);
            }
        }
    }
}
