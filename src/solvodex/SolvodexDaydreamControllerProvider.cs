/*
 * Reads a Daydream-style controller through native SolvodexPeripheral calls and fills a
 * SolvodexDaydreamControllerState. The constructor opens the device by name and keeps its handle,
 * which ReadState, OnPause, OnResume and the finalizer all share. ReadState is meant to be called
 * repeatedly with the previous result as lastState, because it works out press, release and touch
 * edges by comparing that state with the new raw readings. Pose values come back in one float
 * array and are copied into Unity types with some axes negated. Helpers map native integer codes
 * to the connection and API status enums, and GetActivity fetches the current Android activity.
 */
using System;

using UnityEngine;


namespace solvodex
{
    /// <summary>
    /// Implementation of Daydream controller input when using the native VR SDK.
    /// </summary>
    internal class SolvodexDaydreamControllerProvider
    {
        /// <summary>
        /// Enable options are single bits so they can be OR'd together, for example ORIENTATION |
        /// GYRO gives 5.
        /// </summary>
        private const int CONTROLLER_ENABLE_ORIENTATION     = 1 << 0;
        private const int CONTROLLER_ENABLE_TOUCH           = 1 << 1;
        private const int CONTROLLER_ENABLE_GYRO            = 1 << 2;
        private const int CONTROLLER_ENABLE_ACCEL           = 1 << 3;
        private const int CONTROLLER_ENABLE_GESTURES        = 1 << 4;
        private const int CONTROLLER_ENABLE_POSE_PREDICTION = 1 << 5;
        /// <summary>
        /// Button ids run from 0 to 5, and COUNT is one past the highest id.
        /// </summary>
        private const int CONTROLLER_BUTTON_NONE            = 0;
        private const int CONTROLLER_BUTTON_CLICK           = 1;
        private const int CONTROLLER_BUTTON_HOME            = 2;
        private const int CONTROLLER_BUTTON_APP             = 3;
        private const int CONTROLLER_BUTTON_VOLUME_UP       = 4;
        private const int CONTROLLER_BUTTON_VOLUME_DOWN     = 5;
        private const int CONTROLLER_BUTTON_COUNT           = 6;
        /// <summary>
        /// Native connection state codes, read by ConvertConnectionState.
        /// </summary>
        private const int CONTROLLER_DISCONNECTED           = 0;
        private const int CONTROLLER_SCANNING               = 1;
        private const int CONTROLLER_CONNECTING             = 2;
        private const int CONTROLLER_CONNECTED              = 3;
        /// <summary>
        /// Native API status codes, read by ConvertControllerApiStatus.
        /// </summary>
        private const int CONTROLLER_API_OK                 = 0;
        private const int CONTROLLER_API_UNSUPPORTED        = 1;
        private const int CONTROLLER_API_NOT_AUTHORIZED     = 2;
        private const int CONTROLLER_API_UNAVAILABLE        = 3;
        private const int CONTROLLER_API_SERVICE_OBSOLETE   = 4;
        private const int CONTROLLER_API_CLIENT_OBSOLETE    = 5;
        private const int CONTROLLER_API_MALFUNCTION        = 6;
        private const string UNITY_PLAYER_CLASS = "com.unity3d.player.UnityPlayer";


        private bool error = false;                 // True if there was an error initializing the state provider.
        private string errorDetails;                // If there was an error, details go here.
        /// <summary>
        /// Native handle from DpnupOpenDevice, and IntPtr.Zero means no open device, which OnPause
        /// and OnResume check before calling into native code.
        /// </summary>
        private IntPtr devicePtr = IntPtr.Zero;
        private solvodexQuarterion pose3d = new solvodexQuarterion();

