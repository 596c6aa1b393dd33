// Stand-in for UnityEngine (engine core): Application, Time, Screen, SystemInfo, Debug, Caching
// and their enums. The platform comes from StandIn.Platform; the clock is simulated (StandIn);
// Debug writes to the console; paths come from settings (see StandIn.cs).
using System;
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
        WebGLPlayer = 17,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        MetroPlayerARM = 20,
        WP8Player = 21,
        BlackBerryPlayer = 22,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return StandIn.Platform; }
        }

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        public static string dataPath
        {
            get { return (AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/')) + "/Assets"; }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability
        {
            get { return StandIn.InternetReachability; }
        }

        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it in the device's browser or the app that
        /// handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            StandIn.QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit", null);
        }

        public static void LoadLevel(string name)
        {
            Engine.QueueLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return new AsyncOperation(() => Engine.LoadLevelNow(levelName));
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.Time; }
        }

        public static float deltaTime
        {
            get { return Engine.DeltaTime; }
        }

        /// <summary>
        /// Returns the same simulated clock as time, unlike Unity, where this is real time since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)Engine.Time; }
        }
    }

    /// <summary>
    /// A fixed 1920 by 1080 screen whose sides swap with orientation, unlike Unity, which reports
    /// the real display.
    /// </summary>
    public sealed class Screen
    {
        public static int width
        {
            get { return orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight ? 1920 : 1080; }
        }

        public static int height
        {
            get { return orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight ? 1080 : 1920; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Fixed names chosen by platform, where Unity reports the real device.
        /// </summary>
        public static string deviceModel
        {
            get { return Application.platform == RuntimePlatform.Android ? "StandIn Phone" : "StandIn PC"; }
        }

        public static string operatingSystem
        {
            get { return Application.platform == RuntimePlatform.Android ? "Android OS 6.0.1 / API-23" : Environment.OSVersion.ToString(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public sealed class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        /// <summary>
        /// Clears nothing and always reports success, unlike Unity, which deletes the cached
        /// downloads.
        /// </summary>
        public static bool CleanCache()
        {
            return true;
        }
    }
}
