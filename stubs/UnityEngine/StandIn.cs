// Stand-in for UnityEngine (engine core): StandIn, the one entry that exists only in the stand-in.
// The start program and the tests drive the engine through it:
//   RunFrame()                  one frame: the clock moves on 1/30 s (Time.time, Time.deltaTime),
//                               async operations started earlier complete, pending Start calls,
//                               Update, coroutines, LateUpdate, then deferred destroys and a
//                               requested level load.
//   RunFrames(n)                n frames.
//   RunUntil(cond, maxFrames)   frames until cond() holds (checked before each frame); false if
//                               maxFrames passed first.
//   SendApplicationPause(bool), SendApplicationFocus(bool), SendApplicationQuit()
//                               the messages the operating system would cause.
//   Platform                    what Application.platform reports (default WindowsEditor).
//   PressKey(key)               the key is down during the next frame (GetKeyDown/GetKey) and
//                               released in the frame after (GetKeyUp).
//   InternetReachability        what Application.internetReachability reports (default
//                               ReachableViaLocalAreaNetwork; NotReachable is a lost connection).
//   SetAndroidValue(className, member, value)
//                               what AndroidJavaClass(className) returns for that static method
//                               or field (CallStatic<T>/GetStatic<T>).
//   QuitRequested               true once Application.Quit ran.
//   LevelLoaded                 raised with the level name after Application.LoadLevel(Async) has
//                               cleared the scene, so the caller can build that level's objects.
//   Reset()                     destroys every object (their OnDestroy runs, as when Unity quits)
//                               and clears all state (for tests, and the player's quit).
// Settings (environment variables): UNITY_PERSISTENT_DATA_PATH (Application.persistentDataPath),
// UNITY_RESOURCES_DIR (the folder Resources.Load reads), UNITY_HOST_MAP (used by the web stand-ins).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandIn
    {
        private static RuntimePlatform s_Platform = RuntimePlatform.WindowsEditor;
        internal static readonly Dictionary<string, object> s_AndroidValues = new Dictionary<string, object>();

        public static event Action<string> LevelLoaded;

        public static RuntimePlatform Platform
        {
            get { return s_Platform; }
            set { s_Platform = value; }
        }

        public static bool QuitRequested { get; internal set; }

        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.RunFrame();
            }
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond())
                {
                    return true;
                }
                Engine.RunFrame();
            }
            return cond();
        }

        public static void SendApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focused)
        {
            Engine.Broadcast("OnApplicationFocus", focused);
        }

        public static void SendApplicationQuit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void SetAndroidValue(string className, string member, object value)
        {
            s_AndroidValues[className + "." + member] = value;
        }

        public static void Reset()
        {
            Engine.Reset();
            Input.Clear();
            Resources.ClearCache();
            s_AndroidValues.Clear();
            s_Platform = RuntimePlatform.WindowsEditor;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitRequested = false;
            Application.targetFrameRate = -1;
            Screen.orientation = ScreenOrientation.Portrait;
        }

        internal static void RaiseLevelLoaded(string name)
        {
            Action<string> handler = LevelLoaded;
            if (handler != null)
            {
                handler(name);
            }
        }
    }
}