        internal SolvodexDaydreamControllerProvider()
        {
            string DeviceName = "WiseVision_DayDream_Controller";

            // The handle is kept for the life of this object and released only in the finalizer.
            devicePtr = SolvodexPeripheral.DpnupOpenDevice (DeviceName);
            Debug.Log ("Open device success, device ID is " + devicePtr.ToString ());
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object, so the native close happens at no
        /// fixed time and possibly on the finalizer thread.
        /// </summary>
        ~SolvodexDaydreamControllerProvider()
        {
            SolvodexPeripheral.DpnupCloseDevice (devicePtr);
            devicePtr = IntPtr.Zero;
            Debug.Log ("AndroidNativeControllerProvider destroyed.");
        }

        public void ReadState(SolvodexDaydreamControllerState outState, SolvodexDaydreamControllerState lastState)
        {
            // Once an error is recorded, every call reports Error for both connection and API
            // status and skips all device reads.
            if (error)
            {
                outState.connectionState = SolvodexConnectionState.Error;
                outState.apiStatus = SolvodexControllerApiStatus.Error;
                outState.errorDetails = errorDetails;
                return;
            }

            int Ret = SolvodexPeripheral.DpnupReadDeviceAttribute (devicePtr, 8, IntPtr.Zero, 0);
            // A result other than 1 is only logged, and the method still goes on to read
            // connection state, pose, touch and buttons.
            if (Ret != 1)
            {
                Debug.Log ("Zenbetia: Controller update fails");
            }

            // The native value is cast straight to the enum, so its numbers must match
            // SolvodexConnectionState. API status is always Ok on this path.
            outState.connectionState = (SolvodexConnectionState)SolvodexPeripheral.DpnupReadDeviceAttribute (devicePtr, 0, IntPtr.Zero, 0);
            outState.apiStatus = SolvodexControllerApiStatus.Ok;

            // Update state data.
            float [] Data = new float [10];
            // Data holds orientation as s, i, j, k in slots 0 to 3, gyro in slots 4 to 6 and
            // acceleration in slots 7 to 9.
            bool Received = SolvodexPeripheral.DpnupReadDevicePose(devicePtr, 0, Data);
            // If no pose arrives, orientation, accel and gyro in outState are left as they were.
            if (Received == true) {
                solvodexQuarterion Orientation = new solvodexQuarterion ();
                Orientation.s = Data [0];
                Orientation.i = Data[1];
                Orientation.j = Data[2];
                Orientation.k = Data[3];

                solvodexVector3 Acceleration = new solvodexVector3 ();
                Acceleration.x = Data[7];
                Acceleration.y = Data[8];
                Acceleration.z = Data[9];

                solvodexVector3 Gyro = new solvodexVector3 ();
                Gyro.x = Data[4];
                Gyro.y = Data[5];
                Gyro.z = Data[6];

                outState.orientation = Orientation.ToQuaternion();
                // Axes are flipped to fit Unity's frame, for example a native acceleration of (0,
                // 9.8, 1) comes out as (0, 9.8, -1), and gyro x and y change sign instead of z.
                outState.orientation.z = - outState.orientation.z;
                outState.accel = new Vector3(Acceleration.x, Acceleration.y, -Acceleration.z);
                outState.gyro = new Vector3(-Gyro.x, -Gyro.y, Gyro.z);
            }

            float TouchX = SolvodexPeripheral.DpnupReadDeviceAxis (devicePtr, 0);
            float TouchY = SolvodexPeripheral.DpnupReadDeviceAxis (devicePtr, 1);
            outState.touchPos = new Vector2(TouchX, TouchY);
            // Both axes must be nonzero, so a touch reading of (0.5, 0) counts as not touching.
            outState.isTouching = TouchX != 0.0f && 0.0f != TouchY;
            // Down and up are true only on the single call where the state changes relative to
            // lastState, and the same pattern is used for every button below.
            outState.touchDown = !lastState.isTouching && outState.isTouching;
            outState.touchUp = lastState.isTouching && !outState.isTouching;

            // Button indices passed here are used as they stand, each read as pressed when the
            // native value is nonzero.
            outState.appButtonState = (SolvodexPeripheral.DpnupReadDeviceButton (devicePtr, 0) != 0);
            outState.appButtonDown = !lastState.appButtonState && outState.appButtonState;
            outState.appButtonUp = lastState.appButtonState && !outState.appButtonState;

            outState.clickButtonState = (SolvodexPeripheral.DpnupReadDeviceButton (devicePtr, 2) != 0);
            outState.clickButtonDown = !lastState.clickButtonState && outState.clickButtonState;
            outState.clickButtonUp = lastState.clickButtonState && !outState.clickButtonState;

            outState.volumeUpButtonState = (SolvodexPeripheral.DpnupReadDeviceButton (devicePtr, 4) != 0);
            outState.volumeUpButtonDown = !lastState.volumeUpButtonState && outState.volumeUpButtonState;
            outState.volumeUpButtonUp = lastState.volumeUpButtonState && !outState.volumeUpButtonState;

            outState.volumeDownButtonState = (SolvodexPeripheral.DpnupReadDeviceButton (devicePtr, 3) != 0);
            outState.volumeDownButtonDown = !lastState.volumeDownButtonState && outState.volumeDownButtonState;
            outState.volumeDownButtonUp = lastState.volumeDownButtonState && !outState.volumeDownButtonState;

            outState.recentering = (SolvodexPeripheral.DpnupReadDeviceButton (devicePtr, 1) != 0);
            // Recentered becomes true on the call where the recenter input is released, and the
            // headset recenter request follows that same one-call pulse.
            outState.recentered = lastState.recentering && !outState.recentering;
            outState.headsetRecenterRequested = outState.recentered;
        }

        public void OnPause()
        {
            // Guarded so pausing or resuming without an open device makes no native call.
            if (devicePtr != IntPtr.Zero)
                SolvodexPeripheral.DpnupPause (devicePtr);
        }

        public void OnResume()
        {
            if (devicePtr != IntPtr.Zero)
                SolvodexPeripheral.DpnupResume (devicePtr);
        }

        // Connection state conversion.
        private SolvodexConnectionState ConvertConnectionState(int connectionState) {
            // Any code not listed, including CONTROLLER_DISCONNECTED or an unknown value such as
            // 7, maps to Disconnected.
            switch (connectionState) {
                case CONTROLLER_CONNECTED:
                    return SolvodexConnectionState.Connected;
                case CONTROLLER_CONNECTING:
                    return SolvodexConnectionState.Connecting;
                case CONTROLLER_SCANNING:
                    return SolvodexConnectionState.Scanning;
                default:
                    return SolvodexConnectionState.Disconnected;
            }
        }

        // API status conversion.
        private SolvodexControllerApiStatus ConvertControllerApiStatus(int ControllerApiStatus) {
            // CONTROLLER_API_UNAVAILABLE has no case of its own and, like any unknown code, falls
            // through to Unavailable.
            switch(ControllerApiStatus) {
                case CONTROLLER_API_OK:
                    return SolvodexControllerApiStatus.Ok;
                case CONTROLLER_API_UNSUPPORTED:
                    return SolvodexControllerApiStatus.Unsupported;
                case CONTROLLER_API_NOT_AUTHORIZED:
                    return SolvodexControllerApiStatus.NotAuthorized;
                case CONTROLLER_API_SERVICE_OBSOLETE:
                    return SolvodexControllerApiStatus.ApiServiceObsolete;
                case CONTROLLER_API_CLIENT_OBSOLETE:
                    return SolvodexControllerApiStatus.ApiClientObsolete;
                case CONTROLLER_API_MALFUNCTION:
                    return SolvodexControllerApiStatus.ApiMalfunction;
                default:
                    return SolvodexControllerApiStatus.Unavailable;
            }
        }

        /// <summary>
        /// Reads the static currentActivity field of the Unity player class, logging and returning
        /// null if no activity is found.
        /// </summary>
        private static AndroidJavaObject GetActivity() {
            AndroidJavaClass unityPlayer = new AndroidJavaClass(UNITY_PLAYER_CLASS);
            if (unityPlayer == null) {
                Debug.LogErrorFormat("Failed to get Unity Player class, {0}", UNITY_PLAYER_CLASS);
                return null;
            }
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null) {
                Debug.LogError("Failed to obtain Android Activity from Unity Player class.");
                return null;
            }
            return activity;
        }
    }
}
