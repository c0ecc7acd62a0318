// Stand-in for the solvodex VR library's Polaris controller input (device library not available here): simulated keys and axes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace solvodex
{
    /// <summary>
    /// Keys and axes of the Polaris controllers, from a simulated state that tests set with
    /// SetKey/SetAxis; all up and zero unless set. The parameters are System.Enum because
    /// Polaris_Key and Polaris_Axis are declared in the project's own code, which this assembly
    /// cannot see; a value is addressed by its number.
    /// </summary>
    public static class Polaris
    {
        private static readonly Dictionary<int, bool> keys = new Dictionary<int, bool>();
        private static readonly Dictionary<int, int> axes = new Dictionary<int, int>();

        static Polaris()
        {
            // An engine reset (between tests) releases every key and axis.
            EngineLoop.Resetting += () =>
            {
                keys.Clear();
                axes.Clear();
            };
        }

        public static bool GetKey(Enum key)
        {
            bool down;
            return keys.TryGetValue(Convert.ToInt32(key), out down) && down;
        }

        public static int GetAxis(Enum axis)
        {
            int value;
            return axes.TryGetValue(Convert.ToInt32(axis), out value) ? value : 0;
        }

        public static void SetKey(Enum key, bool down)
        {
            keys[Convert.ToInt32(key)] = down;
        }

        /// <summary>Raw device value (sticks about ±32767, triggers 0..1000).</summary>
        public static void SetAxis(Enum axis, int value)
        {
            axes[Convert.ToInt32(axis)] = value;
        }
    }
}
