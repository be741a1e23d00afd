using System;

namespace Midavex.Base
{
    /// <summary>
    /// SDK log: messages at or above logLevel go to logFunc and customLogCallback.
    /// </summary>
    public static class KGDebug
    {
        public enum LogLevel
        {
            None,
            Verbose,
            Debug,
            Warning,
            Error,
        }

        public static LogLevel logLevel = LogLevel.Debug;
        public static event System.Action<LogLevel, string> logFunc;
        public static event System.Action<LogLevel, string> customLogCallback;

        public static void Setup(bool isEditor)
        {
            logFunc = null;
        }

        public static void Verbose(string msg) { Write(LogLevel.Verbose, msg); }
        public static void Debug(string msg) { Write(LogLevel.Debug, msg); }
        public static void Warning(string msg) { Write(LogLevel.Warning, msg); }
        public static void Error(string msg) { Write(LogLevel.Error, msg); }
        public static void Exception(Exception e) { Write(LogLevel.Error, e.ToString()); }
        public static void Enter(string name) { Write(LogLevel.Verbose, "enter " + name); }
        public static void Leave(string name) { Write(LogLevel.Verbose, "leave " + name); }
        public static void Callback(string name, string msg) { Write(LogLevel.Debug, "callback " + name + " " + msg); }

        private static void Write(LogLevel level, string msg)
        {
            if (logLevel == LogLevel.None || level < logLevel)
                return;
            var sink = logFunc;
            if (sink != null)
                sink(level, "[MidavexSDK] " + msg);
            var custom = customLogCallback;
            if (custom != null)
                custom(level, msg);
        }
    }
}
