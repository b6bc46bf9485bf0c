// Stand-in for the Unity engine's Debug and its logger: messages go to EngineLoop.Log; errors and
// exceptions are also kept in EngineLoop.Errors.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        private static void Write(string p_kind, object p_message)
        {
            string text = p_message == null ? "Null" : p_message.ToString();
            if (p_kind != null) EngineLoop.Errors.Add(text);
            if (unityLogger.logEnabled) EngineLoop.Log.WriteLine((p_kind ?? "") + text);
        }

        public static void Log(object p_message) { Write(null, p_message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to highlight that object when the
        /// console message is selected.
        /// </summary>
        public static void Log(object p_message, Object p_context) { Write(null, p_message); }
        public static void LogFormat(string p_format, params object[] p_args) { Write(null, string.Format(p_format, p_args)); }
        public static void LogWarning(object p_message) { if (unityLogger.logEnabled) EngineLoop.Log.WriteLine("Warning: " + p_message); }
        public static void LogWarning(object p_message, Object p_context) { LogWarning(p_message); }
        public static void LogError(object p_message) { Write("Error: ", p_message); }
        public static void LogError(object p_message, Object p_context) { Write("Error: ", p_message); }
        public static void LogErrorFormat(string p_format, params object[] p_args) { Write("Error: ", string.Format(p_format, p_args)); }
        public static void LogException(Exception p_exception) { Write("Exception: ", p_exception); }
    }
}
