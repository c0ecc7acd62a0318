// Stand-in for the solvodex VR library's peripheral calls (device library not available here): a simulated controller.
using System;
using UnityEngine;

namespace solvodex
{
    /// <summary>
    /// The peripheral calls of the device library, answered from a simulated Daydream controller
    /// that tests set through the public static fields; no native library is ever loaded.
    /// DpnupOpenDevice("WiseVision_DayDream_Controller") gives a non-zero handle only while
    /// Connected is true; otherwise IntPtr.Zero (no controller), and every read on that handle
    /// answers "nothing": attributes 0, no pose, zero axes, buttons up.
    /// </summary>
    public static class SolvodexPeripheral
    {
        private const string DaydreamControllerName = "WiseVision_DayDream_Controller";
        private static readonly IntPtr ControllerHandle = new IntPtr(1);

        /// <summary>Whether a controller is present (set it before the device is opened).</summary>
        public static bool Connected;

        /// <summary>Raw device orientation: x, y, z, w are the device's i, j, k, s.</summary>
        public static Quaternion Orientation = new Quaternion(0f, 0f, 0f, 1f);

        public static Vector3 Gyro;

        public static Vector3 Accel;

        /// <summary>Touch pad axes 0 (x) and 1 (y).</summary>
        public static Vector2 Touch;

        /// <summary>Buttons by device index: 0 app, 1 recenter, 2 click, 3 volume down, 4 volume up.</summary>
        public static readonly bool[] Buttons = new bool[5];

        static SolvodexPeripheral()
        {
            EngineLoop.Resetting += Reset;
        }

        /// <summary>Back to no controller, identity pose, nothing touched or pressed (also on an engine reset).</summary>
        public static void Reset()
        {
            Connected = false;
            Orientation = new Quaternion(0f, 0f, 0f, 1f);
            Gyro = Vector3.zero;
            Accel = Vector3.zero;
            Touch = Vector2.zero;
            Array.Clear(Buttons, 0, Buttons.Length);
        }

        public static IntPtr DpnupOpenDevice(string deviceName)
        {
            return Connected && deviceName == DaydreamControllerName ? ControllerHandle : IntPtr.Zero;
        }

        public static void DpnupCloseDevice(IntPtr device)
        {
        }

        public static void DpnupPause(IntPtr device)
        {
        }

        public static void DpnupResume(IntPtr device)
        {
        }

        /// <summary>
        /// Attribute 8 (update) answers 1 when the read succeeded; attribute 0 (connection state)
        /// answers 3 (connected) or 0 (disconnected). The buffer is not used.
        /// </summary>
        public static int DpnupReadDeviceAttribute(IntPtr device, int index, IntPtr buffer, int bufferLength)
        {
            if (!IsLive(device))
            {
                return 0;
            }
            switch (index)
            {
                case 0:
                    return 3;
                case 8:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>Fills 10 floats: orientation s, i, j, k; gyro x, y, z; accel x, y, z.</summary>
        public static bool DpnupReadDevicePose(IntPtr device, int index, float[] pose)
        {
            if (!IsLive(device) || index != 0 || pose == null || pose.Length < 10)
            {
                return false;
            }
            pose[0] = Orientation.w;
            pose[1] = Orientation.x;
            pose[2] = Orientation.y;
            pose[3] = Orientation.z;
            pose[4] = Gyro.x;
            pose[5] = Gyro.y;
            pose[6] = Gyro.z;
            pose[7] = Accel.x;
            pose[8] = Accel.y;
            pose[9] = Accel.z;
            return true;
        }

        public static float DpnupReadDeviceAxis(IntPtr device, int index)
        {
            if (!IsLive(device))
            {
                return 0f;
            }
            switch (index)
            {
                case 0:
                    return Touch.x;
                case 1:
                    return Touch.y;
                default:
                    return 0f;
            }
        }

        public static int DpnupReadDeviceButton(IntPtr device, int index)
        {
            return IsLive(device) && index >= 0 && index < Buttons.Length && Buttons[index] ? 1 : 0;
        }

        private static bool IsLive(IntPtr device)
        {
            return device == ControllerHandle && Connected;
        }
    }
}
