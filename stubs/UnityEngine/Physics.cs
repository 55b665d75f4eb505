// Stand-in for Unity's physics: each collider is its world bounds. Each fixed step moves rigidbodies
// by their velocity and sends trigger and collision messages for the pairs that overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        public Bounds bounds => Engine.WorldBounds(transform, LocalCenter, LocalSize);
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize { get { var s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return s; } }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    public enum RigidbodyConstraints { FreezePositionY = 4, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        // The project's layer table: Unity's built-in layers, then the user layers from 8.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Land", "Player", "People", "Zombie", "Hand", "Fence", "HideZombie", "Objects", "Turret", "InvenUI" };
        public int value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) { int i = Array.IndexOf(s_Names, name); return name == "" ? -1 : i; }
        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        internal static void Reset() => s_Contacts.Clear();

        static List<Collider> Live() =>
            Engine.LiveGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components).OfType<Collider>().Where(c => c.enabled && !c.m_Destroyed).ToList();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.LiveObjects(typeof(Rigidbody)).Cast<Rigidbody>())
            {
                // Step never reads useGravity, mass or constraints other than FreezePositionY, so
                // a body here moves only by the velocity it was given, whereas Unity also
                // accelerates it by gravity each step.
                if (rb.isKinematic || rb.velocity == Vector3.zero) continue;
                Vector3 v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                // The position is moved straight by the velocity, and overlapping bodies are never
                // pushed apart here; only messages are sent, whereas Unity resolves the contact.
                rb.transform.position += v * dt;
            }
            var cols = Live();
            var entries = cols.Select(c => (c, b: c.bounds, rb: c.attachedRigidbody)).OrderBy(e => e.b.min.x).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < entries.Length; i++)
                for (int j = i + 1; j < entries.Length && entries[j].b.min.x <= entries[i].b.max.x; j++)
                {
                    var a = entries[i]; var b = entries[j];
                    if (a.rb == null && b.rb == null) continue;
                    if (a.rb != null && ReferenceEquals(a.rb, b.rb)) continue;
                    if (!a.b.Intersects(b.b)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && !((a.rb != null && !a.rb.isKinematic) || (b.rb != null && !b.rb.isKinematic))) continue;
                    now.Add(a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c));
                }
            foreach (var p in now)
                Dispatch(p.Item1, p.Item2, s_Contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in s_Contacts)
                if (!now.Contains(p) && !Object.IsNull(p.Item1) && !Object.IsNull(p.Item2)
                    && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy && p.Item1.enabled && p.Item2.enabled)
                    Dispatch(p.Item1, p.Item2, "Exit");
            s_Contacts = now;
        }

        static void Dispatch(Collider a, Collider b, string phase)
        {
            if (Object.IsNull(a) || Object.IsNull(b)) return;
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (Object.IsNull(self) || Object.IsNull(other)) continue;
                object arg;
                if (trigger) arg = other;
                else
                {
                    Bounds sb = self.bounds, ob = other.bounds;
                    Vector3 point = ob.ClosestPoint(sb.center);
                    arg = new Collision
                    {
                        collider = other,
                        contacts = new[] { new ContactPoint { point = point } }
                    };
                }
                string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
                Engine.Send(self.gameObject, msg, arg);
                var rb = self.attachedRigidbody;
                if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, msg, arg);
            }
        }

        // ---- queries
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            var all = RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
            hit = all.OrderBy(h => h.distance).FirstOrDefault();
            return all.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.bounds.IntersectRay(ray, out float d) || d <= 0 || d > maxDistance) continue;
                hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            return hits.ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
    }

    public static partial class Engine
    {
        // World bounds of a local box: its eight corners through the transform.
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }
    }
}
