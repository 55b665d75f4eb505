// Helpers for the scene and prefab builders: objects along '/' paths, with the components and
// inspector values that the scripts look up. Art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        /// <summary>The object at the '/' path under parent (a root when parent is null), made where missing.</summary>
        public static GameObject Obj(string path, Transform parent = null)
        {
            Transform t = parent;
            foreach (var part in path.Split('/'))
            {
                Transform next = t?.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    if (t != null) next.SetParent(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }
        public static GameObject Obj(string path, GameObject parent) => Obj(path, parent.transform);

        public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            T c = go.GetComponent<T>() ?? go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        public static GameObject At(this GameObject go, float x, float y, float z) { go.transform.position = new Vector3(x, y, z); return go; }
        public static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }
        public static GameObject Layer(this GameObject go, string layer) { go.layer = LayerMask.NameToLayer(layer); return go; }
        public static GameObject Off(this GameObject go) { go.SetActive(false); return go; }

        public static Text Text(GameObject parent, string path, string text = "") => Obj(path, parent).Add<Text>(t => t.text = text);
        public static Image Image(GameObject parent, string path) => Obj(path, parent).Add<Image>();
        public static InputField Input(GameObject parent, string path) => Obj(path, parent).Add<InputField>();
        public static Button Button(GameObject parent, string path) => Obj(path, parent).Add<Button>();

        /// <summary>The scene's sound manager with its AudioSource.</summary>
        public static SoundMgr SoundMgr() { var go = Obj("SoundMgr"); go.Add<AudioSource>(); return go.Add<SoundMgr>(); }

        /// <summary>The scene's event system, which the pointer events of a tap go through.</summary>
        public static EventSystem EventSystem() => Obj("EventSystem").Add<EventSystem>();

        /// <summary>A camera tagged MainCamera, looking straight down.</summary>
        public static Camera MainCamera(string name = "Main Camera", float height = 30f)
        {
            var go = Obj(name).Tagged("MainCamera").At(0, height, 0);
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            return go.Add<Camera>();
        }

        static readonly List<string> s_Tips = new List<string> { "좀비를 피해 살아남으세요.", "벽을 세워 좀비를 막으세요." };
        static readonly List<string> s_TipsEng = new List<string> { "Avoid the zombies and survive.", "Build walls to stop the zombies." };
        static readonly List<string> s_TipsChi = new List<string> { "躲避僵尸，活下去。", "建墙挡住僵尸。" };
        static readonly List<string> s_TipsJap = new List<string> { "ゾンビを避けて生き残れ。", "壁を建ててゾンビを防げ。" };

        /// <summary>The "Loading" object: its canvas with the progress text, a tip and the version check with its button.</summary>
        public static Loading Loading()
        {
            var go = Obj("Loading");
            Text(go, "Canvas/Text", "0%");
            Text(go, "Canvas/Text_Tip");
            Button(go, "Canvas/Button_Start");
            var panel = Obj("Canvas/Panel_VersionCheck", go);
            Text(panel, "Text", "A new version is out. Please update.");
            Button(panel, "Button_Update").onClick.AddPersistentListener(panel.Add<DalrovelVersion>(), "VersionUp");
            panel.Off();
            Obj("Canvas", go).Off();
            return go.Add<Loading>(l =>
            {
                l.m_Tip = new List<string>(s_Tips); l.m_TipEng = new List<string>(s_TipsEng);
                l.m_TipChi = new List<string>(s_TipsChi); l.m_TipJap = new List<string>(s_TipsJap);
            });
        }
    }
}
