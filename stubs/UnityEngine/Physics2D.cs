// Stand-in for Unity's 2D physics, plain: a Rigidbody2D moves by its velocity, gravity and forces each fixed step
// and stops at solid colliders, one axis at a time; box and circle colliders are axis-aligned bounds; trigger
// overlaps send OnTriggerEnter2D/Stay2D/Exit2D to both sides; Raycast, OverlapCircle(All) and OverlapBox answer
// with layer masks; IgnoreLayerCollision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        internal Vector2 force;
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => Box(Vector2.zero);
        internal Vector2 center => transform.TransformPoint(offset);

        /// <summary>The axis-aligned box around a rectangle of the given local size, scaled and turned with the transform.</summary>
        internal Bounds Box(Vector2 size)
        {
            Vector3 s = transform.lossyScale, r = transform.rotation * Vector3.right, u = transform.rotation * Vector3.up;
            float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
            return new Bounds(center, new Vector3(Mathf.Abs(r.x) * w + Mathf.Abs(u.x) * h, Mathf.Abs(r.y) * w + Mathf.Abs(u.y) * h, 0f));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds => Box(size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        public override Bounds bounds => new Bounds(center, new Vector3(2 * worldRadius, 2 * worldRadius, 0f));
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        /// <summary>How far a box may reach into another before it counts as inside: floating-point slack for resting contact.</summary>
        const float Skin = 1e-4f;
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        internal static void Reset()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            ignoredLayers.Clear();
            contacts.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2));
            else ignoredLayers.Remove(LayerPair(layer1, layer2));
        }
        static (int, int) LayerPair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
        static bool Collide(Collider2D a, Collider2D b) => !ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));

        /// <summary>The colliders that take part, with their bodies: enabled, on active objects, not on a body out of the simulation.</summary>
        static List<(Collider2D c, Rigidbody2D body)> Colliders() =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled).Select(c => (c, c.attachedRigidbody)).Where(p => p.Item2 == null || p.Item2.simulated).ToList();

        // ---- the fixed step ----

        internal static void Step(float dt)
        {
            var all = Colliders();
            foreach (Rigidbody2D body in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
                if (body && body.simulated && body.bodyType != RigidbodyType2D.Static && body.gameObject.activeInHierarchy) Move(body, all, dt);
            Triggers(all);
        }

        static void Move(Rigidbody2D body, List<(Collider2D c, Rigidbody2D body)> all, float dt)
        {
            bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
            Vector2 v = body.velocity;
            if (dynamic)
            {
                v += (gravity * body.gravityScale + body.force / body.mass) * dt;
            }
            body.force = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            if ((body.constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && body.angularVelocity != 0f)
                body.transform.Rotate(0f, 0f, body.angularVelocity * dt);

            // A dynamic body's solid colliders stop at the solid colliders of everything else; kinematic bodies pass.
            var own = all.Where(p => !p.c.isTrigger && ReferenceEquals(p.body, body)).Select(p => p.c).ToList();
            var solids = dynamic && own.Count > 0 ? all.Where(p => !p.c.isTrigger && !ReferenceEquals(p.body, body)).Select(p => p.c).ToList() : new List<Collider2D>();
            for (int axis = 0; axis < 2; axis++)
            {
                float wanted = (axis == 0 ? v.x : v.y) * dt, d = wanted;
                if (d == 0f) continue;
                foreach (Collider2D c in own)
                    foreach (Collider2D s in solids)
                        if (Collide(c, s)) d = Clamp(c.bounds, s.bounds, axis, d);
                if (d != wanted) { if (axis == 0) v.x = 0f; else v.y = 0f; }
                body.transform.position += axis == 0 ? new Vector3(d, 0f, 0f) : new Vector3(0f, d, 0f);
            }
            body.velocity = v;
        }

        /// <summary>How far box me may move by d along axis (0 x, 1 y) before it meets solid box s ahead of it.
        /// s is ahead while its near face lies beyond me's centre, so a box that ended slightly inside s stays there.</summary>
        static float Clamp(Bounds me, Bounds s, int axis, float d)
        {
            int other = 1 - axis;
            if (!(Lo(me, other) < Hi(s, other) - Skin && Hi(me, other) > Lo(s, other) + Skin)) return d;
            float centre = (Lo(me, axis) + Hi(me, axis)) / 2f;
            if (d > 0 && Lo(s, axis) >= centre) return Math.Min(d, Math.Max(0f, Lo(s, axis) - Hi(me, axis)));
            if (d < 0 && Hi(s, axis) <= centre) return Math.Max(d, Math.Min(0f, Hi(s, axis) - Lo(me, axis)));
            return d;
        }
        static float Lo(Bounds b, int axis) => axis == 0 ? b.min.x : b.min.y;
        static float Hi(Bounds b, int axis) => axis == 0 ? b.max.x : b.max.y;

        // ---- triggers ----

        /// <summary>Pairs where one side is a trigger and the two belong to different bodies (one at least): Enter, Stay, Exit.</summary>
        static void Triggers(List<(Collider2D c, Rigidbody2D body)> all)
        {
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i].c, b = all[j].c;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(all[i].body, all[j].body) || !Collide(a, b) || !Overlaps(a, b)) continue;
                    now[(Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()))] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Tell(pair.Value, "OnTriggerExit2D");
            foreach (var pair in now.ToList())
            {
                // A handler before this one may have switched a side off: then the pair never met.
                if (!Live(pair.Value.a) || !Live(pair.Value.b)) { contacts.Remove(pair.Key); continue; }
                Tell(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
        }

        static bool Live(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, message, pair.b);
            Tell(pair.b, message, pair.a);
        }

        /// <summary>The collider's object hears of the other, and so does its body's object when the collider sits on a child.</summary>
        static void Tell(Collider2D c, string message, Collider2D other)
        {
            GameObject g = c.gameObject;
            Engine.Send(g, message, other, true, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != g) Engine.Send(body.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return Touches(b, ca.center, ca.worldRadius);
            if (b is CircleCollider2D cb) return Touches(a, cb.center, cb.worldRadius);
            return Inside(a.bounds, b.bounds);
        }

        /// <summary>True where boxes overlap; touching edges do not.</summary>
        static bool Inside(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        /// <summary>True where the collider's nearest point lies within r of p (a box collider is its bounds).</summary>
        static bool Touches(Collider2D c, Vector2 p, float r)
        {
            if (c is CircleCollider2D circle) return (circle.center - p).magnitude < circle.worldRadius + r;
            Bounds b = c.bounds;
            Vector2 nearest = new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
            return (nearest - p).magnitude < r;
        }

        // ---- queries ----

        static IEnumerable<Collider2D> Query(int layerMask) =>
            Colliders().Select(p => p.c).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));

        /// <summary>The nearest collider along the ray; one that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Query(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0f, far = distance;
                Vector2 normal = -d;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, step = axis == 0 ? d.x : d.y;
                    if (Math.Abs(step) < 1e-9f) { hit = o >= Lo(b, axis) && o <= Hi(b, axis); continue; }
                    float t1 = (Lo(b, axis) - o) / step, t2 = (Hi(b, axis) - o) / step;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        normal = axis == 0 ? new Vector2(-Math.Sign(step), 0f) : new Vector2(0f, -Math.Sign(step));
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && (!best || near < best.distance))
                    best = new RaycastHit2D { collider = c, point = origin + d * near, distance = near, normal = normal };
            }
            return best;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask).Where(c => Touches(c, point, radius)).ToArray();
        /// <summary>The angle is not turned: the game asks with 0.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask).FirstOrDefault(c => Inside(new Bounds(point, size), c.bounds));
    }
}
