// Stand-in for Unity's scene loading. The host registers each scene as code that builds its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static partial class Engine
    {
        /// <summary>Registers a scene; buildIndex -1 keeps it outside the build's numbered scenes.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            var registry = SceneManagement.SceneManager.s_Registry;
            registry.RemoveAll(e => e.name == name);
            registry.Add(new SceneManagement.SceneManager.Entry { index = buildIndex, name = name, build = build });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal class Entry { public int index; public string name; public Action build; }
        internal static List<Entry> s_Registry = new List<Entry>();
        internal static Scene s_Active;
        static List<(Entry entry, LoadSceneMode mode, AsyncOperation op, int frames)> s_Queue = new List<(Entry, LoadSceneMode, AsyncOperation, int)>();

        public static Scene GetActiveScene() => s_Active;

        static Entry Find(int index) => s_Registry.FirstOrDefault(e => e.index == index && index >= 0);
        static Entry Find(string name) => s_Registry.FirstOrDefault(e => e.name == name);
        static bool Missing(Entry e, object which)
        {
            if (e != null) return false;
            Debug.LogError("Scene '" + which + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return true;
        }

        // LoadScene takes effect at the end of the frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int index, LoadSceneMode mode) { var e = Find(index); if (!Missing(e, index)) s_Queue.Add((e, mode, null, 0)); }
        public static void LoadScene(string name, LoadSceneMode mode) { var e = Find(name); if (!Missing(e, name)) s_Queue.Add((e, mode, null, 0)); }

        // LoadSceneAsync completes over a few frames and waits for allowSceneActivation.
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(index, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) { var e = Find(index); return Missing(e, index) ? null : Queue(e, mode); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { var e = Find(name); return Missing(e, name) ? null : Queue(e, mode); }
        static AsyncOperation Queue(Entry e, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Queue.Add((e, mode, op, 0));
            return op;
        }

        const int AsyncFrames = 3;
        internal static void Step()
        {
            for (int i = 0; i < s_Queue.Count; i++)
            {
                var q = s_Queue[i];
                if (q.op != null)
                {
                    q.frames++;
                    q.op.m_Progress = Math.Min(0.9f, 0.9f * q.frames / AsyncFrames);
                    s_Queue[i] = q;
                    if (q.frames < AsyncFrames || !q.op.allowSceneActivation) continue;
                }
                s_Queue.RemoveAt(i);
                Load(q.entry, q.mode);
                if (q.op != null) q.op.m_Done = true;
                return;   // one load a frame
            }
        }

        static void Load(Entry e, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.LiveGameObjects().ToArray())
                    if (go.transform.parent == null && !go.m_DontDestroy) Engine.DestroyNow(go);
                s_Queue.RemoveAll(q => q.op == null);
            }
            var scene = new Scene { name = e.name };
            if (mode == LoadSceneMode.Single) s_Active = scene;
            Engine.Output("[scene] " + e.name + " loaded");
            Engine.Suspend();
            try { e.build(); }
            catch (Exception ex) { Engine.LogException(ex); }
            finally { Engine.Resume(); }
        }

        internal static void Reset()
        {
            s_Queue.Clear(); s_Active = default;
        }
    }
}
