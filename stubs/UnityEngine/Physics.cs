// Stand-in for the Unity engine (not Unity's code): plain physics. Casts test rays against the
// shapes of enabled colliders with layer masks; a non-kinematic Rigidbody integrates its velocity
// in FixedUpdate and rests on top of static solid colliders; there is no other collision
// response: the host delivers trigger and collision messages with SendMessage, as the physics
// engine would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This gives the transform of the collider that was hit, even when it has a Rigidbody,
        /// unlike Unity, which gives the Rigidbody's transform when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        /// <summary>Host part: a collision with the other collider, as the physics engine reports it.</summary>
        public Collision(Collider other, params ContactPoint[] contacts)
        {
            collider = other; this.contacts = contacts;
        }
        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        /// <summary>
        /// Both gameObject and transform come from the other collider, unlike Unity, which takes
        /// them from the collider's Rigidbody when it has one.
        /// </summary>
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal override void OnAdded() => Physics.colliders.Add(this);
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        /// <summary>The shape in local space as a box (centre, half size); spheres are handled apart.</summary>
        internal virtual (Vector3 center, Vector3 half) LocalBox => (Vector3.zero, Vector3.one * 0.5f);
        public Bounds bounds
        {
            get
            {
                var (c, h) = LocalBox;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        /// <summary>Distance along the ray to the shape grown by radius, or -1; a start inside does not count.</summary>
        internal virtual float Cast(Vector3 origin, Vector3 dir, float radius, out Vector3 normal)
        {
            var (c, h) = LocalBox;
            Matrix4x4 inv = transform.worldToLocalMatrix;
            Vector3 o = inv.MultiplyPoint3x4(origin), d = inv.MultiplyVector(dir);
            Vector3 s = transform.lossyScale;
            Vector3 grow = new Vector3(radius / Math.Max(Math.Abs(s.x), 1e-6f), radius / Math.Max(Math.Abs(s.y), 1e-6f), radius / Math.Max(Math.Abs(s.z), 1e-6f));
            // A sphere cast widens the box by the radius on every axis, so its edges and corners
            // stay square; in Unity the swept sphere has rounded edges, so a cast that passes near
            // an edge can report a hit here that Unity would miss.
            Vector3 lo = c - h - grow, hi = c + h + grow;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) { normal = Vector3.zero; return -1f; } continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float sg = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sg = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
                tmax = Math.Min(tmax, t2);
            }
            normal = Vector3.zero;
            // A start inside the shape, or on its surface heading out, is not a hit.
            if (tmin > tmax || tmin < 0f || tmax < 1e-4f) return -1f;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = transform.TransformDirection(n).normalized;
            // The distance is measured in world units along the world ray.
            return (transform.TransformPoint(o + d * tmin) - origin).magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3, Vector3) LocalBox => (center, size * 0.5f);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3, Vector3) LocalBox => (center, Vector3.one * radius);
        internal override float Cast(Vector3 origin, Vector3 dir, float extra, out Vector3 normal)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + extra;
            Vector3 c = transform.TransformPoint(center), oc = origin - c;
            float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            normal = Vector3.zero;
            if (q <= 0f || disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) return -1f;
            normal = (origin + dir * t - c).normalized;
            return t;
        }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// The capsule is cast against as this box, without rounded ends, unlike Unity. For
        /// example, with radius 0.5 and height 2 on the y axis, the box is 1 by 2 by 1, so a ray
        /// aimed near an end corner can hit here and miss in Unity.
        /// </summary>
        internal override (Vector3, Vector3) LocalBox
        {
            get { Vector3 h = Vector3.one * radius; h[direction] = Math.Max(height, 2f * radius) * 0.5f; return (center, h); }
        }
    }
    /// <summary>
    /// This collider never reads a mesh and falls back to the base unit box of half size 0.5 around
    /// its transform, unlike Unity, which tests against the collider's mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        bool sleeping;
        internal override void OnAdded() => Physics.bodies.Add(this);

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public bool IsSleeping() => sleeping;

        internal void Integrate(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            Collider own = gameObject.GetComponent<Collider>();
            bool solid = own != null && own.enabled && !own.isTrigger;
            float bottomBefore = solid ? own.bounds.min.y : 0f;
            if (!sleeping)
            {
                if (useGravity) velocity += Physics.gravity * dt;
                velocity *= Math.Max(0f, 1f - drag * dt);
                angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
                transform.position += velocity * dt;
                float w = angularVelocity.magnitude;
                if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
            }
            // A sleeping body wakes once nothing holds it up any more.
            if (solid && !Physics.RestOnGround(this, own, bottomBefore)) sleeping = false;
        }
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Simulate(float dt) { foreach (Rigidbody b in bodies.ToArray()) b.Integrate(dt); }

        /// <summary>The one response there is: a body that sinks into the top of a static solid
        /// collider (or passes through it in this step) is lifted onto it and stops falling. Returns
        /// whether anything holds it up.</summary>
        internal static bool RestOnGround(Rigidbody body, Collider own, float bottomBefore)
        {
            Bounds b = own.bounds;
            bool held = false;
            foreach (Collider c in colliders)
            {
                if (c == own || !c.enabled || c.isTrigger || c.destroyed || !c.gameObject.activeInHierarchy || c.attachedRigidbody != null || IsIgnored(own, c)) continue;
                Bounds g = c.bounds;
                if (b.min.x >= g.max.x || b.max.x <= g.min.x || b.min.z >= g.max.z || b.max.z <= g.min.z) continue;
                if (g.max.y < b.min.y - 0.01f || (g.max.y >= b.center.y && g.max.y > bottomBefore + 0.01f)) continue;
                held = true;
                if (g.max.y <= b.min.y) continue;
                body.transform.position += new Vector3(0f, g.max.y - b.min.y, 0f);
                if (body.velocity.y < 0f) body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
                b = own.bounds;
            }
            return held;
        }

        public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        /// <summary>Host part: whether the two colliders ignore each other.</summary>
        public static bool IsIgnored(Collider a, Collider b) => ignored.Contains((a, b));

        static bool Cast(Vector3 origin, Vector3 dir, float radius, out RaycastHit hit, float maxDistance, int mask)
        {
            hit = default;
            float best = float.PositiveInfinity;
            dir = dir.normalized;
            foreach (Collider c in colliders)
            {
                if (!c.enabled || c.destroyed || !c.gameObject.activeInHierarchy || (mask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Cast(origin, dir, radius, out Vector3 n);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hit = new RaycastHit { collider = c, distance = t, normal = n, point = origin + dir * t - n * radius };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => Cast(origin, direction, 0f, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, direction, 0f, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Cast(origin, direction, 0f, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Cast(origin, direction, 0f, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Cast(origin, direction, 0f, out hit, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Cast(ray.origin, ray.direction, 0f, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Cast(ray.origin, ray.direction, 0f, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray.origin, ray.direction, 0f, out hit, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) => Cast(start, end - start, 0f, out hit, (end - start).magnitude, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Linecast(start, end, out hit, DefaultRaycastLayers);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) => Cast(origin, direction, radius, out hit, maxDistance, DefaultRaycastLayers);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Cast(origin, direction, radius, out hit, maxDistance, layerMask);
    }
}
