// Stand-in for the engine's physics (Unity 4.x API), kept plain: colliders are axis-aligned boxes from
// the transform's position and scale, bodies move by their velocity under gravity and stop against
// solid colliders, and trigger/collision messages are sent by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        // How far the boxes reach into each other on their least-deep axis (negative when apart).
        internal static float Depth(Bounds a, Bounds b)
        {
            float d = float.MaxValue;
            for (int i = 0; i < 3; i++) d = Math.Min(d, Math.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]));
            return d;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds
        {
            get
            {
                // Rotation is ignored here: the box is the local box scaled by lossyScale and
                // placed at the position, whereas Unity's bounds enclose the rotated collider.
                Vector3 s = transform.lossyScale;
                Bounds l = LocalBox;
                Vector3 c = transform.position + new Vector3(l.center.x * s.x, l.center.y * s.y, l.center.z * s.z);
                return new Bounds(c, new Vector3(Math.Abs(l.size.x * s.x), Math.Abs(l.size.y * s.y), Math.Abs(l.size.z * s.z)));
            }
        }
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Bounds b = bounds;
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    /// <summary>A box of the given size and centre, in the object's scaled space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<long> triggerPairs = new HashSet<long>(), contactPairs = new HashSet<long>();
        static Dictionary<long, Collider[]> pairColliders = new Dictionary<long, Collider[]>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
        // The nearest solid box the ray enters; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float tmin = 0, tmax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) miss = true; continue; }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || axis < 0 || tmin > best) continue;
                Vector3 n = Vector3.zero;
                n[axis] = d[axis] > 0 ? -1 : 1;
                best = tmin;
                found = true;
                hit = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = c };
            }
            return found;
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
            return list;
        }

        internal static void Step(float dt)
        {
            List<Collider> cols = Colliders();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
                if (!body || body.isKinematic) { if (body) body.force = Vector3.zero; continue; }
                // Force acts as on a body of mass 1, since this stub has no mass; Unity divides
                // the force by the body's mass.
                Vector3 v = body.velocity + body.force * dt;
                body.force = Vector3.zero;
                if (body.useGravity) v += gravity * dt;
                // Only the position bits (2, 4, 8 for x, y, z) zero the velocity; bodies never
                // turn in this stub, so the FreezeRotation flags do nothing, unlike Unity, which
                // holds rotation on those axes.
                for (int i = 0; i < 3; i++) if (((int)body.constraints & (2 << i)) != 0) v[i] = 0;
                List<Collider> own = cols.FindAll(c => !c.isTrigger && c.attachedRigidbody == body);
                for (int axis = 0; axis < 3; axis++)
                {
                    if (v[axis] == 0) continue;
                    Vector3 p = body.transform.position;
                    p[axis] += v[axis] * dt;
                    body.transform.position = p;
                    foreach (Collider s in own)
                        foreach (Collider o in cols)
                        {
                            if (o.isTrigger || o.attachedRigidbody == body) continue;
                            Bounds a = s.bounds, b = o.bounds;
                            if (Bounds.Depth(a, b) <= 1e-4f) continue;
                            float push = v[axis] > 0 ? b.min[axis] - a.max[axis] : b.max[axis] - a.min[axis];
                            if (Math.Abs(push) > a.size[axis] * 0.5f) continue; // deep inside: leave it
                            p = body.transform.position;
                            p[axis] += push;
                            body.transform.position = p;
                            v[axis] = 0;
                        }
                }
                body.velocity = v;
            }
            Messages(cols);
        }

        static void Messages(List<Collider> cols)
        {
            HashSet<long> triggers = new HashSet<long>(), contacts = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A pair here needs only a rigidbody on one side, kinematic or not; Unity
                    // sends collision messages only when a non-kinematic body is involved.
                    if ((!ra && !rb) || ra == rb) continue;
                    long key = ((long)a.id << 32) | (uint)b.id;
                    float depth = Bounds.Depth(a.bounds, b.bounds);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? depth <= 0 : depth < -0.02f) continue;
                    (trigger ? triggers : contacts).Add(key);
                    pairColliders[key] = new Collider[] { a, b };
                }
            foreach (long key in triggers)
                Pair(key, triggerPairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter", false);
            foreach (long key in triggerPairs) if (!triggers.Contains(key)) Pair(key, "OnTriggerExit", false);
            // OnCollisionStay is never sent, only enter and exit; Unity also sends OnCollisionStay
            // on each physics step while the contact lasts.
            foreach (long key in contacts) if (!contactPairs.Contains(key)) Pair(key, "OnCollisionEnter", true);
            foreach (long key in contactPairs) if (!contacts.Contains(key)) Pair(key, "OnCollisionExit", true);
            triggerPairs = triggers;
            contactPairs = contacts;
            foreach (long key in new List<long>(pairColliders.Keys)) if (!triggers.Contains(key) && !contacts.Contains(key)) pairColliders.Remove(key);
        }

        // Each side hears of the other, on the collider's object and on its body's object.
        static void Pair(long key, string message, bool collision)
        {
            Collider[] p;
            if (!pairColliders.TryGetValue(key, out p)) return;
            for (int k = 0; k < 2; k++)
            {
                Collider self = p[k], other = p[1 - k];
                if (!self || !other || !self.Live || !other.Live) continue;
                object arg = collision ? (object)new Collision { collider = other } : other;
                Engine.Send(self.gameObject, message, arg);
                Rigidbody body = self.attachedRigidbody;
                if (body && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, arg);
            }
        }
    }
}
