// Stand-in for UnityEngine.Debug: log lines to standard output ("[Log] ...", "[Warning] ...", "[Error] ..."); drawing is a no-op.
using System;

namespace UnityEngine
{
    public class Debug
    {
        static readonly object gate = new object();

        static void Write(string kind, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (gate) Console.Out.WriteLine("[" + kind + "] " + text);
        }

        public static bool isDebugBuild => false;
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) => Write("Log", message, null);
        public static void Log(object message, Object context) => Write("Log", message, context);
        public static void LogFormat(string format, params object[] args) => Write("Log", string.Format(format, args), null);
        public static void LogFormat(Object context, string format, params object[] args) => Write("Log", string.Format(format, args), context);
        public static void LogWarning(object message) => Write("Warning", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning", message, context);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args), null);
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write("Warning", string.Format(format, args), context);
        public static void LogError(object message) => Write("Error", message, null);
        public static void LogError(object message, Object context) => Write("Error", message, context);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args), null);
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write("Error", string.Format(format, args), context);
        public static void LogException(Exception exception) => Write("Error", exception, null);
        public static void LogException(Exception exception, Object context) => Write("Error", exception, context);
        public static void LogAssertion(object message) => Write("Error", message, null);
        public static void Assert(bool condition)
        {
            if (!condition) Write("Error", "Assertion failed", null);
        }
        public static void Assert(bool condition, object message)
        {
            if (!condition) Write("Error", message, null);
        }
        public static void Assert(bool condition, string message)
        {
            if (!condition) Write("Error", message, null);
        }
        public static void Assert(bool condition, object message, Object context)
        {
            if (!condition) Write("Error", message, context);
        }
        public static void AssertFormat(bool condition, string format, params object[] args)
        {
            if (!condition) Write("Error", string.Format(format, args), null);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
