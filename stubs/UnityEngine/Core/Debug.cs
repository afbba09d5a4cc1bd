// Stand-in for the engine's Debug: log lines to the console (or to whoever the host sets as the
// handler) and lines drawn for the editor's scene view, which nothing shows here.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host and tests may replace it.</summary>
        public static Action<LogType, string> Handler = (type, message) => Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);

        public static void Log(object message)
        {
            Handler(LogType.Log, Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Handler(LogType.Warning, Convert.ToString(message));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Handler(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Handler(LogType.Error, Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            Handler(LogType.Exception, exception.ToString());
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }
    }

    /// <summary>Editor gizmos: the scene view isn't here, so they draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
