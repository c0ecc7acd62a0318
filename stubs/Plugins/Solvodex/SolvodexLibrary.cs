// Stand-in for the solvodex VR library's managers and native configuration (device library not available here).
using System;
using UnityEngine;

namespace solvodex
{
    public enum DPNP_EVENT_TYPE
    {
        DPNP_EVENT_TYPE_DEVICE_CONNECTED,
        DPNP_EVENT_TYPE_DEVICE_DISCONNECTED
    }

    public static class SolvodexManager
    {
        public static readonly string IxdavioUnityVersion = "stand-in";

        /// <summary>Frames per refresh (divides the refresh rate into the target frame rate).</summary>
        public static int minimumVsync = 1;
    }

    /// <summary>Native configuration values; there is no native side, so the default is returned.</summary>
    public static class Composer
    {
        public static float DpnuGetFloatValue(IntPtr key, float defaultValue)
        {
            return defaultValue;
        }
    }

    /// <summary>A peripheral driven by SolvodexPeripheralManager.</summary>
    public abstract class BasePeripheral : MonoBehaviour
    {
        public abstract void DpnpUpdate();

        public abstract void DpnpPause();

        public abstract void DpnpResume();
    }

    public static class SolvodexPointerManager
    {
        /// <summary>The pointer last registered (a SolvodexBasePointer of the project's code).</summary>
        public static MonoBehaviour Pointer { get; private set; }

        public static void OnPointerCreated(MonoBehaviour createdPointer)
        {
            Pointer = createdPointer;
        }
    }
}
