// Stand-in for the Unity engine: Debug logging to the console, and the log types.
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

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>
    /// Each line goes to Application.logMessageReceived, and to the console (warnings prefixed
    /// "Warning: ", errors "Error: ", exceptions "Exception: ") unless unityLogger.logEnabled is false.
    /// </summary>
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogError(object message, Object context) => Write(LogType.Error, message);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Application.RaiseLogMessage(condition, exception.StackTrace ?? string.Empty, LogType.Exception);
            if (unityLogger.logEnabled)
            {
                Console.Out.WriteLine("Exception: " + exception);
            }
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // The message reaches Application.logMessageReceived even when unityLogger.logEnabled
            // is false. In Unity, a disabled logger drops the message before that event is raised.
            Application.RaiseLogMessage(text, string.Empty, type);
            if (!unityLogger.logEnabled)
            {
                return;
            }
            switch (type)
            {
                case LogType.Warning:
                    Console.Out.WriteLine("Warning: " + text);
                    break;
                case LogType.Error:
                    Console.Out.WriteLine("Error: " + text);
                    break;
                default:
                    Console.Out.WriteLine(text);
                    break;
            }
        }
    }
}
