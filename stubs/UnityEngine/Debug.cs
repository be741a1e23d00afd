// Headless Unity engine stand-in: Debug and its logger, writing to the console and to Application.logMessageReceived.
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
        LogType filterLogType { get; set; }
    }

    public class Logger : ILogger
    {
        public LogType filterLogType { get; set; } = LogType.Log;

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (logType == LogType.Exception || filterLogType == LogType.Exception) return true;
            return logType <= filterLogType;
        }

        // The console (the host's view of the log) shows every message; what the game's filter (filterLogType, set
        // to errors only by the game's release log level) leaves out does not reach Application.logMessageReceived.
        public void Log(LogType logType, object message)
        {
            Debug.Write(logType, ToText(message), "", IsLogTypeAllowed(logType));
        }

        internal static string ToText(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        [ThreadStatic] static bool t_InCallback;
        internal static Logger s_Logger = new Logger();

        public static ILogger logger => s_Logger;

        public static void Log(object message) => s_Logger.Log(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => s_Logger.Log(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => s_Logger.Log(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => s_Logger.Log(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => s_Logger.Log(LogType.Error, message);

        public static void LogException(Exception exception)
            => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        internal static void Write(LogType type, string condition, string stackTrace, bool raise = true)
        {
            lock (s_Lock)
            {
                string prefix = type == LogType.Log ? "" : type + ": ";
                Console.Out.WriteLine(prefix + condition);
                if (type == LogType.Exception && stackTrace.Length > 0) Console.Out.WriteLine(stackTrace);
            }
            if (!raise || t_InCallback) return;
            t_InCallback = true;
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            finally
            {
                t_InCallback = false;
            }
        }
    }
}
