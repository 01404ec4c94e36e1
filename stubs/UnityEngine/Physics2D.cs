// A plain stand-in for the engine's 2D physics: axis-aligned boxes, gravity, landing on top of solid
// colliders, trigger and collision messages, and line casts. Only what the scripts in src/ rely on.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        // Velocity change waiting for the next physics step.
        internal float pendingX, pendingY;

        public void AddForce(Vector2 force)
        {
            pendingX += force.x * 0.02f / mass;
            pendingY += force.y * 0.02f / mass;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        // The collider's box in the object's own space, offset included, before scaling.
        internal abstract void LocalBox(out float xMin, out float yMin, out float xMax, out float yMax);

        // The box in world space: position plus the local box scaled by the world scale (no rotation).
        internal Physics2D.Box WorldBox()
        {
            LocalBox(out float x0, out float y0, out float x1, out float y1);
            Vector3 p = transform.position, s = transform.lossyScale;
            float ax = p.x + x0 * s.x, bx = p.x + x1 * s.x, ay = p.y + y0 * s.y, by = p.y + y1 * s.y;
            return new Physics2D.Box(Math.Min(ax, bx), Math.Min(ay, by), Math.Max(ax, bx), Math.Max(ay, by));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override void LocalBox(out float xMin, out float yMin, out float xMax, out float yMax)
        {
            xMin = offset.x - size.x / 2f; xMax = offset.x + size.x / 2f;
            yMin = offset.y - size.y / 2f; yMax = offset.y + size.y / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void LocalBox(out float xMin, out float yMin, out float xMax, out float yMax)
        {
            xMin = offset.x - radius; xMax = offset.x + radius;
            yMin = offset.y - radius; yMax = offset.y + radius;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new[]
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        internal override void LocalBox(out float xMin, out float yMin, out float xMax, out float yMax)
        {
            xMin = yMin = float.MaxValue;
            xMax = yMax = float.MinValue;
            foreach (Vector2 q in points)
            {
                xMin = Math.Min(xMin, q.x); xMax = Math.Max(xMax, q.x);
                yMin = Math.Min(yMin, q.y); yMax = Math.Max(yMax, q.y);
            }
            if (points.Length == 0) xMin = yMin = xMax = yMax = 0f;
            xMin += offset.x; xMax += offset.x; yMin += offset.y; yMax += offset.y;
        }
    }

    // What a collision message receives: the other side of the contact.
    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D hit) { collider = hit; }

        public Collider2D collider { get; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "Player": return 8;
                default: return -1;
            }
        }
    }

    public static class Physics2D
    {
        internal readonly struct Box
        {
            public readonly float xMin, yMin, xMax, yMax;
            public Box(float x0, float y0, float x1, float y1) { xMin = x0; yMin = y0; xMax = x1; yMax = y1; }

            public bool Touches(Box o, float eps) =>
                xMin <= o.xMax + eps && o.xMin <= xMax + eps && yMin <= o.yMax + eps && o.yMin <= yMax + eps;
        }

        const float Gravity = -9.81f;
        const float LandTolerance = 0.25f; // how far below the other's top a bottom may have been and still land
        const float TouchEpsilon = 0.01f;  // boxes this close still touch, so a resting body keeps its contact

        // Current contacts, either order of the two colliders; the value says whether it is a trigger contact.
        static Dictionary<(Collider2D, Collider2D), bool> contacts = NewContacts();

        // One fixed step, run by the core right after FixedUpdate.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = new List<Collider2D>();
            foreach (Collider2D c in Engine.Components<Collider2D>())
                if (c.enabled) colliders.Add(c);
            var bodies = new Rigidbody2D[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) bodies[i] = colliders[i].attachedRigidbody;

            foreach (Rigidbody2D rb in new List<Rigidbody2D>(Engine.Components<Rigidbody2D>()))
            {
                if (rb.isKinematic) { rb.pendingX = rb.pendingY = 0f; continue; }
                float vx = rb.velocity.x + rb.pendingX;
                float vy = rb.velocity.y + rb.pendingY + Gravity * rb.gravityScale * dt;
                rb.pendingX = rb.pendingY = 0f;
                rb.velocity = new Vector2(vx, vy);
                Vector3 p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + vx * dt, p.y + vy * dt, p.z);
                Land(rb, vy * dt, colliders, bodies);
            }
            UpdateContacts(colliders, bodies);
        }

        // Puts a falling body that sank into a solid collider from above back on top of it.
        static void Land(Rigidbody2D rb, float dy, List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i].isTrigger || !ReferenceEquals(bodies[i], rb)) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (colliders[j].isTrigger || ReferenceEquals(bodies[j], rb) || rb.velocity.y > 0f) continue;
                    Box a = colliders[i].WorldBox(), b = colliders[j].WorldBox();
                    float ox = Math.Min(a.xMax, b.xMax) - Math.Max(a.xMin, b.xMin);
                    float oy = Math.Min(a.yMax, b.yMax) - Math.Max(a.yMin, b.yMin);
                    if (ox <= 0f || oy <= 0f) continue;
                    if (a.yMin - dy < b.yMax - LandTolerance && oy >= ox) continue;
                    Vector3 p = rb.transform.position;
                    rb.transform.position = new Vector3(p.x, p.y + (b.yMax - a.yMin), p.z);
                    rb.velocity = new Vector2(rb.velocity.x, 0f);
                }
            }
        }

        static void UpdateContacts(List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            var boxes = new Box[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) boxes[i] = colliders[i].WorldBox();
            var now = NewContacts();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (boxes[i].Touches(boxes[j], TouchEpsilon))
                        now[(colliders[i], colliders[j])] = colliders[i].isTrigger || colliders[j].isTrigger;
                }

            var before = contacts;
            contacts = now;
            // Exits first, so a body that steps from one collider onto another ends up touching.
            foreach (var pair in before)
                if (!pair.Value && !now.ContainsKey(pair.Key))
                    SendCollision(pair.Key, "OnCollisionExit2D");
            foreach (var pair in now)
            {
                bool had = before.TryGetValue(pair.Key, out bool wasTrigger);
                if (pair.Value)
                {
                    if (had && !wasTrigger) SendCollision(pair.Key, "OnCollisionExit2D");
                    if (!had || !wasTrigger)
                    {
                        Send(pair.Key.Item1, "OnTriggerEnter2D", pair.Key.Item2);
                        Send(pair.Key.Item2, "OnTriggerEnter2D", pair.Key.Item1);
                    }
                }
                else
                    SendCollision(pair.Key, had && !wasTrigger ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
        }

        static void SendCollision((Collider2D, Collider2D) pair, string message)
        {
            Send(pair.Item1, message, new Collision2D(pair.Item2));
            Send(pair.Item2, message, new Collision2D(pair.Item1));
        }

        // Messages may destroy or deactivate objects, so each receiver is checked right before sending.
        static void Send(Collider2D to, string message, object arg)
        {
            GameObject go = to.gameObject;
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg);
        }

        // The collider nearest to start crossed by the segment, among those whose layer is in the mask.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D best = default;
            float bestT = float.MaxValue;
            foreach (Collider2D c in Engine.Components<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Crosses(c.WorldBox(), start, end, out float t) && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D(c);
                }
            }
            return best;
        }

        // Slab test: the segment start + t * (end - start), t in 0..1, against the box; t is where it enters.
        static bool Crosses(Box b, Vector2 start, Vector2 end, out float t)
        {
            t = 0f;
            float tEnd = 1f;
            return Slab(start.x, end.x - start.x, b.xMin, b.xMax, ref t, ref tEnd)
                && Slab(start.y, end.y - start.y, b.yMin, b.yMax, ref t, ref tEnd);
        }

        static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
            float a = (min - s) / d, b = (max - s) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        static Dictionary<(Collider2D, Collider2D), bool> NewContacts() =>
            new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());

        // Keys a pair by the two collider instances, in either order.
        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2))
                || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));

            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
