// Stand-in for Unity's static services: Time, Random, Debug, Application, SystemInfo, Input,
// Resources, WWW. Game time only; nothing sleeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_FixedTime, s_Delta, s_Real;
        internal static bool s_InFixed;
        internal static int s_Frame;
        public static float timeScale { get; set; } = 1f;
        public static float time => s_InFixed ? s_FixedTime : s_Time;
        public static float fixedTime => s_FixedTime;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => s_Real;
        public static int frameCount => s_Frame;
        internal static void Advance(float dt)
        {
            s_Frame++;
            s_Delta = dt * timeScale;
            s_Time += s_Delta;
            s_Real += dt;
        }
        internal static void Reset() { s_Time = s_FixedTime = s_Delta = s_Real = 0; s_Frame = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 here, so every run repeats the same sequence until InitState is called;
        /// Unity seeds its generator differently at each start.
        /// </summary>
        static System.Random s_Rng = new System.Random(0);
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        // The int form excludes the maximum, the float form includes it.
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Engine.Output("Error: " + message);
        }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// These are fixed values in this stub, whereas Unity reports the device's actual language,
        /// network state and platform.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Engine.Output("open URL " + url);
        public static void Quit()
        {
            Engine.Output("Application.Quit");
            Engine.QuitRequested = true;
            Engine.OnQuit?.Invoke();
        }
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        internal static void Reset() => targetFrameRate = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed strings here; Unity reports the real device's identifier, operating
        /// system and model.
        /// </summary>
        public static string deviceUniqueIdentifier => "host-device-0001";
        public static string operatingSystem => "Android OS (stand-in)";
        public static string deviceModel => "stand-in device";
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool s_Tapped;
        internal static Vector2 s_Position;
        /// <summary>
        /// There is at most one touch, and it is always in the Began phase, unlike Unity, which
        /// reports every finger with its current phase.
        /// </summary>
        public static int touchCount => s_Tapped ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!s_Tapped || index != 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = s_Position, phase = TouchPhase.Began };
        }
        public static Vector3 mousePosition => s_Position;
        // The host's tap: touch 0 and the mouse position for one frame.
        internal static void Tap(Vector2 screen) { s_Tapped = true; s_Position = screen; }
        internal static void EndFrame() { s_Tapped = false; }
    }

    public static class Resources
    {
        static Dictionary<string, Func<Object>> s_Makers = new Dictionary<string, Func<Object>>();
        static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        internal static void Register(string path, Func<Object> make) => s_Makers[path] = make;
        internal static void Reset() => s_Loaded.Clear();
        public static Object Load(string path)
        {
            if (s_Loaded.TryGetValue(path, out var o)) return o;
            if (!s_Makers.TryGetValue(path, out var make)) return null;
            return s_Loaded[path] = Engine.BuildAsset(make);
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class WWW
    {
        // Unity's escape: URL-encoding with spaces as '+'.
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
    }

    public static partial class Engine
    {
        /// <summary>Registers a Resources asset by its path; it is made once, on its first load.</summary>
        public static void RegisterResource(string path, Func<Object> make) => Resources.Register(path, make);
    }
}
