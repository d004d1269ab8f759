// Stand-in for Unity's physics (the engine isn't here): colliders as spheres, capsules and axis-aligned
// boxes; trigger/collision messages by overlap each frame; raycasts; CharacterController that rests on
// ground tops. Rigidbody keeps its velocity but nothing is integrated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        // The mass is 1, so an impulse adds the force to the velocity.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }
    }

    // World shape: capsule (segment a-b, radius r; a sphere when a == b) or box (min a, max b).
    internal struct Shape { public bool box; public Vector3 a, b; public float r; }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Shape World() { Vector3 p = transform.position; return new Shape { a = p, b = p }; }
        internal static float Side(Vector3 s) => Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
        internal static Shape Capsule(Vector3 c, Vector3 up, float height, float r)
        {
            Vector3 h = up * Mathf.Max(0f, height / 2f - r);
            return new Shape { a = c - h, b = c + h, r = r };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape World()
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
            return new Shape { a = c, b = c, r = radius * Mathf.Max(Side(s), Mathf.Abs(s.y)) };
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>
        /// The capsule always lies along the transform's up axis, which is Unity's default
        /// direction; there is no way to choose another axis here.
        /// </summary>
        internal override Shape World()
        {
            Vector3 s = transform.lossyScale;
            return Capsule(transform.TransformPoint(center), transform.up, height * Mathf.Abs(s.y), radius * Side(s));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box stays aligned to the world axes, and the rotation is used only to place the
        /// centre; Unity's BoxCollider turns with its transform.
        /// </summary>
        internal override Shape World()
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            Vector3 h = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2f;
            return new Shape { box = true, a = c - h, b = c + h };
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Shape World()
        {
            Vector3 s = transform.lossyScale;
            return Capsule(transform.position + Vector3.Scale(center, s), Vector3.up, height * Mathf.Abs(s.y), radius * Side(s));
        }

        // Moves by motion, but never down through the top of a non-trigger collider that was below the bottom.
        public void Move(Vector3 motion)
        {
            // Walls and ceilings don't stop sideways or upward motion here, and nothing is
            // returned; Unity's Move is blocked by any solid collider and returns CollisionFlags.
            Shape me = World();
            float before = me.a.y - me.r, after = before + motion.y, x = me.a.x + motion.x, z = me.a.z + motion.z;
            float ground = float.NegativeInfinity;
            foreach (Collider c in PhysicsWorld.All())
            {
                if (c.isTrigger || c.gameObject == gameObject || PhysicsWorld.IsAncestor(transform, c.transform)) continue;
                Shape s = c.World();
                float top; bool over;
                if (s.box) { top = s.b.y; over = x >= s.a.x && x <= s.b.x && z >= s.a.z && z <= s.b.z; }
                else
                {
                    Vector3 t = s.a.y > s.b.y ? s.a : s.b;
                    top = t.y + s.r; over = (x - t.x) * (x - t.x) + (z - t.z) * (z - t.z) <= s.r * s.r;
                }
                if (over && top <= before + 0.01f && top > ground) ground = top;
            }
            Vector3 p = transform.position + motion;
            if (after < ground) p.y += ground - after;
            transform.position = p;
        }
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        /// <summary>
        /// Always zero in this stub, while in Unity it is the impulse that resolved the contact.
        /// </summary>
        public Vector3 impulse => Vector3.zero;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        /// <summary>
        /// A mask of -1 hits every layer, Ignore Raycast included, whereas Unity's overload without
        /// a mask skips that layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, -1);

        // Nearest hit; colliders that contain the origin are ignored, as in Unity. Triggers are hit too.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            Vector3 o = ray.origin, d = ray.direction.normalized;
            foreach (Collider c in PhysicsWorld.All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (PhysicsWorld.Cast(c.World(), o, d, out float t) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = o + d * t, distance = t };
                    found = true;
                }
            }
            return found;
        }
    }

    internal static class PhysicsWorld
    {
        class Body { public Collider c; public GameObject go; public Transform t; public Rigidbody rb; public Shape s; }
        class Contact { public bool trigger; public Body a, b; }
        static Dictionary<(Collider, Collider), Contact> contacts = new Dictionary<(Collider, Collider), Contact>();

        internal static void Reset()
        {
            contacts.Clear();
            RenderSettings.Reset();
            AudioListener.volume = 1f;
        }

        internal static List<Collider> All()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.ActiveObjects())
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled) list.Add(c);
            return list;
        }

        internal static bool IsAncestor(Transform a, Transform b)
        {
            for (Transform t = b.parent; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        // Once per frame: OnTrigger*/OnCollision* messages to both objects of every pair that starts,
        // keeps or stops overlapping (exits first). As in Unity, a trigger pair whose collider was disabled,
        // deactivated or destroyed is dropped with no exit (re-enabled, it enters again).
        internal static void Step()
        {
            var bodies = All().ConvertAll(c => new Body { c = c, go = c.gameObject, t = c.transform, rb = c.attachedRigidbody, s = c.World() });
            var now = new Dictionary<(Collider, Collider), Contact>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Body a = bodies[i], b = bodies[j];
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    // A trigger pair needs no Rigidbody here, so two static colliders still get
                    // trigger messages, and two kinematic bodies still get collision messages;
                    // Unity sends neither kind without a Rigidbody on one of the two, and sends no
                    // collision messages between two kinematic bodies.
                    if (a.go == b.go || (a.rb != null && a.rb == b.rb) || (!trigger && a.rb == null && b.rb == null)) continue;
                    if (!Overlap(a.s, b.s) || IsAncestor(a.t, b.t) || IsAncestor(b.t, a.t)) continue;
                    now[(a.c, b.c)] = new Contact { trigger = trigger, a = a, b = b };
                }
            var before = contacts;
            contacts = now;
            foreach (var kv in before)
                if ((!now.TryGetValue(kv.Key, out Contact k) || k.trigger != kv.Value.trigger)
                    && (!kv.Value.trigger || Live(kv.Key.Item1) && Live(kv.Key.Item2)))
                    Both(kv.Value, kv.Value.trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (var kv in now)
            {
                bool had = before.TryGetValue(kv.Key, out Contact k) && k.trigger == kv.Value.trigger;
                if (kv.Value.trigger)
                {
                    if (!had) Both(kv.Value, "OnTriggerEnter");
                    Both(kv.Value, "OnTriggerStay");
                }
                else if (!had) Both(kv.Value, "OnCollisionEnter");
            }
        }

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Both(Contact k, string message)
        {
            Send(k.a, k.b, message, k.trigger);
            Send(k.b, k.a, message, k.trigger);
        }

        static void Send(Body to, Body other, string message, bool trigger)
        {
            if (to.go == null || !to.go.activeInHierarchy) return;
            Engine.Send(to.go, message, trigger ? (object)other.c : new Collision(other.go));
        }

        static bool Overlap(Shape p, Shape q)
        {
            if (p.box && q.box)
                return p.a.x <= q.b.x && q.a.x <= p.b.x && p.a.y <= q.b.y && q.a.y <= p.b.y && p.a.z <= q.b.z && q.a.z <= p.b.z;
            if (p.box) { Shape t = p; p = q; q = t; }
            if ((Mid(p) - Mid(q)).magnitude > Reach(p) + Reach(q)) return false;
            if (q.box) return MinDist(p.a, p.b, v => (v - ClampBox(q, v)).magnitude) <= p.r;
            return MinDist(p.a, p.b, v => (v - Closest(q.a, q.b, v)).magnitude) <= p.r + q.r;
        }

        static Vector3 Mid(Shape s) => (s.a + s.b) / 2f;
        static float Reach(Shape s) => (s.b - s.a).magnitude / 2f + s.r;

        // Minimum over the segment a-b of a convex distance function (ternary search).
        static float MinDist(Vector3 a, Vector3 b, System.Func<Vector3, float> dist)
        {
            if ((b - a).sqrMagnitude < 1e-12f) return dist(a);
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 40; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (dist(a + (b - a) * m1) < dist(a + (b - a) * m2)) hi = m2; else lo = m1;
            }
            return dist(a + (b - a) * ((lo + hi) / 2f));
        }

        static Vector3 Closest(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        static Vector3 ClampBox(Shape q, Vector3 p) =>
            new Vector3(Mathf.Clamp(p.x, q.a.x, q.b.x), Mathf.Clamp(p.y, q.a.y, q.b.y), Mathf.Clamp(p.z, q.a.z, q.b.z));

        // Ray (unit direction d) against a shape; false if it misses or the origin is inside or on it,
        // within rounding (Edge).
        const float Edge = 1e-4f;
        internal static bool Cast(Shape s, Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            if (d == Vector3.zero) return false;
            if (s.box)
            {
                float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, A = { s.a.x, s.a.y, s.a.z }, B = { s.b.x, s.b.y, s.b.z };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(D[i]) < 1e-9f) { if (O[i] < A[i] || O[i] > B[i]) return false; continue; }
                    float t1 = (A[i] - O[i]) / D[i], t2 = (B[i] - O[i]) / D[i];
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > near) near = t1;
                    if (t2 < far) far = t2;
                }
                if (near > far || near <= Edge) return false;
                t = near;
                return true;
            }
            if ((o - Closest(s.a, s.b, o)).magnitude <= s.r + Edge) return false;
            Vector3 m = Mid(s);
            float reach = Reach(s), tc = Vector3.Dot(m - o, d);
            if ((m - o).sqrMagnitude - tc * tc > reach * reach || tc + reach < 0f) return false;
            for (int i = 0; i < 200 && t <= tc + reach; i++)
            {   // sphere tracing: step by the distance to the capsule
                Vector3 p = o + d * t, c = Closest(s.a, s.b, p);
                float e = (p - c).magnitude - s.r;
                if (e < 1e-5f) return true;
                t += e;
            }
            return false;
        }
    }
}
