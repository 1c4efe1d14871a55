// Stand-in for the Unity engine's 2D physics (UnityEngine): not the real engine, a plain stand-in.
// Plain overlap tests of boxes and circles that send the trigger and collision messages, velocity,
// and a raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The shape is centred on the object's position plus offset; scale and rotation are ignored.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Mass 1 over one 0.02 s physics step.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public static class Physics2D
    {
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>Moves bodies by their velocity, then sends Enter / Stay / Exit for every pair of two bodies that starts, goes on or stops overlapping.</summary>
        internal static void Step()
        {
            var live = Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var body in live.OfType<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var bodies = colliders.Select(Body).ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (bodies[i] != bodies[j] && Overlap(colliders[i], colliders[j]))
                        now.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            var before = touching;
            touching = now;
            foreach (var pair in now) Send(pair, before.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in before.Where(p => !now.Contains(p)).ToArray()) Send(pair, "Exit");
        }

        /// <summary>The object with the Rigidbody2D on the collider's object or its nearest parent, else the top of its hierarchy: colliders of one body never touch.</summary>
        static GameObject Body(Collider2D c)
        {
            var t = c.transform;
            while (t.GetComponent<Rigidbody2D>() is null && t.parent is not null) t = t.parent;
            return t.gameObject;
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.gameObject.destroyed) continue;
                if (trigger) self.gameObject.SendMessage("OnTrigger" + phase + "2D", other);
                else self.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { gameObject = other.gameObject, collider = other });
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.center - cb.center).sqrMagnitude < (ca.radius + cb.radius) * (ca.radius + cb.radius);
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
                return Math.Abs(ba.center.x - bb.center.x) < (ba.size.x + bb.size.x) / 2 && Math.Abs(ba.center.y - bb.center.y) < (ba.size.y + bb.size.y) / 2;
            var box = a as BoxCollider2D ?? (BoxCollider2D)b;
            var circle = a as CircleCollider2D ?? (CircleCollider2D)b;
            var nearest = new Vector2(Mathf.Clamp(circle.center.x, box.center.x - box.size.x / 2, box.center.x + box.size.x / 2),
                Mathf.Clamp(circle.center.y, box.center.y - box.size.y / 2, box.center.y + box.size.y / 2));
            return (circle.center - nearest).sqrMagnitude < circle.radius * circle.radius;
        }

        /// <summary>The nearest enabled collider, on an active object whose layer is in layerMask, that the segment touches.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            Collider2D nearest = null;
            float best = float.MaxValue;
            foreach (var c in Host.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0).SelectMany(o => o.components).OfType<Collider2D>())
            {
                float t = c.enabled ? Enter(c, origin, dir) : float.MaxValue;
                if (t <= distance && t < best)
                {
                    best = t;
                    nearest = c;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        /// <summary>How far along the ray it enters the shape: 0 from inside, MaxValue when it never does.</summary>
        static float Enter(Collider2D c, Vector2 origin, Vector2 dir)
        {
            var p = origin - c.center;
            if (c is CircleCollider2D circle)
            {
                float b = p.x * dir.x + p.y * dir.y, q = p.sqrMagnitude - circle.radius * circle.radius;
                if (q <= 0) return 0;
                float disc = b * b - q;
                return b < 0 && disc >= 0 ? -b - (float)Math.Sqrt(disc) : float.MaxValue;
            }
            var half = ((BoxCollider2D)c).size * 0.5f;
            float near = 0, far = float.MaxValue;
            foreach (var (pos, d, h) in new[] { (p.x, dir.x, half.x), (p.y, dir.y, half.y) })
            {
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(pos) > h) return float.MaxValue;
                    continue;
                }
                float t1 = (-h - pos) / d, t2 = (h - pos) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.MaxValue;
        }
    }
}
