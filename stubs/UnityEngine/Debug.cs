// Stand-in for Unity's UnityEngine.Debug and LogType: messages go to Debug.Writer (standard error by default)
// and to the callback registered with Application.RegisterLogCallback.
using System;
using System.IO;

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
        private static readonly object Gate = new object();

        public static TextWriter Writer { get; set; } = Console.Error;

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), "");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(LogType type, string condition, string stackTrace)
        {
            lock (Gate)
            {
                string prefix = type == LogType.Log ? "" : type + ": ";
                Writer?.WriteLine(prefix + condition);
                if (type == LogType.Exception && stackTrace.Length > 0)
                {
                    Writer?.WriteLine(stackTrace);
                }
                Writer?.Flush();
            }
            Application.LogCallback callback = Application.Callback;
            callback?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            Writer = Console.Error;
        }
    }
}
