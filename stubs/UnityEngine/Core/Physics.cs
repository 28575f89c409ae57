// Stand-in for Unity's physics: Rigidbody, sphere and box colliders by their world bounds, contacts, queries, LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        internal Vector3 v;
        internal bool sleeping;
        public Vector3 angularVelocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;

        public Vector3 velocity { get => v; set { v = value; if (value.sqrMagnitude > 0) sleeping = false; } }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Rotation has only a setter here, unlike Unity's readable Rigidbody.rotation.
        /// </summary>
        public Quaternion rotation { set => transform.rotation = value; }

        internal override void Attach() => Physics.bodies.Add(this);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            v += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? force / mass : force;
            sleeping = false;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = position - explosionPosition;
            float distance = d.magnitude;
            if (distance > explosionRadius) return;
            // A radius of 0 applies no force in this stub. In Unity a zero radius applies the full
            // force at any distance.
            AddForce((distance > 0 ? d / distance : Vector3.up) * (explosionForce * (1 - distance / explosionRadius)));
        }

        public void Sleep() { v = angularVelocity = Vector3.zero; sleeping = true; }
        public bool IsSleeping() => sleeping;

        internal void Integrate(float dt)
        {
            if (isKinematic || sleeping || !go.activeInHierarchy || !go.inScene) return;
            var p = position;
            // Gravity is a fixed 9.81 downward in this stub and ignores Physics.gravity. It acts
            // only above y = 0, and the step clamps there, so the stub has a built-in floor that
            // Unity does not have.
            if (useGravity && p.y > 0) v.y -= 9.81f * dt;
            v *= 1 / (1 + drag * dt);
            p += v * dt;
            if (p.y < 0) { p.y = 0; if (v.y < 0) v.y = 0; }
            position = p;
            // A body sleeps here once it rests at y = 0 with a speed below 0.1. Unity decides this
            // by energy against Physics.sleepThreshold, which this stub does not read.
            // angularVelocity is never applied, so bodies never rotate.
            if (p.y <= 0 && v.magnitude < 0.1f) Sleep();
        }
    }

    public class Collider : Component
    {
        internal bool on = true;
        /// <summary>
        /// In this stub enabled can be set but not read, unlike Unity's Collider.enabled.
        /// </summary>
        public bool enabled { set => on = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public Bounds bounds { get { Shape(out var c, out var h, out _); return new Bounds(c, h * 2); } }

        internal override void Attach() => Physics.colliders.Add(this);

        // World centre, half extents and radius (negative for a box).
        internal virtual void Shape(out Vector3 center, out Vector3 half, out float radius)
        {
            center = transform.position;
            half = Vector3.zero;
            radius = -1;
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void Shape(out Vector3 c, out Vector3 half, out float r)
        {
            var s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            half = new Vector3(r, r, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Shape(out Vector3 c, out Vector3 half, out float r)
        {
            c = transform.TransformPoint(center);
            // Rotation is ignored here, so the box stays axis-aligned in world space; Unity's
            // BoxCollider turns with its transform.
            half = Vector3.Scale(size, Abs(transform.lossyScale)) * 0.5f;
            r = -1;
        }
    }

    // Takes no part in contacts or queries.
    public class MeshCollider : Collider
    {
        internal override void Attach() { }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static float sleepThreshold = 0.005f;
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        const float contactOffset = 0.01f;

        struct Shape
        {
            public Collider c;
            public Rigidbody rb;
            public Vector3 p, h;
            public float r;
            public Shape(Collider c) { this.c = c; rb = c.attachedRigidbody; c.Shape(out p, out h, out r); }
            public bool Dynamic => rb is not null && !rb.isKinematic;
        }

        static bool Apart(float d, float reach) => Math.Abs(d) > reach + contactOffset;

        static bool Live(Collider c) => c.on && !c.destroyed && c.go.activeInHierarchy && c.go.inScene;

        // Contact normal n points from a to b; depth is the penetration (negative when apart).
        static bool Touch(in Shape a, in Shape b, out Vector3 n, out float depth)
        {
            if (a.r >= 0 && b.r >= 0)
            {
                var d = b.p - a.p;
                float m = d.magnitude;
                n = m > 1e-5f ? d / m : Vector3.right;
                depth = a.r + b.r - m;
                return depth > -contactOffset;
            }
            if (a.r >= 0 || b.r >= 0)
            {
                Shape s = a.r >= 0 ? a : b, x = a.r >= 0 ? b : a;
                var lo = x.p - x.h;
                var hi = x.p + x.h;
                var q = new Vector3(Math.Clamp(s.p.x, lo.x, hi.x), Math.Clamp(s.p.y, lo.y, hi.y), Math.Clamp(s.p.z, lo.z, hi.z));
                var d = s.p - q;
                float m = d.magnitude;
                if (m > 1e-5f)
                {
                    n = a.r >= 0 ? -d / m : d / m;
                    depth = s.r - m;
                    return depth > -contactOffset;
                }
            }
            var e = b.p - a.p;
            float ox = a.h.x + b.h.x - Math.Abs(e.x), oy = a.h.y + b.h.y - Math.Abs(e.y), oz = a.h.z + b.h.z - Math.Abs(e.z);
            if (ox <= oy && ox <= oz) { n = new Vector3(e.x < 0 ? -1 : 1, 0, 0); depth = ox; }
            else if (oy <= oz) { n = new Vector3(0, e.y < 0 ? -1 : 1, 0); depth = oy; }
            else { n = new Vector3(0, 0, e.z < 0 ? -1 : 1); depth = oz; }
            return depth > -contactOffset;
        }

        // One fixed step: integrate the bodies, then find contacts, push solid pairs apart and send the messages.
        internal static void Simulate()
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            foreach (var b in bodies.ToArray()) b.Integrate(Time.fixedDeltaTime);
            var shapes = colliders.Where(Live).Select(c => new Shape(c)).OrderBy(s => s.p.x - s.h.x).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            var messages = new List<(Shape, Shape, string, bool)>();
            for (int i = 0; i < shapes.Length; i++)
                for (int j = i + 1; j < shapes.Length && shapes[j].p.x - shapes[j].h.x <= shapes[i].p.x + shapes[i].h.x + contactOffset; j++)
                {
                    ref Shape a = ref shapes[i], b = ref shapes[j];
                    // In this stub, pairs in which neither collider has a Rigidbody still touch
                    // and get OnCollision and OnTrigger messages. Unity generates no contact
                    // between two colliders that both lack a Rigidbody.
                    if (ReferenceEquals(a.rb, b.rb) || Apart(a.p.y - b.p.y, a.h.y + b.h.y) || Apart(a.p.z - b.p.z, a.h.z + b.h.z)
                        || !Touch(a, b, out var n, out var depth)) continue;
                    var key = a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c);
                    bool enter = !contacts.Contains(key);
                    touching.Add(key);
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Stay");
                    messages.Add((a, b, message, trigger));
                    messages.Add((b, a, message, trigger));
                    if (trigger) continue;
                    if (depth > 0 && (a.Dynamic || b.Dynamic))
                    {
                        float share = a.Dynamic && b.Dynamic ? depth / 2 : depth;
                        if (a.Dynamic) a.rb.position -= n * share;
                        if (b.Dynamic) b.rb.position += n * share;
                    }
                    if (a.Dynamic) a.rb.v -= n * Math.Max(0, Vector3.Dot(a.rb.v, n));
                    if (b.Dynamic) b.rb.v -= n * Math.Min(0, Vector3.Dot(b.rb.v, n));
                }
            contacts = touching;
            foreach (var (me, other, message, trigger) in messages)
            {
                object arg = trigger ? other.c : new Collision(other.c);
                me.c.go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
                if (me.rb is not null && !ReferenceEquals(me.rb.go, me.c.go)) me.rb.go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        static IEnumerable<Collider> Query(Func<Shape, bool> hit, int layerMask) =>
            colliders.Where(c => Live(c) && (layerMask & 1 << c.go.layer) != 0 && hit(new Shape(c))).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var probe = new Shape { p = position, r = radius, h = new Vector3(radius, radius, radius) };
            return Query(s => Touch(probe, s, out _, out var depth) && depth >= 0, layerMask).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1)
        {
            int count = 0;
            foreach (var c in OverlapSphere(position, radius, layerMask).Take(results.Length)) results[count++] = c;
            return count;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1) =>
            Query(s => Crosses(start, end - start, s.p - s.h, s.p + s.h), layerMask).Any();

        // Slab test of the segment start + t * d (0 <= t <= 1) against a box; a box holding the start is not hit.
        static bool Crosses(Vector3 start, Vector3 d, Vector3 lo, Vector3 hi)
        {
            float t0 = 0, t1 = 1;
            float[] o = { start.x, start.y, start.z }, v = { d.x, d.y, d.z }, l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
            if (o[0] > l[0] && o[0] < h[0] && o[1] > l[1] && o[1] < h[1] && o[2] > l[2] && o[2] < h[2]) return false;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(v[i]) < 1e-8f) { if (o[i] < l[i] || o[i] > h[i]) return false; continue; }
                float u = (l[i] - o[i]) / v[i], w = (h[i] - o[i]) / v[i];
                t0 = Math.Max(t0, Math.Min(u, w));
                t1 = Math.Min(t1, Math.Max(u, w));
                if (t0 > t1) return false;
            }
            return true;
        }
    }

    public struct LayerMask
    {
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Engine.layers, layerName);
    }
}
