// Stand-in for Unity's 2D physics (UnityEngine), plainly: bodies fall and move by their velocity,
// boxes are axis-aligned, a body's solid box lands on a solid box without a body, and pairs that
// begin or stop touching get the trigger or collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal abstract Rect Box();

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D b)
                        return b;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        internal override Rect Box()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            // Rotation is ignored, so a turned box keeps its unturned size and alignment, unlike
            // Unity, whose box collider turns with the transform.
            float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
            return new Rect(p.x + offset.x * s.x - w / 2, p.y + offset.y * s.y - h / 2, w, h);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => System.Array.IndexOf(Player.Layers, layerName);
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Contact = 1e-3f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Live() => Player.Scene().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();

        static bool Overlap(Rect a, Rect b, float slack) =>
            a.x <= b.x + b.width + slack && b.x <= a.x + a.width + slack && a.y <= b.yMax + slack && b.y <= a.yMax + slack;

        internal static void Step(float dt)
        {
            Collider2D[] colliders = Live();
            Collider2D[] ground = colliders.Where(c => !c.isTrigger && c.body == null).ToArray();
            foreach (Rigidbody2D body in colliders.Select(c => c.body).Concat(Player.Scene().Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<Rigidbody2D>())).Where(b => b != null).Distinct().ToArray())
            {
                Collider2D[] solid = colliders.Where(c => !c.isTrigger && c.body == body).ToArray();
                float[] bottoms = solid.Select(c => c.Box().y).ToArray();
                body.velocity += Vector2.up * (Gravity * body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                // Only a fall onto a solid box without a body is resolved; sideways contacts and
                // contacts between two bodies never push the bodies apart, unlike Unity.
                for (int i = 0; i < solid.Length; i++)
                    foreach (Collider2D g in ground)
                    {
                        Rect box = solid[i].Box(), top = g.Box();
                        if (body.velocity.y <= 0 && Overlap(box, top, 0) && box.y < top.yMax && bottoms[i] >= top.yMax - Contact)
                        {
                            body.transform.position += new Vector3(0, top.yMax - box.y, 0);
                            body.velocity = new Vector2(body.velocity.x, 0);
                        }
                    }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                Rigidbody2D bi = colliders[i].body;
                if (bi == null)
                    continue;
                for (int j = 0; j < colliders.Length; j++)
                {
                    Rigidbody2D bj = colliders[j].body;
                    if (bj == bi || (bj != null && j < i) || !Overlap(colliders[i].Box(), colliders[j].Box(), Contact))
                        continue;
                    now.Add(touching.Contains((colliders[j], colliders[i])) ? (colliders[j], colliders[i]) : (colliders[i], colliders[j]));
                }
            }
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var pair in now.Where(p => !before.Contains(p)))
                Notify(pair.Item1, pair.Item2, "Enter2D");
            // A pair whose collider went away or was switched off is dropped without a message.
            foreach (var pair in before.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
                Notify(pair.Item1, pair.Item2, "Exit2D");
        }

        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            Rigidbody2D otherBody = other.body;
            object arg = trigger ? other : new Collision2D { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Player.Send(self.gameObject, message, arg);
            Rigidbody2D body = self.body;
            if (body != null && body.gameObject != self.gameObject)
                Player.Send(body.gameObject, message, arg);
        }

        static IEnumerable<Collider2D> OnLayers(int layerMask) => Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>The nearest box on the mask's layers, triggers included; a ray starting inside a box hits it at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D c in OnLayers(layerMask))
            {
                Rect r = c.Box();
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, r.x, r.x + r.width, ref near, ref far) || !Slab(origin.y, d.y, r.y, r.yMax, ref near, ref far) || near >= best)
                    continue;
                best = near;
                hit = new RaycastHit2D { collider = c, point = origin + d * near };
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-6f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OnLayers(layerMask).FirstOrDefault(c =>
        {
            Rect r = c.Box();
            Vector2 nearest = new Vector2(System.Math.Clamp(point.x, r.x, r.x + r.width), System.Math.Clamp(point.y, r.y, r.yMax));
            return Vector2.Distance(nearest, point) <= radius;
        });

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Rect area = new Rect(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y), Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y));
            return OnLayers(layerMask).Where(c => Overlap(c.Box(), area, 0)).ToArray();
        }
    }
}
