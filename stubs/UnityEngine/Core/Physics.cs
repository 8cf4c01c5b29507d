// Stands in for the engine's 2D triggers and rigid bodies: at each fixed step every pair of enabled
// box colliders that begins to overlap (world space, rotation ignored) sends OnTriggerEnter2D to
// both GameObjects, and every body that is not kinematic moves under gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public class Collider2D : Behaviour
    {
        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_size = Vector2.one;
        [SerializeField] private Vector2 m_offset;

        public Vector2 size { get { return m_size; } set { m_size = value; } }

        internal override Bounds WorldBounds
        {
            get
            {
                var s = transform.lossyScale;
                var center = transform.TransformPoint(new Vector3(m_offset.x, m_offset.y, 0f));
                return new Bounds(center, new Vector3(Mathf.Abs(m_size.x * s.x), Mathf.Abs(m_size.y * s.y), float.MaxValue));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] private bool m_isKinematic;
        internal Vector3 m_velocity;

        public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // No mass is modeled, so Force and Impulse act as if the mass were 1, where Unity
            // divides them by mass.
            m_velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = transform.position - from;
            float distance = dir.magnitude;
            if (distance > explosionRadius) return;
            AddForce(dir.normalized * explosionForce * (1f - distance / explosionRadius), mode);
        }
    }

    internal static class Physics
    {
        internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
        private static readonly HashSet<long> s_touching = new HashSet<long>();

        internal static void Clear() { s_touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.LiveObjects(typeof(Rigidbody)))
            {
                if (body.isKinematic) continue;
                body.m_velocity += Gravity * dt;
                body.transform.position += body.m_velocity * dt;
            }
            var colliders = new List<Collider2D>();
            foreach (Collider2D c in Engine.LiveObjects(typeof(Collider2D)))
                if (c.enabled) colliders.Add(c);
            var now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two enabled overlapping colliders trigger here, whereas Unity also needs
                    // one of them to be a trigger and one to have a Rigidbody2D.
                    if (a.gameObject == b.gameObject || !Overlap(a.WorldBounds, b.WorldBounds)) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    if (s_touching.Contains(key)) continue;
                    Send(a.gameObject, b);
                    Send(b.gameObject, a);
                }
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return Mathf.Abs(a.center.x - b.center.x) * 2f < a.size.x + b.size.x && Mathf.Abs(a.center.y - b.center.y) * 2f < a.size.y + b.size.y;
        }

        private static void Send(GameObject go, Collider2D other)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToArray())
                if (c is Behaviour b && !b.m_destroyed && b.m_enabled) Engine.Send(b, "OnTriggerEnter2D", other);
        }
    }
}
