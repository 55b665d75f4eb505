// Stand-in for Unity's rendering, audio and camera parts: they keep their values and draw or play
// nothing. The camera is a top-down one: screen (x, y) is a ray straight down onto world (x, z).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, where Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        [NonSerialized] System.Collections.Generic.Dictionary<string, Vector4> m_Vectors = new System.Collections.Generic.Dictionary<string, Vector4>();
        /// <summary>
        /// Only _Color is kept; other color properties are dropped, unlike Unity.
        /// </summary>
        public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
        public void SetVector(string property, Vector4 v) => m_Vectors[property] = v;
        public Vector4 GetVector(string property) => m_Vectors.TryGetValue(property, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material m_Instance;
        // .material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get { if (m_Instance == null) m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return m_Instance; }
            set { m_Instance = value; sharedMaterial = value; }
        }
        public Material[] materials => new[] { material };
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        [NonSerialized] Vector3[] m_Positions = new Vector3[0];
        float m_StartWidth, m_EndWidth;
        public void SetVertexCount(int count) => Array.Resize(ref m_Positions, count);
        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
        public void SetPosition(int index, Vector3 p) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = p; }
        public void SetPositions(Vector3[] ps) => m_Positions = (Vector3[])ps.Clone();
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool m_Playing;
        public bool isStopped => !m_Playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) => m_Playing = true;
        public void Pause(bool withChildren = true) => m_Playing = false;
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => m_Playing = false;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop;
        public void Play() { }
        public void Stop() { }
        public void Pause(bool withChildren = true) { }
        public void UnPause() { }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Camera : Behaviour
    {
        // The enabled camera tagged MainCamera.
        public static Camera main => Engine.LiveObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, transform.position.y, p.y), Vector3.down);
        public Vector3 WorldToScreenPoint(Vector3 w) => new Vector3(w.x, w.z, transform.position.y - w.y);
    }

    public class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font { name = fontname };
    }
}
