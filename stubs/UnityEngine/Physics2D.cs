// Stand-in for Unity's 2D physics: bodies move by velocity, MovePosition and AddForce in fixed
// steps; colliders (circle, box, capsule; boxes and capsules as axis-aligned boxes) send trigger and
// collision enter/exit messages when they start and stop overlapping, with a layer collision
// matrix; OverlapCircleAll and Raycast answer from the same shapes. Bodies pass through each other:
// there is no contact solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        Vector2? moveTarget;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 target) => moveTarget = target;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// No gravity is applied, so a dynamic body moves only by its velocity, MovePosition and
        /// AddForce. Unity also accelerates dynamic bodies by Physics2D.gravity times gravityScale
        /// on each step.
        /// </summary>
        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) { velocity = Vector2.zero; moveTarget = null; return; }
            // A dynamic body moved by MovePosition also keeps the speed that forces gave it.
            Vector2 from = position, to = moveTarget is Vector2 target && bodyType != RigidbodyType2D.Dynamic ? target : (moveTarget ?? from) + velocity * dt;
            moveTarget = null;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) to.x = from.x;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) to.y = from.y;
            if (to != from) position = to;
            if (drag > 0) velocity *= 1 / (1 + drag * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual Vector2 HalfSize => new Vector2(0.5f, 0.5f);
        /// <summary>Half of a box-shaped size, in world units.</summary>
        protected Vector2 ScaledHalf(Vector2 size) { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2; }
        internal virtual bool IsCircle => false;
        public Bounds bounds => new Bounds(Center, HalfSize * 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override Vector2 HalfSize => new Vector2(WorldRadius, WorldRadius);
        internal override bool IsCircle => true;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => ScaledHalf(size);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => ScaledHalf(size);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is kept. Unity's RaycastHit2D also carries point, normal, distance and
        /// fraction, and converts to bool for a hit test, which this struct does not.
        /// </summary>
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public const int AllLayers = ~0;
        static readonly bool[,] ignored = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

        internal static void Reset()
        {
            contacts.Clear();
            Array.Clear(ignored);
        }

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) rb.Step(dt);

            List<Collider2D> cols = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    // Pairs are tested even when neither collider has a Rigidbody2D, so two
                    // colliders with no body still send enter and exit messages here. Unity
                    // produces no contacts between colliders that both lack a Rigidbody2D.
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra is not null && ReferenceEquals(ra, rb)) continue;
                    if (Overlaps(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Send(pair, "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Deliver(pair.a, pair.b, trigger, phase);
            Deliver(pair.b, pair.a, trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (!self || !other) return;
            object arg = trigger ? other : new Collision2D { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body is not null && body.gameObject != self.gameObject && body.gameObject) Engine.SendToObject(body.gameObject, message, arg);
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (b.IsCircle) return Overlaps(a, b.Center, b.HalfSize.x);
            if (a.IsCircle) return Overlaps(b, a.Center, a.HalfSize.x);
            Vector2 d = a.Center - b.Center, s = a.HalfSize + b.HalfSize;
            return Mathf.Abs(d.x) <= s.x && Mathf.Abs(d.y) <= s.y;
        }

        internal static bool Overlaps(Collider2D c, Vector2 point, float radius)
        {
            Vector2 center = c.Center, half = c.HalfSize;
            if (c.IsCircle) return (center - point).magnitude <= half.x + radius;
            Vector2 closest = new Vector2(Mathf.Clamp(point.x, center.x - half.x, center.x + half.x), Mathf.Clamp(point.y, center.y - half.y, center.y + half.y));
            return (closest - point).magnitude <= radius;
        }

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        /// <summary>
        /// The mask defaults to every layer, so colliders on Ignore Raycast are found, and Raycast
        /// below does the same. Unity's OverlapCircleAll and Raycast default to
        /// DefaultRaycastLayers, which leaves that layer out.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers) =>
            LiveColliders().Where(c => InMask(c, layerMask) && Overlaps(c, point, radius)).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                float? t = c.IsCircle ? RayCircle(origin, dir, c.Center, c.HalfSize.x) : RayBox(origin, dir, c.Center, c.HalfSize);
                if (t is float hit && hit <= distance && hit < bestT)
                {
                    bestT = hit;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static float? RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), q = m.sqrMagnitude - r * r;
            if (q <= 0) return 0;
            float disc = b * b - q;
            if (b > 0 || disc < 0) return null;
            return -b - Mathf.Sqrt(disc);
        }

        static float? RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 half)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x - half.x : c.y - half.y), hi = (axis == 0 ? c.x + half.x : c.y + half.y);
                if (Mathf.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) return null; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }
}
