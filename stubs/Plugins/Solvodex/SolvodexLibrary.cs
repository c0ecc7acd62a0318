// Stand-in for the solvodex VR library's managers and native configuration (device library not available here).
using System;
using System.Linq;
using System.Reflection;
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

    /// <summary>
    /// A peripheral driven by SolvodexPeripheralManager: registered there while enabled.
    /// </summary>
    public abstract class BasePeripheral : MonoBehaviour
    {
        static BasePeripheral()
        {
            // An engine reset (between tests) drops the peripherals of the old scenes.
            EngineLoop.Resetting += () => ((System.Collections.IList)ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "GetPeripherals")).Clear();
        }

        protected virtual void OnEnable()
        {
            ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "AddPeripheral", this);
        }

        protected virtual void OnDisable()
        {
            ProjectCode.CallStatic("solvodex.SolvodexPeripheralManager", "RemovePeripherals", this);
        }

        public abstract void DpnpUpdate();

        public abstract void DpnpPause();

        public abstract void DpnpResume();
    }

    public static class SolvodexPointerManager
    {
        /// <summary>The pointer last registered (a SolvodexBasePointer of the project's code).</summary>
        public static MonoBehaviour Pointer { get; private set; }

        static SolvodexPointerManager()
        {
            EngineLoop.Resetting += () => Pointer = null;
        }

        public static void OnPointerCreated(MonoBehaviour createdPointer)
        {
            Pointer = createdPointer;
        }
    }

    /// <summary>
    /// The library's sources that the project holds (peripheral manager, controller provider,
    /// ConfigEngine) are compiled into the project's assembly, which this one cannot reference;
    /// they are reached by name, as one assembly would call them in Unity.
    /// </summary>
    internal static class ProjectCode
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        internal static Type Find(string fullName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).First(t => t != null);
        }

        internal static object CallStatic(string typeName, string method, params object[] args)
        {
            return Find(typeName).GetMethod(method, All).Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static object Create(string typeName)
        {
            return Activator.CreateInstance(Find(typeName), true);
        }

        internal static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, All).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
