// Stand-in for Unity's physics, kept plain: bodies move by their velocity, fall with gravity and rest at
// y = 0 (the ground's top); overlapping collider boxes send trigger and collision messages to both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// angularVelocity is stored but never applied here, since Step moves positions only, while
        /// Unity also turns the body by it.
        /// </summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;

        // Mass 1: an impulse changes the velocity by the force, a force by the force times the step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        /// <summary>
        /// The position changes at once, whereas Unity moves a body given MovePosition during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Rigidbody2D : Component { }

    public class Collider : Component
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class SpringJoint : Component
    {
        /// <summary>
        /// Only the two settings are kept and nothing pulls bodies together, where Unity's joint
        /// applies a spring force.
        /// </summary>
        public float spring = 10f;
        public float damper = 0.2f;
    }

    internal static class Physics
    {
        const float Gravity = 9.81f;
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        class Box { public Collider c; public Rigidbody body; public Vector3 min, max; }

        internal static void Reset() { touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody b in Runtime.bodies.ToArray())
            {
                if (b.destroyed || !b.go.activeInHierarchy) continue;
                if (b.useGravity) b.velocity += Vector3.down * Gravity * dt;
                if (b.velocity == Vector3.zero) continue;
                // Bodies move straight by velocity and colliders never push each other apart, so
                // solid objects pass through one another, unlike in Unity.
                Vector3 p = b.transform.position + b.velocity * dt;
                if (b.useGravity && p.y < 0)
                {
                    p.y = 0;
                    if (b.velocity.y < 0) b.velocity.y = 0;
                }
                b.transform.position = p;
            }
            Overlaps();
        }

        static Box Bounds(Collider c)
        {
            Transform t = c.transform;
            Vector3 centre = t.TransformPoint(c.Center), s = Vector3.Scale(t.lossyScale, c.Size) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(ax.x * s.x) + Math.Abs(ay.x * s.y) + Math.Abs(az.x * s.z),
                Math.Abs(ax.y * s.x) + Math.Abs(ay.y * s.y) + Math.Abs(az.y * s.z),
                Math.Abs(ax.z * s.x) + Math.Abs(ay.z * s.y) + Math.Abs(az.z * s.z));
            return new Box { c = c, body = c.GetComponentInParent<Rigidbody>(), min = centre - e, max = centre + e };
        }

        // Like Unity, a pair reports only when at least one side has a Rigidbody, and not when both share one.
        static void Overlaps()
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider c in Runtime.colliders) if (c.Live) boxes.Add(Bounds(c));
            boxes.Sort((a, b) => a.min.x.CompareTo(b.min.x));
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Box a = boxes[i];
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= a.max.x; j++)
                {
                    Box b = boxes[j];
                    if ((a.body == null && b.body == null) || a.body == b.body) continue;
                    if (a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    Collider first = a.c.id < b.c.id ? a.c : b.c, second = first == a.c ? b.c : a.c;
                    now[(long)first.id << 32 | (uint)second.id] = new[] { first, second };
                }
            }
            Dictionary<long, Collider[]> before = touching;
            touching = now;
            // Only Enter and Exit are sent, while Unity also sends the Stay messages on each step
            // that a pair keeps touching.
            foreach (KeyValuePair<long, Collider[]> p in now)
                if (!before.ContainsKey(p.Key)) Report(p.Value, "Enter");
            foreach (KeyValuePair<long, Collider[]> p in before)
                if (!now.ContainsKey(p.Key) && p.Value[0].Live && p.Value[1].Live) Report(p.Value, "Exit");
        }

        static void Report(Collider[] pair, string phase)
        {
            bool trigger = pair[0].isTrigger || pair[1].isTrigger;
            for (int i = 0; i < 2; i++)
            {
                Collider self = pair[i], other = pair[1 - i];
                if (self.destroyed || !self.go.activeInHierarchy) continue;
                if (trigger) Runtime.SendAll(self.go, "OnTrigger" + phase, other);
                else Runtime.SendAll(self.go, "OnCollision" + phase, new Collision { collider = other });
            }
        }
    }
}
