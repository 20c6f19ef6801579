// Stand-in for the Unity engine's 2D physics (Rigidbody2D, Collider2D, CircleCollider2D,
// BoxCollider2D, FixedJoint2D, Collision2D, RaycastHit2D, Physics2D), plain: a non-kinematic body
// moves by its velocity and its forces, with FreezePositionY honoured; no pull of gravity and no
// contact response. Two FixedJoint2D on one object carry it between their bodies, all turned
// together. Overlapping enabled colliders send the trigger or collision messages to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        [SerializeField] private bool m_IsKinematic;
        internal Vector2 force;

        /// <summary>A kinematic body stands still: setting it drops its velocity.</summary>
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                m_IsKinematic = value;
                if (value)
                {
                    velocity = Vector2.zero;
                }
            }
        }

        /// <summary>Counter-clockwise degrees, from -180 to 180.</summary>
        public float rotation
        {
            get { float a = Mathf.Repeat(transform.WorldAngle, 360f); return a > 180f ? a - 360f : a; }
            set { transform.WorldAngle = value; }
        }

        public void AddForce(Vector2 f) => force += f;
    }

    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center => transform.position;
        internal abstract bool Contains(Vector2 point);
        internal abstract bool Overlaps(Collider2D other);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal override bool Contains(Vector2 point) => Vector2.Distance(point, Center) <= WorldRadius;

        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle)
            {
                return Vector2.Distance(Center, circle.Center) < WorldRadius + circle.WorldRadius;
            }
            BoxCollider2D box = (BoxCollider2D)other;
            Vector2 local = box.ToLocal(Center);
            Vector2 half = box.Half;
            Vector2 nearest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            return Vector2.Distance(local, nearest) < WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); } }
        internal Vector2 ToLocal(Vector2 point) => Transform.Rotate(point - Center, -transform.WorldAngle);

        internal override bool Contains(Vector2 point)
        {
            Vector2 local = ToLocal(point);
            return Math.Abs(local.x) <= Half.x && Math.Abs(local.y) <= Half.y;
        }

        private Vector2[] Corners()
        {
            Vector2 h = Half;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(c => Center + Transform.Rotate(c, transform.WorldAngle)).ToArray();
        }

        /// <summary>Separating axes: the two boxes overlap unless one of their four axes parts them.</summary>
        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D)
            {
                return other.Overlaps(this);
            }
            BoxCollider2D box = (BoxCollider2D)other;
            Vector2[] a = Corners(), b = box.Corners();
            foreach (float angle in new[] { transform.WorldAngle, transform.WorldAngle + 90f, box.transform.WorldAngle, box.transform.WorldAngle + 90f })
            {
                Vector2 axis = Transform.Rotate(new Vector2(1f, 0f), angle);
                float[] pa = a.Select(p => p.x * axis.x + p.y * axis.y).ToArray();
                float[] pb = b.Select(p => p.x * axis.x + p.y * axis.y).ToArray();
                if (pa.Max() <= pb.Min() || pb.Max() <= pa.Min())
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        private static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        /// <summary>
        /// The colliders along the ray, nearest first (the newest first at one distance), each once;
        /// a zero direction tests the origin alone.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            List<Collider2D> colliders = Colliders(Scene.Live()).OrderByDescending(c => c.serial).ToList();
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Rays stop at 100 units and test points every 0.02 units, so a collider thinner than
            // a step can be passed over. Unity casts the full distance exactly.
            float length = direction.magnitude < 1e-5f ? 0f : Math.Min(distance, 100f);
            for (float d = 0f; d <= length; d += 0.02f)
            {
                Vector2 point = origin + direction.normalized * d;
                foreach (Collider2D collider in colliders.Where(c => hits.All(h => h.collider != c) && c.Contains(point)).ToList())
                {
                    hits.Add(new RaycastHit2D { collider = collider });
                }
            }
            return hits.ToArray();
        }

        private static List<Collider2D> Colliders(List<GameObject> live) =>
            live.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>One fixed step: bodies move, joints carry their objects, contacts are reported.</summary>
        internal static void Step(float dt)
        {
            List<GameObject> live = Scene.Live();
            foreach (Rigidbody2D body in live.SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
            {
                // A kinematic body does not move here, whereas in Unity a kinematic Rigidbody2D
                // still moves by its velocity.
                if (!body.isKinematic)
                {
                    body.velocity += body.force / body.mass * dt;
                    if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                    {
                        body.velocity = new Vector2(body.velocity.x, 0f);
                    }
                    if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                    {
                        body.velocity = new Vector2(0f, body.velocity.y);
                    }
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
                body.force = Vector2.zero;
            }
            foreach (GameObject go in live)
            {
                FixedJoint2D[] joints = go.components.OfType<FixedJoint2D>().Where(j => j.enabled && j.connectedBody != null).ToArray();
                if (joints.Length == 2)
                {
                    Carry(go.transform, joints[0], joints[1]);
                }
            }
            Contacts(Colliders(live));
        }

        private static void Carry(Transform carried, FixedJoint2D a, FixedJoint2D b)
        {
            Vector2 pa = a.connectedBody.transform.position, pb = b.connectedBody.transform.position;
            Vector2 span = pb - pa, anchors = a.connectedAnchor - b.connectedAnchor;
            float angle = (Mathf.Atan2(span.y, span.x) - Mathf.Atan2(anchors.y, anchors.x)) * Mathf.Rad2Deg;
            Vector2 middle = (pa + Transform.Rotate(a.connectedAnchor, angle) + pb + Transform.Rotate(b.connectedAnchor, angle)) / 2f;
            carried.position = new Vector3(middle.x, middle.y, carried.position.z);
            carried.WorldAngle = angle;
            a.connectedBody.rotation = b.connectedBody.rotation = angle;
        }

        private static void Contacts(List<Collider2D> colliders)
        {
            HashSet<(Collider2D, Collider2D)> seen = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two overlapping colliders report here, even with no Rigidbody2D, and
                    // every pair under one root is skipped. Unity needs a Rigidbody2D on one of
                    // them and skips only colliders attached to the same body.
                    if (a.transform.root == b.transform.root || !a.Overlaps(b))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    seen.Add((a, b));
                    if (contacts.TryGetValue((a, b), out bool wasTrigger) && wasTrigger != trigger)
                    {
                        Report(a, b, wasTrigger, "Exit");
                        contacts.Remove((a, b));
                    }
                    Report(a, b, trigger, contacts.ContainsKey((a, b)) ? "Stay" : "Enter");
                    contacts[(a, b)] = trigger;
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in contacts.Where(p => !seen.Contains(p.Key)).ToList())
            {
                contacts.Remove(pair.Key);
                Report(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            }
        }

        private static void Report(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            // OnCollisionStay2D is never sent here, whereas Unity sends it each step while the
            // contact lasts.
            if (!trigger && phase == "Stay")
            {
                return;
            }
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || other.destroyed)
                {
                    continue;
                }
                // Only enabled behaviours get the messages here, whereas Unity sends these
                // callbacks to disabled MonoBehaviours too.
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
                {
                    if (trigger)
                    {
                        Messages.Call(behaviour, "OnTrigger" + phase + "2D", other);
                    }
                    else
                    {
                        Messages.Call(behaviour, "OnCollision" + phase + "2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }
}
