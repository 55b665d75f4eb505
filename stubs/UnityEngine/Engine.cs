// The engine stand-in's player loop: object registry, lifecycle messages, frames, destroy, Instantiate.
// The host program and the tests drive it (RegisterScene, RegisterResource, RunFrame, Run, Tap).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Each frame advances game time by exactly this step, scaled by Time.timeScale, unlike
        /// Unity, where a frame's length follows the real time the frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static List<GameObject> s_Objects = new List<GameObject>();
        static int s_AssetScope;                  // > 0 while the host builds a Resources asset
        static int s_Suspend;                     // > 0 while a scene or a clone is being built
        static List<GameObject> s_Pending = new List<GameObject>();
        static List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static List<(int frame, Action action)> s_FrameActions = new List<(int, Action)>();

        /// <summary>Errors logged (Debug.LogError, exceptions in scripts) since the last Reset.</summary>
        public static List<string> Errors { get; } = new List<string>();
        /// <summary>Where Debug.Log and the engine's own lines go; the console unless set.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Called after Application.Quit printed; the host ends the program here.</summary>
        public static Action OnQuit;
        public static bool QuitRequested { get; internal set; }

        // ---------------------------------------------------------------- registry
        internal static void Register(GameObject go)
        {
            if (s_AssetScope > 0) { go.m_IsAsset = true; return; }
            go.m_WasActive = s_Suspend == 0;
            s_Objects.Add(go);
            if (s_Suspend > 0) s_Pending.Add(go);
        }
        /// <summary>The root objects of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> Roots() => LiveGameObjects().Where(g => g.transform.parent == null);
        internal static IEnumerable<GameObject> LiveGameObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            if (type == typeof(GameObject)) return LiveGameObjects().Where(g => g.activeInHierarchy);
            return LiveGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        }

        /// <summary>Builds a Resources asset: objects made inside are prefabs outside every scene.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            s_AssetScope++;
            try { return build(); } finally { s_AssetScope--; }
        }

        // Scripts' Awake/OnEnable wait while a scene or clone is built, then run in creation order.
        internal static void Suspend() => s_Suspend++;
        internal static void Resume()
        {
            if (--s_Suspend > 0) return;
            var list = s_Pending.ToArray(); s_Pending.Clear();
            foreach (var go in list) go.m_WasActive = false;
            foreach (var go in list) if (!go.m_Destroyed) Activate(go);
        }

        // ---------------------------------------------------------------- lifecycle
        internal static void ComponentAdded(Component c)
        {
            var go = c.m_GameObject;
            if (go.m_IsAsset || s_Suspend > 0 || !(c is Behaviour b) || !go.activeInHierarchy) return;
            WakeAndEnable(b);
        }

        static void WakeAndEnable(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Call(b, "OnEnable");
            }
        }
        static void Disable(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Call(b, "OnDisable");
        }

        // Brings every object under go in line with its activeInHierarchy.
        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_IsAsset || s_Suspend > 0) return;
            Activate(go);
        }
        static void Activate(GameObject root)
        {
            foreach (var go in root.Subtree().ToArray())
            {
                bool active = go.activeInHierarchy;
                if (active == go.m_WasActive || go.m_Destroyed) continue;
                go.m_WasActive = active;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is Behaviour b) || c.m_Destroyed) continue;
                    if (active) { if (go.activeInHierarchy) WakeAndEnable(b); }
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) StopCoroutines(mb, r => true);
                    }
                }
            }
        }
        internal static void Reparent(Transform t, Action change)
        {
            change();
            if (!t.m_GameObject.m_IsAsset) RefreshActivation(t.m_GameObject);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || b.m_GameObject.m_IsAsset || s_Suspend > 0 || !b.m_GameObject.activeInHierarchy) return;
            if (b.enabled) WakeAndEnable(b); else Disable(b);
        }

        // ---------------------------------------------------------------- message dispatch
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            return s_Methods[(type, name)] = m;
        }

        // Calls a message on one script; exceptions are logged and the frame goes on, as in Unity.
        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
        {
            if (!(c is MonoBehaviour mb)) return false;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            // With an argument, an overload that takes it is chosen over one without parameters.
            if (hasArg && m.GetParameters().Length == 0)
                m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? m;
            Invoke(mb, m, arg, hasArg);
            return true;
        }
        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
        {
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { hasArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { LogException(ex); }
        }
        internal static void LogException(Exception ex)
        {
            string line = ex.GetType().Name + ": " + ex.Message;
            Errors.Add(line + "\n" + ex.StackTrace);
            Output("Exception " + line + "\n" + FirstFrames(ex.StackTrace));
        }
        static string FirstFrames(string trace) => trace == null ? "" : string.Join("\n", trace.Split('\n').Take(4));

        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
                if (!c.m_Destroyed && Call(c, name, value, value != null)) any = true;
            return any;
        }

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            // Here a Destroy of any ScriptableObject, and of a prefab asset, is dropped without a
            // message. Unity destroys a ScriptableObject instance, and it refuses to destroy an
            // asset with a logged error.
            if (obj is ScriptableObject || (obj is GameObject g && g.m_IsAsset)) return;
            s_Destroys.Add((obj, Time.time + delay));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Subtree().Reverse().ToArray())
                {
                    foreach (var c in g.m_Components.ToArray()) if (c is Behaviour b) Disable(b);
                    foreach (var c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken) { b.m_Awoken = false; Call(b, "OnDestroy"); }
                }
                foreach (var g in go.Subtree().ToArray())
                {
                    foreach (var c in g.m_Components) { if (c is MonoBehaviour mb) StopCoroutines(mb, r => true); c.m_Destroyed = true; }
                    g.m_Destroyed = true;
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                s_Objects.RemoveAll(x => x.m_Destroyed);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.m_GameObject); return; }
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.m_Awoken) Call(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }
        static void RunDestroys()
        {
            var due = s_Destroys.Where(d => d.time <= Time.time).ToArray();
            s_Destroys.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        // ---------------------------------------------------------------- timers
        /// <summary>Runs the action in a later frame, as a web request's answer arrives.</summary>
        internal static void NextFrame(Action action, int frames = 1) => s_FrameActions.Add((Time.frameCount + frames, action));
        static void RunTimers()
        {
            var due = s_FrameActions.Where(t => t.frame <= Time.frameCount).ToArray();
            s_FrameActions.RemoveAll(t => t.frame <= Time.frameCount);
            foreach (var t in due)
            {
                try { t.action(); } catch (Exception ex) { LogException(ex); }
            }
        }

        // ---------------------------------------------------------------- the frame
        static IEnumerable<MonoBehaviour> Scripts() =>
            s_Objects.ToArray().Where(g => !g.m_Destroyed && g.activeInHierarchy)
                .SelectMany(g => g.m_Components.ToArray()).OfType<MonoBehaviour>();
        static void CallAll(string name, IEnumerable<MonoBehaviour> scripts)
        {
            foreach (var mb in scripts)
                if (!mb.m_Destroyed && mb.m_Started && mb.enabled && mb.m_GameObject.activeInHierarchy) Call(mb, name);
        }
        static void RunStarts()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var list = Scripts().Where(mb => !mb.m_Started && mb.m_Awoken && mb.enabled).ToArray();
                if (list.Length == 0) return;
                foreach (var mb in list)
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.enabled || !mb.m_GameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
        }

        /// <summary>Runs one frame of 1/60 s game time (times Time.timeScale).</summary>
        public static void RunFrame()
        {
            Time.Advance(FrameTime);
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                RunStarts();
                CallAll("FixedUpdate", Scripts().ToArray());
                Physics.Step(Time.fixedDeltaTime);
                Time.s_InFixed = false;
                ResumeCoroutines(CoWait.FixedUpdate);
            }
            RunStarts();
            EventSystems.EventSystem.Process();
            var scripts = Scripts().ToArray();
            CallAll("Update", scripts);
            RunTimers();
            ResumeCoroutines(CoWait.Frame);
            NavMeshAgent.StepAll(Time.deltaTime);
            Animator.StepAll();
            CallAll("LateUpdate", Scripts().ToArray());
            ResumeCoroutines(CoWait.EndOfFrame);
            RunDestroys();
            SceneManager.Step();
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given game time has passed (frames still run while time is stopped).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        /// <summary>Clears every object, scene, timer and time value, for a fresh program start.</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Pending.Clear(); s_Destroys.Clear(); s_FrameActions.Clear();
            s_Coroutines.Clear(); s_Suspend = 0;
            Errors.Clear(); QuitRequested = false;
            // The random generator gets the fixed seed 0 on each reset, so every run gives the
            // same random sequence, unlike Unity, which seeds it randomly when the player starts.
            Time.Reset(); Random.InitState(0); Input.EndFrame(); Physics.Reset(); SceneManager.Reset(); Resources.Reset();
            Animator.s_All.Clear();
            EventSystems.EventSystem.current = null;
            Application.Reset();
            ResetServices?.Invoke();
        }
        /// <summary>Set by the service stand-ins that keep state (the in-memory backend, the store).</summary>
        internal static Action ResetServices;
    }
}
