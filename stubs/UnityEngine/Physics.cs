// Stand-in for the Unity engine's physics (Rigidbody, Collider, BoxCollider, SphereCollider, Collision,
// Physics.Raycast): gravity and forces, axis-aligned overlaps giving trigger and collision messages,
// bounces off solid colliders, and the nearest hit of a ray.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        Vector3 v;
        internal Vector3 force;
        internal bool sleeping;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
        public void Sleep() { sleeping = true; v = Vector3.zero; }
        /// <summary>Every body weighs 1, so a force is its acceleration.</summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            sleeping = false;
            force += f;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        /// <summary>World box: min and max corners.</summary>
        internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.TransformPoint(center); }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 min, max;
            Box(out min, out max);
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 h = Vector3.Scale(transform.lossyScale, size) / 2, c = transform.TransformPoint(center);
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), e = Vector3.one * WorldRadius;
            min = c - e;
            max = c + e;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        const float bounce = 0.5f;

        static Collider[] Colliders() { return Engine.components.OfType<Collider>().Where(c => c.Live).ToArray(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy).ToArray())
            {
                if (!rb.isKinematic && !rb.sleeping)
                {
                    Vector3 v = rb.velocity + ((rb.useGravity ? gravity : Vector3.zero) + rb.force) * dt;
                    rb.force = Vector3.zero;
                    rb.velocity = v;
                    // Sub-steps of at most 0.1 units, so that a fast ball does not pass through a thin post.
                    int n = Math.Max(1, (int)Math.Ceiling(v.magnitude * dt / 0.1f));
                    for (int i = 0; i < n && !rb.isKinematic; i++)
                    {
                        rb.transform.position += rb.velocity * (dt / n);
                        Contacts(rb);
                    }
                }
                else Contacts(rb);
            }
        }

        static void Contacts(Rigidbody rb)
        {
            Collider own = rb.collider;
            if (!own || !own.Live) return;
            foreach (Collider other in Colliders())
            {
                // Any collider on or under a rigidbody is skipped, so two moving bodies never
                // touch each other, unlike in Unity.
                if (Body(other.transform)) continue;
                var pair = Tuple.Create(own, other);
                Vector3 contact;
                // Only enter messages exist here. Leaving a pair sends no OnTriggerExit or
                // OnCollisionExit, and no Stay messages are sent, though Unity sends all of these.
                if (!Overlap(own, other, out contact)) { touching.Remove(pair); continue; }
                bool entered = touching.Add(pair);
                if (own.isTrigger || other.isTrigger)
                {
                    if (!entered) continue;
                    Message(rb.gameObject, "OnTriggerEnter", other);
                    Message(other.gameObject, "OnTriggerEnter", own);
                    continue;
                }
                Vector3 c = own.transform.TransformPoint(own.center), normal = (c - contact).normalized;
                if (normal.magnitude == 0) normal = -rb.velocity.normalized;
                float into = Vector3.Dot(rb.velocity, normal);
                if (!rb.isKinematic)
                {
                    SphereCollider s = own as SphereCollider;
                    if (s != null) rb.transform.position += normal * Mathf.Max(0, s.WorldRadius - (c - contact).magnitude);
                    if (into < 0) rb.velocity = rb.velocity - normal * ((1 + bounce) * into);
                }
                if (!entered) continue;
                ContactPoint[] points = { new ContactPoint { point = contact } };
                Message(rb.gameObject, "OnCollisionEnter", new Collision { transform = other.transform, contacts = points });
                Message(other.gameObject, "OnCollisionEnter", new Collision { transform = rb.transform, contacts = points });
            }
        }

        /// <summary>The rigidbody a collider belongs to: its own object's or its nearest parent's.</summary>
        static Rigidbody Body(Transform t)
        {
            return t == null ? null : t.rigidbody ?? Body(t.parent);
        }

        static void Message(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray()) Engine.Send(c, name, arg);
        }

        static bool Overlap(Collider a, Collider b, out Vector3 contact)
        {
            SphereCollider s = a as SphereCollider;
            Vector3 c = a.transform.TransformPoint(a.center);
            contact = b.ClosestPoint(c);
            if (s != null)
            {
                SphereCollider t = b as SphereCollider;
                if (t != null)
                {
                    Vector3 d = t.transform.TransformPoint(t.center) - c;
                    contact = c + d.normalized * Mathf.Min(d.magnitude, s.WorldRadius);
                    return d.magnitude <= s.WorldRadius + t.WorldRadius;
                }
                return (contact - c).magnitude <= s.WorldRadius;
            }
            Vector3 amin, amax, bmin, bmax;
            a.Box(out amin, out amax);
            b.Box(out bmin, out bmax);
            // Boxes are compared as world axis-aligned bounds, so a rotated BoxCollider touches as
            // its enclosing box, not as the oriented box Unity uses.
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            // Unlike Unity's default Raycast, no layer mask is applied, so objects on the Ignore
            // Raycast layer are hit too.
            foreach (Collider c in Colliders())
            {
                float d = Distance(ray, c);
                if (d >= 0 && d < hit.distance)
                    hit = new RaycastHit { transform = c.transform, collider = c, distance = d };
            }
            return hit.collider != null;
        }

        /// <summary>Distance along the ray to the collider, or -1 when it misses.</summary>
        static float Distance(Ray ray, Collider c)
        {
            SphereCollider s = c as SphereCollider;
            if (s != null)
            {
                Vector3 o = ray.origin - s.transform.TransformPoint(s.center);
                float b = Vector3.Dot(o, ray.direction), q = Vector3.Dot(o, o) - s.WorldRadius * s.WorldRadius, disc = b * b - q;
                // A ray starting inside a sphere, or inside a box where near stays 0, hits it at
                // distance 0 here. Unity does not detect colliders that contain the ray's origin.
                return disc < 0 ? -1 : Math.Max(0, -b - Mathf.Sqrt(disc));
            }
            Vector3 min, max;
            c.Box(out min, out max);
            float near = 0, far = float.MaxValue;
            float[] o3 = { ray.origin.x, ray.origin.y, ray.origin.z }, d3 = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d3[i]) < 1e-8f)
                {
                    if (o3[i] < lo[i] || o3[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o3[i]) / d3[i], t2 = (hi[i] - o3[i]) / d3[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }
}
