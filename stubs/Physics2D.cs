// Stand-in of the game engine's 2D physics (UnityEngine): bodies with gravity, hinges, axis-aligned
// box contacts with push-out, trigger and collision messages, and the queries that scripts call.
// Every collider counts as the axis-aligned box around its shape. A body pushed up out of a solid
// also loses its sideways velocity, the plain friction that lets a body come to rest; a body that
// rests on another is not pushed down by it; bodies joined by a hinge do not collide. Colliders on
// two layers that the host's layer settings keep apart (Host.IgnoreLayers) never meet.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum CapsuleDirection2D { Vertical, Horizontal }

    public struct LayerMask
    {
        internal int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only these three names are known in this stub, at fixed indices, and any other name
        /// gives -1; Unity looks the name up in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string name) => name == "Ground" ? 8 : name == "Player" ? 9 : name == "Default" ? 0 : -1;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// Force mode changes the velocity at once here, by force times the fixed 0.02 step over
        /// mass; Unity applies a Force-mode force during the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * ((mode == ForceMode2D.Impulse ? 1f : Physics2D.step) / mass);
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        internal float distance = -1f;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract (Vector2 min, Vector2 max) Shape();

        internal (Vector2 min, Vector2 max) Bounds()
        {
            var (a, b) = Shape();
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var p in new[] { a, b, new Vector2(a.x, b.y), new Vector2(b.x, a.y) })
            {
                Vector3 w = transform.TransformPoint(p + offset);
                x0 = Math.Min(x0, w.x); y0 = Math.Min(y0, w.y); x1 = Math.Max(x1, w.x); y1 = Math.Max(y1, w.y);
            }
            return (new Vector2(x0, y0), new Vector2(x1, y1));
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        public bool OverlapPoint(Vector2 point)
        {
            if (!Live) return false;
            var (min, max) = Bounds();
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override (Vector2, Vector2) Shape() => (size * -0.5f, size * 0.5f);
    }

    public class CapsuleCollider2D : BoxCollider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override (Vector2, Vector2) Shape() => (new Vector2(-radius, -radius), new Vector2(radius, radius));
    }

    public class PolygonCollider2D : Collider2D
    {
        internal Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        internal override (Vector2, Vector2) Shape() =>
            (new Vector2(points.Min(p => p.x), points.Min(p => p.y)), new Vector2(points.Max(p => p.x), points.Max(p => p.y)));
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider2D otherCollider { get; internal set; }
    }

    /// <summary>
    /// Only the collider is kept in this stub; a Unity hit also reports point, normal, distance and
    /// fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        internal Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        internal const float step = 0.02f;
        const float skin = 0.01f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        // A scene load keeps the layer settings; a fresh state drops them too.
        internal static void Reset(bool layerSettings = false)
        {
            ignored.Clear();
            touching.Clear();
            if (layerSettings) ignoredLayers.Clear();
        }

        internal static void IgnoreLayers(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static IEnumerable<Collider2D> Colliders(int mask) =>
            World.Live().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float margin = 0f) =>
            a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c =>
            {
                var (min, max) = c.Bounds();
                float dx = Math.Max(min.x - point.x, Math.Max(0, point.x - max.x));
                float dy = Math.Max(min.y - point.y, Math.Max(0, point.y - max.y));
                return dx * dx + dy * dy <= radius * radius;
            });

        /// <summary>
        /// Direction and angle are ignored, and the capsule is tested as an unrotated box of the
        /// given size; Unity rounds the capsule's ends and rotates it by angle.
        /// </summary>
        public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => Overlap(c.Bounds(), (point - size * 0.5f, point + size * 0.5f)));

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D best = null;
            float bestT = float.MaxValue;
            foreach (Collider2D c in Colliders(layerMask))
            {
                var (min, max) = c.Bounds();
                float t0 = 0f, t1 = 1f;
                if (Slab(start.x, end.x - start.x, min.x, max.x, ref t0, ref t1) &&
                    Slab(start.y, end.y - start.y, min.y, max.y, ref t0, ref t1) && t0 < bestT)
                {
                    best = c;
                    bestT = t0;
                }
            }
            return new RaycastHit2D { collider = best };
        }

        static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-7f) return s >= min && s <= max;
            float a = (min - s) / d, b = (max - s) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        static Dictionary<object, Rigidbody2D> joints = new Dictionary<object, Rigidbody2D>();

        static bool Joined(Rigidbody2D a, Rigidbody2D b) =>
            !ReferenceEquals(a, null) && !ReferenceEquals(b, null) &&
            (joints.TryGetValue(a, out var x) && ReferenceEquals(x, b) || joints.TryGetValue(b, out var y) && ReferenceEquals(y, a));

        static bool Ignored(Collider2D a, Collider2D b) => ignored.Count > 0 && ignored.Contains((a, b)) ||
            ignoredLayers.Count > 0 && ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        // One fixed step: gravity and motion, hinges, push-out of solids, then contact messages.
        internal static void Step(float dt)
        {
            var all = World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            var bodies = all.OfType<Rigidbody2D>().ToList();
            Collider2D[] cols = all.OfType<Collider2D>().Where(c => c.Live).ToArray();
            Rigidbody2D[] owner = cols.Select(c => c.attachedRigidbody).ToArray();
            joints = all.OfType<HingeJoint2D>().Where(h => h.connectedBody != null && h.GetComponent<Rigidbody2D>() != null)
                .ToDictionary(h => (object)h.GetComponent<Rigidbody2D>(), h => h.connectedBody, ReferenceEqualityComparer.Instance);

            foreach (Rigidbody2D b in bodies)
            {
                // Gravity is fixed at 9.81 downward in this stub; Unity takes it from
                // Physics2D.gravity, which scripts can change.
                b.velocity += new Vector2(0, -9.81f * b.gravityScale * dt);
                b.position += b.velocity * dt;
            }

            // A hinge here only keeps the body at its first-step distance from the connected
            // body's position and drops velocity along that line; Unity's hinge joins the bodies
            // at an anchor point around which they may rotate.
            foreach (HingeJoint2D h in all.OfType<HingeJoint2D>().Where(h => h.enabled && h.connectedBody != null))
            {
                Rigidbody2D b = h.GetComponent<Rigidbody2D>();
                if (b == null) continue;
                Vector2 d = b.position - h.connectedBody.position;
                if (h.distance < 0) h.distance = d.magnitude;
                Vector2 n = d.normalized;
                b.position = h.connectedBody.position + n * h.distance;
                b.velocity -= n * Vector3.Dot(b.velocity, n);
            }

            var box = cols.Select(c => c.Bounds()).ToArray();
            foreach (Rigidbody2D b in bodies)
            {
                int[] own = Enumerable.Range(0, cols.Length).Where(i => ReferenceEquals(owner[i], b)).ToArray();
                foreach (int i in own.Where(i => !cols[i].isTrigger))
                {
                    for (int j = 0; j < cols.Length; j++)
                    {
                        if (cols[j].isTrigger || ReferenceEquals(owner[j], b) || Ignored(cols[i], cols[j]) || Joined(b, owner[j])) continue;
                        var p = box[i];
                        var q = box[j];
                        if (!Overlap(p, q)) continue;
                        float left = p.max.x - q.min.x, right = q.max.x - p.min.x, down = p.max.y - q.min.y, up = q.max.y - p.min.y;
                        float pen = Math.Min(Math.Min(left, right), Math.Min(down, up));
                        if (pen <= 0f || (pen == down && owner[j] != null)) continue;
                        if (pen == up) { b.position += new Vector2(0, up); b.velocity = new Vector2(0, Math.Max(0, b.velocity.y)); }
                        else if (pen == down) { b.position -= new Vector2(0, down); b.velocity.y = Math.Min(0, b.velocity.y); }
                        else if (pen == left) { b.position -= new Vector2(left, 0); b.velocity.x = Math.Min(0, b.velocity.x); }
                        else { b.position += new Vector2(right, 0); b.velocity.x = Math.Max(0, b.velocity.x); }
                        foreach (int k in own) box[k] = cols[k].Bounds();
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
            {
                if (owner[i] == null) continue;
                for (int j = 0; j < cols.Length; j++)
                {
                    if (ReferenceEquals(owner[i], owner[j]) || (owner[j] != null && j < i) || !Overlap(box[i], box[j], skin)) continue;
                    if (Ignored(cols[i], cols[j]) || Joined(owner[i], owner[j])) continue;
                    now.Add(cols[i].id < cols[j].id ? (cols[i], cols[j]) : (cols[j], cols[i]));
                }
            }
            var before = touching;
            touching = now;
            foreach (var pair in now.Where(p => !before.Contains(p)).ToList()) Notify(pair, true);
            foreach (var pair in before.Where(p => !now.Contains(p)).ToList()) Notify(pair, false);
        }

        static void Notify((Collider2D a, Collider2D b) pair, bool enter)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            // For solid pairs only OnCollisionEnter2D is ever sent; Unity also sends
            // OnCollisionExit2D, and Stay messages for both kinds every step.
            if (!trigger && !enter) return;
            Send(pair.a, pair.b, trigger, enter);
            Send(pair.b, pair.a, trigger, enter);
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, bool enter)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
            object arg = trigger ? other : new Collision2D { gameObject = other.gameObject, otherCollider = self };
            string message = trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerExit2D") : "OnCollisionEnter2D";
            foreach (GameObject go in receivers)
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList())
                {
                    if (World.Call(mb, message, arg) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }
    }
}
