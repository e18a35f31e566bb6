// Stand-in for UnityEngine.Application. Paths are real folders, read from the environment:
//   UNITY_PERSISTENT_DATA_PATH  persistentDataPath (default: <local application data>/DorleNex), created on use;
//   UNITY_DATA_PATH             dataPath (default: <program folder>/Data); streamingAssetsPath is dataPath/StreamingAssets;
//   UNITY_PLATFORM              platform, a RuntimePlatform name (default: Android, the device the client is built for).
// systemLanguage answers ChineseTraditional; OpenURL only logs the URL.
// Quit asks wantsToQuit, sends OnApplicationQuit, saves PlayerPrefs and ends EngineHost.RunUntilQuit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static bool s_QuitRequested;
        static bool s_Quitting;
        static string s_PersistentDataPath, s_DataPath, s_TemporaryCachePath;
        static RuntimePlatform? s_Platform;

        public static event LogCallback logMessageReceived;
        public static event Func<bool> wantsToQuit;

        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (s_Platform == null)
                {
                    RuntimePlatform p;
                    string env = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                    s_Platform = !string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out p) ? p : RuntimePlatform.Android;
                }
                return s_Platform.Value;
            }
        }

        public static bool isEditor { get { return platform.ToString().EndsWith("Editor", StringComparison.Ordinal); } }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "DorleNex");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static string dataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    s_DataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "Data");
                }
                return s_DataPath;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string temporaryCachePath
        {
            get
            {
                if (s_TemporaryCachePath == null) s_TemporaryCachePath = Path.Combine(Path.GetTempPath(), "DorleNex");
                Directory.CreateDirectory(s_TemporaryCachePath);
                return s_TemporaryCachePath;
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseTraditional; } }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            if (s_Quitting || s_QuitRequested) return;
            Func<bool> ask = wantsToQuit;
            if (ask != null)
                foreach (Func<bool> f in ask.GetInvocationList())
                {
                    bool ok;
                    try { ok = f(); }
                    catch (Exception e) { Debug.LogException(e); ok = true; }
                    if (!ok) return;
                }
            s_Quitting = true;
            try
            {
                EngineLoop.SendApplicationQuit();
                PlayerPrefs.Save();
            }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                s_Quitting = false;
                s_QuitRequested = true;
            }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb == null) return;
            if (stackTrace == null) stackTrace = type == LogType.Log || type == LogType.Warning ? string.Empty : Environment.StackTrace;
            cb(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            s_QuitRequested = false;
            s_Quitting = false;
            s_PersistentDataPath = s_DataPath = s_TemporaryCachePath = null;
            s_Platform = null;
            logMessageReceived = null;
            wantsToQuit = null;
            targetFrameRate = -1;
            runInBackground = false;
        }
    }
}
