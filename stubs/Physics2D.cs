// Stand-in for the Unity engine's 2D physics: bodies that move by their velocity, circle and box
// colliders, static colliders that push bodies out, and the trigger and collision messages.
// Plain: no gravity, no drag, no bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        /// <summary>A force on a mass of 1 over one fixed step.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 Center => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 HalfExtents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() => touching.Clear();

        internal static void Simulate(float dt, List<GameObject> live)
        {
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * dt) * body.transform.rotation;
            }
            var colliders = live.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
            PushOutOfWalls(colliders);

            var now = new HashSet<(Collider2D, Collider2D)>();
            var messages = new List<(Collider2D, Collider2D, string)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, which reports contacts only when at least one of the two
                    // colliders has a Rigidbody2D, this stub pairs any two colliders with
                    // different roots, so even two colliders without bodies get messages.
                    if (a.transform.root == b.transform.root || Penetration(a, b) == null) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger, entered = !touching.Contains((a, b));
                    // Only OnTriggerEnter2D is sent for triggers, and no exit message is sent,
                    // whereas Unity also sends OnTriggerStay2D, OnTriggerExit2D and
                    // OnCollisionExit2D.
                    if (trigger && entered) messages.Add((a, b, "OnTriggerEnter2D"));
                    else if (!trigger) messages.Add((a, b, entered ? "OnCollisionEnter2D" : "OnCollisionStay2D"));
                }
            touching = now;
            foreach (var (a, b, message) in messages)
            {
                bool trigger = message == "OnTriggerEnter2D";
                Engine.SendMessage(a.gameObject, message, trigger ? b : (object)new Collision2D { collider = b });
                Engine.SendMessage(b.gameObject, message, trigger ? a : (object)new Collision2D { collider = a });
            }
        }

        // A solid collider with no Rigidbody2D in its hierarchy is a wall: a body in it is pushed
        // back out, and its velocity into the wall is dropped.
        private static void PushOutOfWalls(List<Collider2D> colliders)
        {
            var solid = colliders.Where(c => !c.isTrigger).ToList();
            // Only bodies are pushed out of colliders that have no body; two overlapping colliders
            // that both have bodies stay overlapped, while Unity separates two dynamic bodies.
            foreach (var wall in solid.Where(c => c.transform.root.GetComponent<Rigidbody2D>() == null))
                foreach (var shape in solid)
                {
                    var body = shape.transform.root.GetComponent<Rigidbody2D>();
                    if (body == null || Penetration(shape, wall) is not Vector2 push) continue;
                    body.transform.position += (Vector3)push;
                    float depth = push.magnitude;
                    Vector2 normal = push / depth;
                    float into = Vector2.Dot(body.velocity, normal);
                    if (into < 0) body.velocity -= normal * into;
                }
        }

        /// <summary>The shortest move of a out of b, or null when they do not overlap.</summary>
        private static Vector2? Penetration(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                float dist = d.magnitude, overlap = ca.WorldRadius + cb.WorldRadius - dist;
                if (overlap <= 0) return null;
                return dist == 0 ? new Vector2(0, overlap) : d / dist * overlap;
            }
            if (a is CircleCollider2D circle && b is BoxCollider2D box) return CircleOutOfBox(circle, box);
            if (a is BoxCollider2D box2 && b is CircleCollider2D circle2) return -CircleOutOfBox(circle2, box2);
            var (b1, b2) = ((BoxCollider2D)a, (BoxCollider2D)b);
            Vector2 diff = b1.Center - b2.Center, ext = b1.HalfExtents + b2.HalfExtents;
            float ox = ext.x - Math.Abs(diff.x), oy = ext.y - Math.Abs(diff.y);
            if (ox <= 0 || oy <= 0) return null;
            return ox < oy ? new Vector2(Math.Sign(diff.x) * ox, 0) : new Vector2(0, Math.Sign(diff.y) * oy);
        }

        private static Vector2? CircleOutOfBox(CircleCollider2D circle, BoxCollider2D box)
        {
            Vector2 c = circle.Center, center = box.Center, h = box.HalfExtents;
            float r = circle.WorldRadius;
            var closest = new Vector2(Math.Clamp(c.x, center.x - h.x, center.x + h.x), Math.Clamp(c.y, center.y - h.y, center.y + h.y));
            Vector2 d = c - closest;
            float dist = d.magnitude;
            if (dist >= r) return null;
            if (dist > 0) return d / dist * (r - dist);
            // The centre is inside the box: out along the nearest side.
            float left = c.x - (center.x - h.x), right = center.x + h.x - c.x, down = c.y - (center.y - h.y), up = center.y + h.y - c.y;
            float min = Math.Min(Math.Min(left, right), Math.Min(down, up));
            if (min == left) return new Vector2(-(left + r), 0);
            if (min == right) return new Vector2(right + r, 0);
            if (min == down) return new Vector2(0, -(down + r));
            return new Vector2(0, up + r);
        }
    }
}
