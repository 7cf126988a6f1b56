// Stand-in for Unity's UnityEngine.Debug: log lines go to the console and to Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; in Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here; Unity passes it to the editor console so that object
        /// can be highlighted.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void LogAssertion(object message) { Write(LogType.Assert, message); }

        [Conditional("UNITY_ASSERTIONS")]
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        [Conditional("UNITY_ASSERTIONS")]
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        [Conditional("UNITY_ASSERTIONS")]
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        [Conditional("UNITY_ASSERTIONS")]
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }

        /// <summary>
        /// These draw nothing here; Unity draws the line or ray in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Only exceptions carry a stack trace to logMessageReceived here; Unity normally gives
            // the other log types the calling stack too.
            string stack = type == LogType.Exception && message is Exception ? ((Exception)message).StackTrace ?? "" : "";
            switch (type)
            {
                case LogType.Log: Console.WriteLine(text); break;
                case LogType.Warning: Console.WriteLine("Warning: " + text); break;
                default: Console.Error.WriteLine((type == LogType.Exception ? "Exception: " : "Error: ") + text); break;
            }
            Application.RaiseLog(text, stack, type);
        }
    }
}
