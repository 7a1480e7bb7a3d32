// Stand-in for the Unity 2D physics step (UnityEngine.Physics2D): at each fixed step, after FixedUpdate, bodies move;
// then enabled colliders on active objects that overlap, at least one with a Rigidbody2D, get OnCollisionEnter2D (or
// OnTriggerEnter2D when one is a trigger) on both sides when they start to touch, but for the layer pairs that the
// project's settings ignore (IgnoreLayerCollision, given at the start).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static HashSet<long> touching = new HashSet<long>();
        private static bool hooked;
        private static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

        /// <summary>
        /// Unity's version also takes an ignore flag that can turn a pair back on; this stub has
        /// none, so a pair once ignored stays ignored.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayerPairs.Add(layer1 * 32 + layer2);
            ignoredLayerPairs.Add(layer2 * 32 + layer1);
        }

        internal static void Add(Rigidbody2D body) { Hook(); bodies.Add(body); }
        internal static void Add(Collider2D collider) { Hook(); colliders.Add(collider); }

        private static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.FixedStepHooks += Step;
        }

        private static bool Live(Component c) => !c.asset && c.gameObject != null && c.gameObject.activeInHierarchy;

        private static void Step(float dt)
        {
            bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D body in bodies.ToArray())
                if (body != null && Live(body)) body.Step(dt);

            colliders.RemoveAll(c => c == null);
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in colliders)
            {
                if (!c.enabled || !Live(c)) continue;
                c.Refresh();
                live.Add(c);
            }
            live.Sort((a, b) => (a.Centre.x - a.Half.x).CompareTo(b.Centre.x - b.Half.x));

            HashSet<long> now = new HashSet<long>();
            List<(Collider2D, Collider2D, Vector2)> started = new List<(Collider2D, Collider2D, Vector2)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    if (b.Centre.x - b.Half.x > a.Centre.x + a.Half.x) break;
                    if (ignoredLayerPairs.Contains(a.gameObject.layer * 32 + b.gameObject.layer)) continue;
                    if (Mathf.Abs(a.Centre.y - b.Centre.y) > a.Half.y + b.Half.y || !Overlap(a, b)) continue;
                    Rigidbody2D ra = a.Body(), rb = b.Body();
                    if (ra == null && rb == null || ra == rb) continue;
                    long key = a.Id < b.Id ? ((long)a.Id << 32) | (uint)b.Id : ((long)b.Id << 32) | (uint)a.Id;
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    // Unity reports real contact points with normals; this stub gives one point,
                    // the centre of the overlap of the two colliders' boxes, even for circles.
                    Vector2 low = Clamp(a.Centre - a.Half, b.Centre - b.Half, b.Centre + b.Half), high = Clamp(a.Centre + a.Half, b.Centre - b.Half, b.Centre + b.Half);
                    started.Add((a, b, (low + high) / 2f));
                }
            }
            touching = now;

            // Only Enter messages are sent here; Unity also sends OnCollisionStay2D,
            // OnCollisionExit2D and the trigger Stay and Exit messages.
            foreach ((Collider2D a, Collider2D b, Vector2 point) in started)
            {
                Send(a, b, point);
                Send(b, a, point);
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.Radius < 0f && b.Radius < 0f) return Mathf.Abs(a.Centre.x - b.Centre.x) < a.Half.x + b.Half.x && Mathf.Abs(a.Centre.y - b.Centre.y) < a.Half.y + b.Half.y;
            if (a.Radius < 0f) return Overlap(b, a);
            Vector2 nearest = b.Radius < 0f ? Clamp(a.Centre, b.Centre - b.Half, b.Centre + b.Half) : b.Centre;
            float reach = a.Radius + Mathf.Max(b.Radius, 0f);
            return (nearest - a.Centre).sqrMagnitude < reach * reach;
        }

        private static Vector2 Clamp(Vector2 v, Vector2 min, Vector2 max) => new Vector2(Mathf.Clamp(v.x, min.x, max.x), Mathf.Clamp(v.y, min.y, max.y));

        private static void Send(Collider2D self, Collider2D other, Vector2 point)
        {
            if (self == null || other == null || !Live(self)) return;
            GameObject target = self.gameObject;
            Rigidbody2D body = self.Body();
            if (self.isTrigger || other.isTrigger)
            {
                target.SendMessage("OnTriggerEnter2D", other);
                if (body != null && body.gameObject != target && Live(body)) body.gameObject.SendMessage("OnTriggerEnter2D", other);
                return;
            }
            Collision2D collision = new Collision2D { collider = other, rigidbody = other.Body(), contacts = new[] { new ContactPoint2D { point = point } } };
            target.SendMessage("OnCollisionEnter2D", collision);
            if (body != null && body.gameObject != target && Live(body)) body.gameObject.SendMessage("OnCollisionEnter2D", collision);
        }
    }
}
