// Stand-in for UnityEngine's Time and Input (engine not available here): time advances by a
// fixed step per EngineLoop.Step, input is fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static double s_levelLoadTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float time
        {
            get { return (float)(s_inFixedStep ? s_fixedTime : s_time); }
        }

        public static float deltaTime
        {
            get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_unscaledDeltaTime; }
        }

        public static float smoothDeltaTime
        {
            // This returns the last frame's delta with no smoothing. Unity's smoothDeltaTime is a
            // smoothed average over recent frames.
            get { return s_deltaTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime
        {
            get { return (float)s_fixedTime; }
        }

        // The engine's unscaled clock (so runs are repeatable), not the wall clock.
        public static float realtimeSinceStartup
        {
            get { return (float)s_unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(s_time - s_levelLoadTime); }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        /// <summary>
        /// Any value is accepted, including a negative one. Unity logs an out-of-range error and
        /// keeps the old scale when timeScale is set below zero or above 100.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            s_frameCount++;
            s_unscaledDeltaTime = step;
            s_unscaledTime += step;
            s_deltaTime = step * timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_fixedTime = s_levelLoadTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        /// <summary>
        /// The setter lets the host feed the pointer position. In Unity, Input.mousePosition is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        // Characters typed this frame (set by the host; cleared after each frame).
        public static string inputString { get; set; } = string.Empty;

        // Feeding API: GetKeyDown/GetKeyUp are true during the next frame after the change.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_held.Add(key))
                {
                    s_down.Add(key);
                }
            }
            else if (s_held.Remove(key))
            {
                s_up.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetAxis(string axisName, float value)
        {
            s_axes[axisName] = value;
        }

        public static bool anyKey
        {
            get { return s_held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_down.Count > 0; }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_up.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyByName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyByName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyByName(name));
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        // Fed axes; "Horizontal"/"Vertical" also follow the arrow and WASD keys held (no smoothing).
        public static float GetAxis(string axisName)
        {
            if (s_axes.TryGetValue(axisName, out float value) && value != 0f)
            {
                return value;
            }
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
            }
            // An axis name that was never fed and is not Horizontal or Vertical gives 0 here.
            // Unity throws an ArgumentException for an axis that is not set up in the Input
            // Manager.
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // This returns exactly what GetAxis returns. In Unity, GetAxis applies sensitivity and
            // gravity smoothing to keyboard input, while GetAxisRaw returns the unsmoothed -1, 0
            // or 1.
            return GetAxis(axisName);
        }

        static float KeyAxis(KeyCode a, KeyCode b)
        {
            return GetKey(a) || GetKey(b) ? 1f : 0f;
        }

        // Unity key names: "a", "1", "space", "left shift", "up", "enter"...
        static KeyCode KeyByName(string name)
        {
            string n = (name ?? string.Empty).Trim().ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0]))
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left cmd": return KeyCode.LeftCommand;
                case "right cmd": return KeyCode.RightCommand;
                case "mouse 0": return KeyCode.Mouse0;
                case "mouse 1": return KeyCode.Mouse1;
                case "mouse 2": return KeyCode.Mouse2;
            }
            if (Enum.TryParse(n.Replace(" ", string.Empty), true, out KeyCode key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            inputString = string.Empty;
        }

        internal static void Reset()
        {
            s_held.Clear();
            EndFrame();
            s_axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
