// Stand-in for Unity's static services: Time, Random, Debug, Application, SystemInfo, Screen, Input,
// Resources, PlayerPrefs, WWW. Game time only; nothing sleeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_FixedTime, s_Delta, s_Unscaled, s_Real;
        internal static bool s_InFixed;
        internal static int s_Frame;
        public static float timeScale { get; set; } = 1f;
        public static float time => s_InFixed ? s_FixedTime : s_Time;
        public static float fixedTime => s_FixedTime;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float unscaledTime => s_Unscaled;
        public static float realtimeSinceStartup => s_Real;
        public static float timeSinceLevelLoad => s_Time - SceneManagement.SceneManager.s_LoadTime;
        public static float smoothDeltaTime => s_Delta;
        public static int frameCount => s_Frame;
        internal static void Advance(float dt)
        {
            s_Frame++;
            s_Delta = dt * timeScale;
            s_Time += s_Delta;
            s_Unscaled += dt; s_Real += dt;
        }
        internal static void Reset() { s_Time = s_FixedTime = s_Delta = s_Unscaled = s_Real = 0; s_Frame = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random(0);
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static int seed { set => InitState(value); }
        // The int form excludes the maximum, the float form includes it.
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
        public static float value => (float)s_Rng.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { while (true) { var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); if (v.sqrMagnitude <= 1) return v; } }
        }
        public static Vector3 insideUnitSphere
        {
            get { while (true) { var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); if (v.sqrMagnitude <= 1) return v; } }
        }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Output("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Engine.Output("Error: " + message);
        }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Engine.LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void Break() { }
        public static bool isDebugBuild => true;
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static string persistentDataPath => System.IO.Path.GetTempPath();
        public static bool runInBackground { get; set; }
        public static void OpenURL(string url) => Engine.Output("open URL " + url);
        public static void Quit()
        {
            Engine.Output("Application.Quit");
            Engine.QuitRequested = true;
            Engine.OnQuit?.Invoke();
        }
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        internal static void Reset() => targetFrameRate = -1;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "host-device-0001";
        public static string operatingSystem => "Android OS (stand-in)";
        public static string deviceModel => "stand-in device";
        public static string deviceName => "stand-in";
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Menu = 319, Mouse0 = 323 }

    public static class Input
    {
        internal static bool s_Tapped;
        internal static Vector2 s_Position;
        public static int touchCount => s_Tapped ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!s_Tapped || index != 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = s_Position, phase = TouchPhase.Began, tapCount = 1 };
        }
        public static Touch[] touches => s_Tapped ? new[] { GetTouch(0) } : new Touch[0];
        public static Vector3 mousePosition => s_Position;
        public static bool GetMouseButtonDown(int button) => s_Tapped && button == 0;
        public static bool GetMouseButton(int button) => s_Tapped && button == 0;
        public static bool GetMouseButtonUp(int button) => s_Tapped && button == 0;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetButtonDown(string name) => false;
        public static float GetAxis(string name) => 0;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => true;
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
        public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };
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
