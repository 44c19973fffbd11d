// Stand-in for the Unity engine (UnityEngine): the player's platform, log, time, screen and device.
// The defaults describe an Android development build on a 1080x1920, 480 dpi phone; the host may set
// each of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, these members can be overwritten by the host: Unity only lets the game read
    /// the platform, reachability, screen size, dpi and isDebugBuild.
    /// </summary>
    public enum RuntimePlatform
    {
        Android,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public enum KeyCode
    {
        /// <summary>
        /// This member is 0 here, while Unity's KeyCode.BackQuote is 96.
        /// </summary>
        BackQuote,
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        public static bool isEditor { get; set; }

        public static bool isMobilePlatform { get; set; } = true;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceivedThreaded;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Prints each log and hands it to Application.logMessageReceivedThreaded.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message)
        {
            Write(Convert.ToString(message), string.Empty, LogType.Log);
        }

        public static void LogError(object message)
        {
            Write(Convert.ToString(message), Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        private static void Write(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.Log(message, stackTrace, type);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static float dpi { get; set; } = 480f;
    }

    public static class Mathf
    {
        /// <summary>
        /// Halves round to the even number, as the engine does.
        /// </summary>
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The identifier is fixed here, while Unity reports one taken from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = "5a0f3c9e81d24b7690e3c1a7d4f20b68";
    }

    /// <summary>
    /// The crash reports of earlier runs; the host files one by making it.
    /// </summary>
    public class CrashReport
    {
        private static readonly List<CrashReport> Reports = new List<CrashReport>();

        public CrashReport()
        {
            Reports.Add(this);
        }

        public static CrashReport[] reports
        {
            get { return Reports.ToArray(); }
        }

        public static CrashReport lastReport
        {
            get { return Reports.LastOrDefault(); }
        }

        public void Remove()
        {
            Reports.Remove(this);
        }
    }
}
