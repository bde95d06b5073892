// Stand-in for Unity's 2D physics: Rigidbody2D, colliders, contact messages, a plain bounce and the Physics2D queries.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;
        [NonSerialized] internal Vector2 force;

        public void AddForce(Vector2 f) { force += f; }
        /// <summary>
        /// The position is ignored, so this adds no torque, unlike Unity, where a force applied off
        /// the centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position) { force += f; }
    }

    public abstract class Collider2D : Component
    {
        static int next;
        [NonSerialized] internal int id = ++next;
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The body on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract float HalfX(Vector3 s);
        internal abstract float HalfY(Vector3 s);
        internal virtual bool round => false;

        // World shape: axis-aligned box or circle (hx = radius), rotation ignored.
        internal Physics2D.Shape Shape()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            return new Physics2D.Shape { x = p.x + offset.x * s.x, y = p.y + offset.y * s.y, hx = HalfX(s), hy = HalfY(s), round = round };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float HalfX(Vector3 s) => size.x * Math.Abs(s.x) / 2;
        internal override float HalfY(Vector3 s) => size.y * Math.Abs(s.y) / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float HalfX(Vector3 s) => radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        internal override float HalfY(Vector3 s) => HalfX(s);
        internal override bool round => true;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
        public Transform transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Skin = 0.005f, MaxMove = 0.1f;
        static readonly HashSet<int> ignored = new HashSet<int>();
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        internal struct Shape { public float x, y, hx, hy; public bool round; }
        class Contact { public Collider2D a, b; public bool trigger; public object forA, forB; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int k = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignored.Add(k); else ignored.Remove(k);
        }

        static bool Ignored(int l1, int l2) => ignored.Contains(Math.Min(l1, l2) * 32 + Math.Max(l1, l2));

        /// <summary>Host: forget the ignore matrix, the current contacts and a changed gravity.</summary>
        public static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.ActiveObjects()) list.AddRange(go.GetComponents<Collider2D>());
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        /// <summary>Of the colliders (triggers too) containing the point, the one with the smallest z; ties go to the newest.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            Collider2D best = null;
            var p = new Shape { x = point.x, y = point.y, round = true };
            foreach (var c in Colliders())
            {
                if ((layerMask >> c.gameObject.layer & 1) == 0 || Test(p, c.Shape(), out _, out _) < 0) continue;
                if (best is null || c.transform.position.z <= best.transform.position.z) best = c;
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            var hits = new List<Collider2D>();
            var p = new Shape { x = point.x, y = point.y, hx = radius, hy = radius, round = true };
            foreach (var c in Colliders())
                if ((layerMask >> c.gameObject.layer & 1) != 0 && Test(p, c.Shape(), out _, out _) >= 0) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>Host: one fixed step. Moves bodies in substeps, bounces, then sends Enter/Stay/Exit messages.</summary>
        public static void Step(float dt)
        {
            var cols = Colliders();
            var bodies = new List<Rigidbody2D>();
            foreach (var go in Engine.ActiveObjects())
            {
                var rb = go.GetComponent<Rigidbody2D>();
                if (rb != null) bodies.Add(rb);
            }
            float far = 0;
            foreach (var b in bodies)
            {
                if (!b.isKinematic) b.velocity += (gravity * b.gravityScale + b.force / b.mass) * dt;
                b.force = Vector2.zero;
                far = Math.Max(far, b.velocity.magnitude * dt);
            }
            int n = Math.Clamp((int)Math.Ceiling(far / MaxMove), 1, 64);
            var rbs = cols.ConvertAll(c => c.attachedRigidbody);
            var shapes = new Shape[cols.Count];
            var now = new Dictionary<long, Contact>();
            for (int s = 0; s < n; s++)
            {
                foreach (var b in bodies) Move(b, b.velocity * (dt / n));
                for (int i = 0; i < cols.Count; i++) shapes[i] = cols[i].Shape();
                for (int i = 0; i < cols.Count; i++)
                    for (int j = i + 1; j < cols.Count; j++)
                    {
                        Collider2D a = cols[i], b = cols[j];
                        Rigidbody2D ra = rbs[i], rb = rbs[j];
                        if (ReferenceEquals(ra, rb)) continue; // both static, or one body
                        bool trigger = a.isTrigger || b.isTrigger;
                        if (!trigger && Inv(ra) + Inv(rb) == 0) continue; // kinematic/static pairs don't collide
                        if (Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                        float depth = Test(shapes[i], shapes[j], out float nx, out float ny);
                        if (depth <= -Skin) continue;
                        long key = (long)a.id << 32 | (uint)b.id;
                        if (!now.ContainsKey(key))
                        {
                            now[key] = new Contact
                            {
                                a = a, b = b, trigger = trigger,
                                forA = trigger ? b : Hit(b),
                                forB = trigger ? a : Hit(a)
                            };
                        }
                        if (trigger || !Bounce(ra, rb, new Vector2(nx, ny), depth)) continue;
                        for (int k = 0; k < cols.Count; k++)
                            if (ReferenceEquals(rbs[k], ra) || ReferenceEquals(rbs[k], rb)) shapes[k] = cols[k].Shape();
                    }
            }
            var before = contacts;
            contacts = now;
            foreach (var kv in now) Send(kv.Value, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in before) if (!now.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
        }

        static float Inv(Rigidbody2D rb) => rb is null || rb.isKinematic ? 0 : 1 / rb.mass;

        static void Move(Rigidbody2D rb, Vector2 d)
        {
            if (d.x != 0 || d.y != 0) rb.transform.position += new Vector3(d.x, d.y, 0);
        }

        static Collision2D Hit(Collider2D other) => new Collision2D
        {
            collider = other, gameObject = other.gameObject, transform = other.transform
        };

        // Elastic bounce along n (from b to a) and push-out shared by inverse mass. Returns whether anything moved.
        static bool Bounce(Rigidbody2D ra, Rigidbody2D rb, Vector2 n, float depth)
        {
            float ia = Inv(ra), ib = Inv(rb), sum = ia + ib;
            Vector2 va = ra is null ? Vector2.zero : ra.velocity, vb = rb is null ? Vector2.zero : rb.velocity;
            float vn = (va.x - vb.x) * n.x + (va.y - vb.y) * n.y;
            if (vn < 0)
            {
                // j = -2·vn/sum reverses the full approaching normal speed. In Unity the default
                // material has zero bounciness, so the approach speed is removed rather than
                // reversed.
                float j = -2 * vn / sum;
                if (ia > 0) ra.velocity += n * (j * ia);
                if (ib > 0) rb.velocity -= n * (j * ib);
            }
            if (depth <= 0) return false;
            if (ia > 0) Move(ra, n * (depth * ia / sum));
            if (ib > 0) Move(rb, n * (-depth * ib / sum));
            return true;
        }

        // Message to the collider's object and, if the body is on a parent, to the body's object too. Destroyed receivers are skipped.
        static void Send(Contact c, string phase)
        {
            string msg = (c.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(c.a, msg, c.forA);
            Deliver(c.b, msg, c.forB);
        }

        static void Deliver(Collider2D self, string msg, object arg)
        {
            if (self == null) return;
            self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Penetration depth of a into b (negative: the gap) and the normal (nx, ny) pointing from b to a.
        static float Test(Shape a, Shape b, out float nx, out float ny)
        {
            if (!a.round && b.round)
            {
                float d = Test(b, a, out nx, out ny);
                nx = -nx; ny = -ny;
                return d;
            }
            float dx = a.x - b.x, dy = a.y - b.y;
            nx = 0; ny = 1;
            if (a.round && b.round)
            {
                float m = (float)Math.Sqrt(dx * dx + dy * dy);
                if (m > 1e-6f) { nx = dx / m; ny = dy / m; }
                return a.hx + b.hx - m;
            }
            if (a.round)
            {
                float qx = Math.Clamp(a.x, b.x - b.hx, b.x + b.hx), qy = Math.Clamp(a.y, b.y - b.hy, b.y + b.hy);
                float ex = a.x - qx, ey = a.y - qy, m = (float)Math.Sqrt(ex * ex + ey * ey);
                if (m > 1e-6f) { nx = ex / m; ny = ey / m; return a.hx - m; }
                float inX = b.hx - Math.Abs(dx), inY = b.hy - Math.Abs(dy); // centre inside the box: out by the nearer side
                if (inX < inY) { nx = dx < 0 ? -1 : 1; ny = 0; return inX + a.hx; }
                ny = dy < 0 ? -1 : 1;
                return inY + a.hx;
            }
            float px = a.hx + b.hx - Math.Abs(dx), py = a.hy + b.hy - Math.Abs(dy);
            if (px < py) { nx = dx < 0 ? -1 : 1; ny = 0; return px; }
            ny = dy < 0 ? -1 : 1;
            return py;
        }
    }
}
