// Stand-in for Unity's UnityEngine.Debug: each log line goes to standard output and to
// Application.logMessageReceived (an exception to standard error, as the engine logs its own).
using System;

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
        // True as in the editor; settable.
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.LogException(exception);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(text);
            Application.CallLogCallback(text, string.Empty, type);
        }
    }
}
