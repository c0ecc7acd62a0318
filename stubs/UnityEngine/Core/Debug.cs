// Stand-in for UnityEngine's Debug (engine not available here): messages go to standard error.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static readonly Logger s_logger = new Logger();

        // ENGINE_LOG_ALL=1 keeps messages on even after logEnabled was turned off.
        static readonly bool s_forceLog = Environment.GetEnvironmentVariable("ENGINE_LOG_ALL") == "1";

        public static ILogger logger
        {
            get { return s_logger; }
        }

        public static ILogger unityLogger
        {
            get { return s_logger; }
        }

        static void Write(string prefix, object message)
        {
            if (s_logger.logEnabled || s_forceLog)
            {
                Console.Error.WriteLine(prefix + (message ?? "Null"));
            }
        }

        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void Log(object message, Object context)
        {
            // The context is ignored here; in Unity it only marks the object the editor highlights
            // for the message.
            Write(string.Empty, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Empty, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error: ", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write("Error: ", "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write("Error: ", message);
            }
        }

        /// <summary>
        /// Draws nothing here; Unity draws the line in the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }

        /// <summary>
        /// Does nothing here; Unity pauses the editor.
        /// </summary>
        public static void Break()
        {
        }

        internal static void Reset()
        {
            s_logger.logEnabled = true;
        }
    }
}
