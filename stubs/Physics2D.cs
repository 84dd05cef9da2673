// Stand-in of the engine's 2D physics, plain axis-aligned boxes, for running the game's scripts here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box of size centred on its object.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
        internal Vector2 min => (Vector2)transform.position + size * -0.5f;
        internal Vector2 max => (Vector2)transform.position + size * 0.5f;

        // Distance along the ray to this box, 0 from inside it, MaxValue when the ray misses.
        internal float RayDistance(Vector2 origin, Vector2 direction)
        {
            float near = 0, far = float.MaxValue;
            foreach (var (from, step, low, high) in new[] { (origin.x, direction.x, min.x, max.x), (origin.y, direction.y, min.y, max.y) })
            {
                // A step of 0 gives infinities: no bound inside the slab, a miss outside it.
                near = Math.Max(near, Math.Min((low - from) / step, (high - from) / step));
                far = Math.Min(far, Math.Max((low - from) / step, (high - from) / step));
            }
            return near <= far ? near : float.MaxValue;
        }
    }

    // A body of mass 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) ignoredLayers.Add(Layers(layer1, layer2));
            else ignoredLayers.Remove(Layers(layer1, layer2));
        }

        // The nearest box that the ray meets within distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            foreach (var c in Host.All<Collider2D>())
            {
                float along = c.RayDistance(origin, direction);
                if (along <= distance)
                {
                    distance = along;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // A box on the mask's layers that the box meets on its way from origin along direction.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, LayerMask layerMask)
        {
            Vector2 end = origin + direction * distance, half = size * 0.5f;
            var low = new Vector2(Math.Min(origin.x, end.x) - half.x, Math.Min(origin.y, end.y) - half.y);
            var high = new Vector2(Math.Max(origin.x, end.x) + half.x, Math.Max(origin.y, end.y) + half.y);
            return new RaycastHit2D { collider = Host.All<Collider2D>().FirstOrDefault(c => (layerMask.value >> c.gameObject.layer & 1) == 1 && Push(low, high, c) != null) };
        }

        // How far a box must move to leave c: zero when they only touch, null when they are apart.
        static Vector2? Push(Vector2 low, Vector2 high, Collider2D c)
        {
            float left = high.x - c.min.x, right = c.max.x - low.x, down = high.y - c.min.y, up = c.max.y - low.y;
            float x = Math.Min(left, right), y = Math.Min(down, up);
            if (x < -0.001f || y < -0.001f) return null;
            if (x <= 0 || y <= 0) return Vector2.zero;
            return x < y ? new Vector2(left < right ? -x : x, 0) : new Vector2(0, down < up ? -y : y);
        }

        static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        // Moves each body a step, pushes it out of solid boxes and sends the messages of contacts that begin or end.
        internal static void Simulate(float step)
        {
            var all = Host.All<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in Host.All<Rigidbody2D>())
            {
                body.velocity += gravity * step;
                body.transform.position += (Vector3)(body.velocity * step);
                var own = body.GetComponentsInChildren<Collider2D>();
                foreach (var c in own)
                {
                    foreach (var other in all.Except(own))
                    {
                        var push = ignoredLayers.Contains(Layers(c.gameObject.layer, other.gameObject.layer)) ? null : Push(c.min, c.max, other);
                        if (push == null || now.Contains((other, c))) continue;
                        now.Add((c, other));
                        if (c.isTrigger || other.isTrigger) continue;
                        body.transform.position += (Vector3)push.Value;
                        if (push.Value.x != 0) body.velocity.x = 0;
                        if (push.Value.y != 0) body.velocity.y = 0;
                    }
                }
            }
            foreach (var (a, b) in now.Except(contacts)) Touch(a, b, "Enter");
            foreach (var (a, b) in contacts.Except(now)) Touch(a, b, "Exit");
            contacts = now;
        }

        // Each side's scripts hear of the other's collider.
        static void Touch(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Host.Send(a.gameObject, message, trigger ? b : new Collision2D { gameObject = b.gameObject });
            Host.Send(b.gameObject, message, trigger ? a : new Collision2D { gameObject = a.gameObject });
        }
    }
}
