// Engine stand-in: 2D physics as shared/ENGINE.md lays out (turned boxes, rays, bodies with
// gravity and push-out, contact messages). Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 BoxSize { get { return new Vector2(1f, 1f); } }
        internal virtual Vector2 BoxOffset { get { return Vector2.zero; } }

        // The box in the world: centre, half extents and its two axes.
        internal void Box(out Vector2 centre, out Vector2 half, out Vector2 ax, out Vector2 ay)
        {
            Vector3 s = transform.localScale;
            Quaternion r = transform.rotation;
            ax = r * Vector3.right;
            ay = r * Vector3.up;
            Vector2 off = BoxOffset;
            centre = (Vector2)transform.position + ax * (off.x * s.x) + ay * (off.y * s.y);
            half = new Vector2(Mathf.Abs(BoxSize.x * s.x) / 2f, Mathf.Abs(BoxSize.y * s.y) / 2f);
        }

        internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
        internal override Vector2 BoxSize { get { return size; } }
        internal override Vector2 BoxOffset { get { return offset; } }
    }

    // Treated as a box of its size.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 BoxSize { get { return size; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public PhysicsMaterial2D sharedMaterial;

        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // The layer collision matrix, set by the host.
        public static void IgnoreLayerCollision(int a, int b) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }

        static bool Collides(Collider2D a, Collider2D b) { return !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)); }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
            }
            return list;
        }

        /// <summary>
        /// Both shorter overloads pass a mask of -1, so rays here hit every layer. Unity's own
        /// overloads default to Physics2D.DefaultRaycastLayers, which leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, -1); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, -1); }

        // The nearest collider whose layer is in the mask, triggers included. A ray that starts
        // inside a collider hits it at its start.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D col in Colliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                col.Box(out Vector2 c, out Vector2 h, out Vector2 ax, out Vector2 ay);
                Vector2 o = origin - c;
                float[] lo = { Vector2.Dot(o, ax), Vector2.Dot(o, ay) };
                float[] d = { Vector2.Dot(dir, ax), Vector2.Dot(dir, ay) };
                float[] ext = { h.x, h.y };
                float tMin = 0f, tMax = distance;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 2 && !miss; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f)
                    {
                        if (Mathf.Abs(lo[i]) > ext[i]) miss = true;
                        continue;
                    }
                    float t1 = (-ext[i] - lo[i]) / d[i], t2 = (ext[i] - lo[i]) / d[i];
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > tMin) { tMin = t1; axis = i; }
                    tMax = Mathf.Min(tMax, t2);
                    if (tMin > tMax) miss = true;
                }
                if (miss || tMin >= bestT) continue;
                bestT = tMin;
                Vector2 n = axis < 0 ? -dir : (axis == 0 ? ax : ay) * (d[axis] > 0 ? -1f : 1f);
                best = new RaycastHit2D { collider = col, point = origin + dir * tMin, normal = n, distance = tMin };
            }
            return best;
        }

        // Separating-axis test of two turned boxes: how far a must move along n to leave b.
        static bool Overlap(Collider2D a, Collider2D b, float slack, out Vector2 n, out float depth)
        {
            a.Box(out Vector2 ca, out Vector2 ha, out Vector2 ax, out Vector2 ay);
            b.Box(out Vector2 cb, out Vector2 hb, out Vector2 bx, out Vector2 by);
            n = Vector2.zero;
            depth = float.PositiveInfinity;
            Vector2 between = ca - cb;
            foreach (Vector2 axis in new[] { ax, ay, bx, by })
            {
                float ra = ha.x * Mathf.Abs(Vector2.Dot(ax, axis)) + ha.y * Mathf.Abs(Vector2.Dot(ay, axis));
                float rb = hb.x * Mathf.Abs(Vector2.Dot(bx, axis)) + hb.y * Mathf.Abs(Vector2.Dot(by, axis));
                float dist = Vector2.Dot(between, axis);
                float o = ra + rb - Mathf.Abs(dist);
                if (o < -slack) return false;
                if (o < depth) { depth = o; n = dist < 0 ? -axis : axis; }
            }
            return true;
        }

        static bool SameBody(Collider2D a, Collider2D b)
        {
            Rigidbody2D body = a.body;
            return a.gameObject == b.gameObject || (body != null && body == b.body);
        }

        // One fixed step: gravity, motion, push-out, then contact messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Colliders();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.Live())
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null && go.activeInHierarchy) bodies.Add(rb);
            }
            foreach (Rigidbody2D rb in bodies)
            {
                // Gravity here is a fixed -9.81 on y, and unlike Unity there is no
                // Physics2D.gravity to change it; only gravityScale scales it.
                rb.velocity += new Vector2(0f, -9.81f * rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.body == rb))
                {
                    foreach (Collider2D other in colliders)
                    {
                        if (other.isTrigger || SameBody(own, other) || !Collides(own, other)) continue;
                        if (!Overlap(own, other, 0f, out Vector2 n, out float depth) || depth <= 0f) continue;
                        rb.transform.position += (Vector3)(n * depth);
                        float into = Vector2.Dot(rb.velocity, n);
                        if (into < 0f) rb.velocity -= n * into;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.destroyed || b.destroyed || SameBody(a, b) || !Collides(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Only solid pairs are skipped when neither collider has a body. A trigger
                    // between two colliders with no Rigidbody2D still gets OnTriggerEnter2D here,
                    // whereas Unity sends no trigger message unless one of the two has a
                    // Rigidbody2D.
                    if (!trigger && a.body == null && b.body == null) continue;
                    if (!Overlap(a, b, trigger ? 0f : 0.02f, out _, out _)) continue;
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (trigger)
                    {
                        // Triggers get only an enter message here; Unity also sends
                        // OnTriggerStay2D while the two overlap.
                        if (!entered) continue;
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        string message = entered ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                        SendAll(a.gameObject, message, new Collision2D { collider = b });
                        SendAll(b.gameObject, message, new Collision2D { collider = a });
                    }
                }
            }
            // Pairs that stop touching are dropped with no message here, whereas Unity sends
            // OnCollisionExit2D or OnTriggerExit2D.
            touching = now;
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed) Engine.Send(mb, message, arg);
            }
        }

        internal static void Reset() { ignoredLayers.Clear(); touching.Clear(); }
    }
}
