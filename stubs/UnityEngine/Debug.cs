// Stand-in for Unity's Debug: each message is one line on standard output and goes to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's five log types exist here, with no Assert or Warning, so Log and
    /// Exception have other numeric values than in Unity.
    /// </summary>
    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);

        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, stackTrace ?? "", type);
        }
    }
}
