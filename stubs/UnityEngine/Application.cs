// Headless Unity engine stand-in: Application (a Linux desktop player), Time (stand-in clock), Screen, SystemInfo, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback s_ThreadedCallback;
        public static event LogCallback logMessageReceived;

        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string dataPath => EngineHost.DataPath;
        public static string streamingAssetsPath => Path.Combine(EngineHost.DataPath ?? "", "StreamingAssets");
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineHost.QuitRequested = true;

        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);

        public static void RegisterLogCallbackThreaded(LogCallback handler) => s_ThreadedCallback = handler;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback main = logMessageReceived, threaded = s_ThreadedCallback;
            try
            {
                main?.Invoke(condition, stackTrace, type);
                threaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("log callback failed: " + e);
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            s_ThreadedCallback = null;
            targetFrameRate = -1;
        }
    }

    public static class Time
    {
        internal static float s_Time, s_Real;
        internal static float s_DeltaTime = 1f / 30f;
        internal static int s_Frame;

        public static float time => s_Time;
        public static float deltaTime => s_DeltaTime;
        public static float smoothDeltaTime => s_DeltaTime;
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => s_Real;
        public static int frameCount => s_Frame;
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame()
        {
            s_Frame++;
            s_DeltaTime = EngineHost.FrameTime * timeScale;
            s_Time += s_DeltaTime;
            s_Real += EngineHost.FrameTime;
        }

        internal static void Reset()
        {
            s_Time = s_Real = 0f;
            s_Frame = 0;
            s_DeltaTime = EngineHost.FrameTime;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => "Linux desktop player";
    }

    // In memory, as the contract asks; EngineHost.Reset empties it.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static void SetFloat(string key, float value) => s_Values[key] = value;
        public static void SetString(string key, string value) => s_Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteKey(string key) => s_Values.Remove(key);
        public static void DeleteAll() => s_Values.Clear();
        public static void Save() { }
    }
}
