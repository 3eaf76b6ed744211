// Stand-in for UnityEngine's physics (see README): Physics (gravity, Raycast, and the fixed step that the frame loop
// runs), RaycastHit, ForceMode, Rigidbody, Collision and ContactPoint. Plain geometry, no solver: a body integrates its
// velocity, is set back on top of a non-trigger collider that it would sink into, and its colliders entering or leaving
// trigger volumes send OnTriggerEnter/OnTriggerExit. No rotation dynamics, no friction, no contacts between bodies.
// The collider shapes are in Colliders.cs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>Contact data. Nothing in the stand-in reports collisions; the fields are settable (host's side).</summary>
    public struct ContactPoint
    {
        public Vector3 normal;
    }

    /// <summary>Collision data, as Unity hands it to OnCollision* messages; contacts settable (host's side).</summary>
    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        // Forces added since the last step: Unity applies them in the next physics step.
        Vector3 m_Acceleration, m_VelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float inverseMass = mass > 0f ? 1f / mass : 0f;
            switch (mode)
            {
                case ForceMode.Force: m_Acceleration += force * inverseMass; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_VelocityChange += force * inverseMass; break;
                default: m_VelocityChange += force; break;
            }
        }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
                velocity += m_VelocityChange + (m_Acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            m_Acceleration = m_VelocityChange = Vector3.zero;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Vector3 kDefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = kDefaultGravity;
        // How far above its lowest point a body looks for the ground, besides the way it fell and moved sideways.
        const float kSkin = 0.01f;
        // (body's collider, trigger collider) pairs overlapping after the last step.
        static HashSet<(Collider, Collider)> s_Touching = NewPairSet();

        // Colliders are told apart by reference: Object's Equals treats all destroyed objects alike.
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b) =>
                ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            public int GetHashCode((Collider, Collider) p) =>
                System.HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1),
                    System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2));
        }
        static HashSet<(Collider, Collider)> NewPairSet() => new HashSet<(Collider, Collider)>(new PairComparer());

        /// <summary>
        /// Nearest hit of the ray among enabled non-trigger colliders of active objects on layerMask's layers; a collider
        /// that contains the origin is not hit. direction need not be normalized.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            var all = Collider.Live();
            var hits = new List<Collider>();
            foreach (var c in all)
                if (!c.isTrigger && ((1 << c.gameObject.layer) & layerMask) != 0) hits.Add(c);
            return Cast(origin, direction, maxDistance, hits, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, List<Collider> colliders, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = direction.magnitude;
            if (length < 1e-12f) return false;
            Vector3 d = direction / length;
            float best = maxDistance;
            bool found = false;
            foreach (var c in colliders)
            {
                if (c.Ray(origin, d, out float t, out Vector3 n) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                }
            }
            return found;
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        // The body a collider moves with: the nearest Rigidbody on its object or a parent (Unity's attachedRigidbody).
        static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        /// <summary>
        /// One fixed step (the frame loop calls it after FixedUpdate): each active non-kinematic body takes its added forces
        /// and gravity into its velocity and moves by velocity * dt; if its lowest point (the lowest point of its own
        /// non-trigger colliders, or its position without any) would end below the top of a non-trigger collider under it,
        /// it is lifted onto that surface and loses its velocity into the surface. Colliders that move with a
        /// non-kinematic body are no ground. Then trigger enter/exit messages are sent.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var colliders = Collider.Live();
            var bodyOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            var ground = new List<Collider>();
            foreach (var c in colliders)
            {
                var body = BodyOf(c);
                bodyOf[c] = body;
                if (!c.isTrigger && (body == null || body.isKinematic)) ground.Add(c);
            }
            var bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (var body in bodies)
            {
                body.Integrate(dt);
                if (!body.isKinematic) Move(body, dt, colliders, ground, bodyOf);
            }
            Triggers(bodies, colliders, bodyOf);
        }

        static void Move(Rigidbody body, float dt, List<Collider> colliders, List<Collider> ground, Dictionary<Collider, Rigidbody> bodyOf)
        {
            Transform tr = body.transform;
            Vector3 foot0 = tr.position;
            bool hasCollider = false;
            foreach (var c in colliders)
            {
                if (c.isTrigger || bodyOf[c] != body) continue;
                Vector3 low = c.Lowest();
                if (!hasCollider || low.y < foot0.y) foot0 = low;
                hasCollider = true;
            }
            Vector3 delta = body.velocity * dt;
            tr.position += delta;
            Vector3 foot1 = foot0 + delta;
            var under = new List<Collider>();
            foreach (var c in ground)
                if (!IsUnder(c.transform, tr)) under.Add(c);
            // Looks down from above the old height, raised by the sideways move so that rising slopes up to 45 degrees
            // are found from outside.
            float lift = Mathf.Max(0f, -delta.y) + new Vector2(delta.x, delta.z).magnitude + kSkin;
            if (Cast(foot1 + Vector3.up * lift, Vector3.down, lift, under, out RaycastHit hit))
            {
                tr.position += Vector3.up * (hit.point.y - foot1.y);
                float into = Vector3.Dot(body.velocity, hit.normal);
                if (into < 0f) body.velocity -= hit.normal * into;
            }
        }

        static void Triggers(Rigidbody[] bodies, List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
        {
            var now = NewPairSet();
            var alive = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);
            foreach (var body in bodies)
                foreach (var c in colliders)
                {
                    if (bodyOf[c] != body) continue;
                    foreach (var trigger in colliders)
                        if (trigger.isTrigger && trigger != c && !IsUnder(trigger.transform, body.transform) && Collider.Overlap(c, trigger))
                            now.Add((c, trigger));
                }
            var entered = new List<(Collider, Collider)>();
            var exited = new List<(Collider, Collider)>();
            foreach (var pair in now)
                if (!s_Touching.Contains(pair)) entered.Add(pair);
            foreach (var pair in s_Touching)
                // A pair whose collider was destroyed, disabled or deactivated is dropped without a message.
                if (!now.Contains(pair) && alive.Contains(pair.Item1) && alive.Contains(pair.Item2)) exited.Add(pair);
            s_Touching = now;
            foreach (var (c, trigger) in entered) Send("OnTriggerEnter", c, trigger, bodyOf[c]);
            foreach (var (c, trigger) in exited) Send("OnTriggerExit", c, trigger, bodyOf[c]);
        }

        // To the trigger's scripts with the body's collider; to the body collider's scripts (and its body's, if elsewhere)
        // with the trigger. Objects destroyed by an earlier message are skipped.
        static void Send(string message, Collider c, Collider trigger, Rigidbody body)
        {
            if (trigger != null && c != null) trigger.gameObject.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
            if (trigger != null && c != null) c.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
            if (trigger != null && body != null && c != null && body.gameObject != c.gameObject)
                body.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
        }

        // Restores the defaults and forgets trigger contacts (WorldState.Reset, for Host.Reset).
        internal static void ResetState()
        {
            gravity = kDefaultGravity;
            s_Touching = NewPairSet();
        }
    }
}
