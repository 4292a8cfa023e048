// Stand-in for the Unity engine's Application, Debug and QualitySettings (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    /// <summary>Application state, log callback, level loading and quitting.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool raising;
        internal static string dataPath;

        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// Unlike Unity, where this path is read-only and points to a per-application user folder,
        /// this stub lets it be set and falls back to the working directory.
        /// </summary>
        public static string persistentDataPath { get => dataPath ?? Directory.GetCurrentDirectory(); set => dataPath = value; }
        public static void LoadLevel(string name) => Host.RequestLoad(name, null);
        public static void Quit() => Host.QuitRequested = true;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.Out.WriteLine(string.IsNullOrEmpty(stackTrace) ? condition : condition + "\n" + stackTrace);
            if (raising || logMessageReceived == null) return;
            raising = true;
            try { logMessageReceived(condition, stackTrace, type); }
            catch (Exception e) { Console.Out.WriteLine(e); }
            finally { raising = false; }
        }
    }

    /// <summary>Console logging; every message also raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        static string S(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Application.Log(S(message), "", LogType.Log);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Application.Log(S(message), "", LogType.Warning);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Application.Log(S(message), "", LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception, Object context = null) =>
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        public static void Assert(bool condition, object message = null)
        {
            if (!condition) Application.Log(message == null ? "Assertion failed" : S(message), "", LogType.Assert);
        }
    }

    /// <summary>Quality settings: plain values.</summary>
    public static class QualitySettings
    {
        /// <summary>
        /// These are plain stored values here, so setting them changes no rendering, unlike Unity.
        /// </summary>
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }
}
