// Stand-in for Unity's 2D physics: circles and axis-aligned boxes at their objects' positions,
// bodies moved by velocity with linear drag (no gravity, no pushing apart), contact messages
// when two colliders begin to overlap, and the queries the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;
        internal Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // Applied at the next physics step.
        public void MovePosition(Vector2 position)
        {
            moveTo = position;
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // Distance from a point to the shape, 0 inside; a collider without a shape is never reached.
        internal virtual float Distance(Vector2 point) => float.PositiveInfinity;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 point) =>
            Math.Max(0, Vector2.Distance(point, transform.position) - radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override float Distance(Vector2 point)
        {
            Vector2 centre = transform.position;
            var outside = new Vector2(Math.Max(0, Math.Abs(point.x - centre.x) - size.x / 2),
                                      Math.Max(0, Math.Abs(point.y - centre.y) - size.y / 2));
            return MathF.Sqrt(outside.sqrMagnitude);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public class Collision2D
    {
        public Transform transform { get; internal set; }
    }

    // The 3D contact: a 2D world never sends it.
    public class Collision
    {
    }

    public struct LayerMask
    {
        int value;
        static readonly List<string> names = new List<string>();

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // Each new name takes the next free user layer, from 8.
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() =>
            World.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.gameObject.destroyed);

        // Queries pass over triggers, as with Unity's "queries hit triggers" off.
        static IEnumerable<Collider2D> Solid() => Colliders().Where(c => !c.isTrigger);

        // The nearest collider along the ray, passing over those the ray starts inside.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            direction = direction.normalized;
            var nearest = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Solid().Where(c => c.Distance(origin) > 0))
            {
                // March along the ray by the distance to the shape, which never oversteps it.
                float t = 0;
                for (int i = 0; i < 200 && t <= distance && t < nearest.distance; i++)
                {
                    float d = c.Distance(origin + direction * t);
                    if (d < 1e-4f)
                    {
                        nearest = new RaycastHit2D { collider = c, distance = t };
                        break;
                    }
                    t += d;
                }
            }
            return nearest.collider == null ? default : nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Solid().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) < radius).ToArray();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle) return b.Distance(a.transform.position) < circle.radius;
            if (b is CircleCollider2D) return Overlap(b, a);
            if (a is BoxCollider2D boxA && b is BoxCollider2D boxB)
            {
                Vector2 d = a.transform.position + b.transform.position * -1;
                return Math.Abs(d.x) < (boxA.size.x + boxB.size.x) / 2 && Math.Abs(d.y) < (boxA.size.y + boxB.size.y) / 2;
            }
            return false;
        }

        // Moves the bodies, then tells both sides of each pair of colliders that began to overlap.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in World.objects.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                if (rb.moveTo != null) rb.position = rb.moveTo.Value;
                rb.moveTo = null;
                rb.velocity = rb.velocity * (1 / (1 + dt * rb.drag));
                rb.position = rb.position + rb.velocity * dt;
            }
            Collider2D[] all = Colliders().ToArray();
            var began = new List<(Collider2D, Collider2D)>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    var pair = (all[i], all[j]);
                    if (all[i].gameObject == all[j].gameObject || !Overlap(all[i], all[j])) continue;
                    now.Add(pair);
                    if (!contacts.Contains(pair)) began.Add(pair);
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in began)
            {
                Touch(a, b);
                Touch(b, a);
            }
        }

        static void Touch(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>())
            {
                if (trigger) World.Send(b, "OnTriggerEnter2D", false, other);
                else World.Send(b, "OnCollisionEnter2D", false, new Collision2D { transform = other.transform });
            }
        }
    }
}
