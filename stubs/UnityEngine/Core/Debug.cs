// Stand-in for the Unity engine: Debug, writing to the console (errors to stderr).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_lock = new object();

        /// <summary>Raised for every message logged, as Application.logMessageReceived.</summary>
        internal static event Action<string, string, LogType> Logged;

        static void Write(LogType type, string text, string stackTrace = "")
        {
            lock (s_lock)
            {
                string prefix = type == LogType.Log ? string.Empty : type + ": ";
                if (type == LogType.Log || type == LogType.Warning)
                {
                    Console.Out.WriteLine(prefix + text);
                }
                else
                {
                    Console.Error.WriteLine(prefix + text);
                }
            }
            try
            {
                Logged?.Invoke(text, stackTrace, type);
            }
            catch
            {
                // a log handler that throws must not break logging
            }
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(LogType.Log, Text(message));

        /// <summary>
        /// The context object is ignored here, unlike Unity, where it links the console entry to
        /// that object so selecting the entry highlights it in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, Text(message));

        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        public static void LogWarning(object message) => Write(LogType.Warning, Text(message));

        public static void LogError(object message) => Write(LogType.Error, Text(message));

        public static void LogError(object message, Object context) => Write(LogType.Error, Text(message));

        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.ToString(), exception?.StackTrace ?? string.Empty);
        }

        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
