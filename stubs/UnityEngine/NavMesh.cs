// Stand-in for Unity's navigation: an agent walks straight to its destination at its speed; where
// an enabled NavMeshObstacle stands in its way it slides along the obstacle's side or stops.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f;
        public int avoidancePriority = 50;
        public bool updateRotation = true, updatePosition = true;
        [System.NonSerialized] Vector3 m_Destination;
        [System.NonSerialized] bool m_HasPath, m_Stopped;

        public Vector3 destination { get => m_Destination; set => SetDestination(value); }
        // The destination is the navmesh point under the target: the ground at the agent's height.
        public bool SetDestination(Vector3 target) { m_Destination = new Vector3(target.x, transform.position.y, target.z); m_HasPath = true; return true; }
        public bool hasPath => m_HasPath;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public void Stop() { m_Stopped = true; }
        public void Resume() { m_Stopped = false; }
        public bool Warp(Vector3 p) { transform.position = p; m_HasPath = false; return true; }
        public float remainingDistance => m_HasPath ? Flat(m_Destination - transform.position).magnitude : 0;
        public Vector3 desiredVelocity => m_HasPath && !m_Stopped ? Flat(m_Destination - transform.position).normalized * speed : Vector3.zero;
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal static void StepAll(float dt)
        {
            s_Obstacles = Engine.LiveObjects(typeof(NavMeshObstacle)).Cast<NavMeshObstacle>().Where(o => o.enabled).ToArray();
            foreach (var a in Engine.LiveObjects(typeof(NavMeshAgent)).Cast<NavMeshAgent>().ToArray())
                if (a.enabled) a.Move(dt);
        }
        void Move(float dt)
        {
            if (!m_HasPath || m_Stopped || dt <= 0) return;
            Vector3 pos = transform.position;
            Vector3 to = Flat(m_Destination - pos);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-3f)) { if (stoppingDistance <= 0) m_HasPath = false; return; }
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = to / dist;
            Vector3 move = dir * step;
            if (Blocked(pos, pos + move)) move = !Blocked(pos, pos + new Vector3(move.x, 0, 0)) ? new Vector3(move.x, 0, 0) : !Blocked(pos, pos + new Vector3(0, 0, move.z)) ? new Vector3(0, 0, move.z) : Vector3.zero;
            if (move == Vector3.zero) return;
            if (updatePosition) transform.position = pos + move;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
        // An obstacle's box, widened by the agent's radius, is not walked into; an agent inside one may leave it.
        static NavMeshObstacle[] s_Obstacles = new NavMeshObstacle[0];
        bool Blocked(Vector3 from, Vector3 to) => s_Obstacles.Any(o => o.Inside(to, radius) && !o.Inside(from, radius));
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center, size = Vector3.one;
        internal bool Inside(Vector3 p, float r)
        {
            Bounds b = Engine.WorldBounds(transform, center, size);
            return p.x >= b.min.x - r && p.x <= b.max.x + r && p.z >= b.min.z - r && p.z <= b.max.z + r;
        }
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners => m_Corners;
    }

    public static class NavMesh
    {
        // The straight path's corners: the start and the target.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
