// Stand-in for the Unity engine: plain box physics, contact messages, Raycast and OverlapSphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Lacks VelocityChange, the fourth mode of Unity's ForceMode.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
    }

    public struct LayerMask
    {
        public int value;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // The nearest Rigidbody on this object or above it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    // Axis-aligned: scaled by the transform, rotation ignored.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 absScale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, absScale));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        private Vector3 acceleration;

        internal bool Moving => !isKinematic && Engine.Live(gameObject);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    acceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    acceleration += force;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
            }
        }

        internal void Integrate(float dt)
        {
            if (useGravity)
            {
                acceleration += Physics.gravity;
            }
            velocity += acceleration * dt;
            acceleration = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Pairs that overlapped at the last step.
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        private static List<Collider> LiveColliders() => Engine.colliders.Where(c => Engine.Live(c.gameObject)).ToList();

        // Moves the bodies, sends the contact messages of new and ended overlaps, then pushes solid
        // bodies out of solid colliders that do not move.
        internal static void Step(float dt)
        {
            List<Rigidbody> moving = Engine.bodies.Where(b => b.Moving).ToList();
            foreach (Rigidbody body in moving)
            {
                body.Integrate(dt);
            }

            List<Collider> live = LiveColliders();
            // The body each collider belongs to, looked up once a step.
            Dictionary<Collider, Rigidbody> bodyOf = live.ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    Rigidbody rbA = bodyOf[a];
                    if (a.gameObject == b.gameObject || (rbA != null && rbA == bodyOf[b]))
                    {
                        continue;
                    }
                    // Any two overlapping colliders form a pair here, even when neither has a
                    // Rigidbody, and non-trigger pairs get OnCollisionEnter. Unity sends trigger
                    // messages only when at least one side has a Rigidbody, and collision messages
                    // only when at least one side has a non-kinematic Rigidbody.
                    if (a.bounds.Intersects(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            List<(Collider, Collider)> begun = now.Where(p => !contacts.Contains(p)).ToList();
            List<(Collider, Collider)> ended = contacts.Where(p => !now.Contains(p)).ToList();
            contacts = now;
            foreach ((Collider a, Collider b) in begun)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
            // A destroyed collider leaves its pairs without a message.
            foreach ((Collider a, Collider b) in ended)
            {
                if ((a.isTrigger || b.isTrigger) && a && b)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
                }
            }

            foreach (Rigidbody body in moving)
            {
                PushOut(body, live, bodyOf);
            }
        }

        private static void PushOut(Rigidbody body, List<Collider> live, Dictionary<Collider, Rigidbody> bodyOf)
        {
            foreach (Collider own in live.Where(c => !c.isTrigger && bodyOf[c] == body))
            {
                foreach (Collider other in live)
                {
                    Rigidbody otherBody = bodyOf[other];
                    if (other.isTrigger || otherBody == body || (otherBody != null && otherBody.Moving))
                    {
                        continue;
                    }
                    Bounds a = own.bounds;
                    Bounds b = other.bounds;
                    if (!a.Intersects(b))
                    {
                        continue;
                    }
                    // Out along the axis of least overlap, losing the speed into the box.
                    float[] push =
                    {
                        b.max.x - a.min.x, b.min.x - a.max.x,
                        b.max.y - a.min.y, b.min.y - a.max.y,
                        b.max.z - a.min.z, b.min.z - a.max.z,
                    };
                    int best = Enumerable.Range(0, 6).OrderBy(k => Math.Abs(push[k])).First();
                    Vector3 shift = Vector3.zero;
                    Vector3 v = body.velocity;
                    switch (best / 2)
                    {
                        case 0:
                            shift.x = push[best];
                            v.x = Math.Sign(v.x) == Math.Sign(push[best]) ? v.x : 0f;
                            break;
                        case 1:
                            shift.y = push[best];
                            v.y = Math.Sign(v.y) == Math.Sign(push[best]) ? v.y : 0f;
                            break;
                        default:
                            shift.z = push[best];
                            v.z = Math.Sign(v.z) == Math.Sign(push[best]) ? v.z : 0f;
                            break;
                    }
                    body.transform.position += shift;
                    body.velocity = v;
                }
            }
        }

        // The nearest box that the ray enters within maxDistance; a box holding the origin is passed.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin))
                {
                    continue;
                }
                float enter = 0f;
                float exit = float.MaxValue;
                bool missed = false;
                float[] o = { origin.x, origin.y, origin.z };
                float[] dir = { d.x, d.y, d.z };
                float[] min = { b.min.x, b.min.y, b.min.z };
                float[] max = { b.max.x, b.max.y, b.max.z };
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    if (Math.Abs(dir[axis]) < 1e-8f)
                    {
                        missed = o[axis] < min[axis] || o[axis] > max[axis];
                        continue;
                    }
                    float t1 = (min[axis] - o[axis]) / dir[axis];
                    float t2 = (max[axis] - o[axis]) / dir[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    missed = enter > exit;
                }
                if (!missed && enter <= maxDistance && enter < best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { collider = c, distance = enter, point = origin + d * enter };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return LiveColliders().Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
        }
    }
}
