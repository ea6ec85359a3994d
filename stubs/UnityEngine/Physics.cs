// Stands in for the Unity engine's physics: box colliders, rigidbodies, contacts and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        /// <summary>Applied over the next physics step.</summary>
        public void AddForce(Vector3 added) => force += added;

        internal bool Frozen(int axis) => ((int)constraints & (2 << axis)) != 0;

        public override string ToString() => $"rigidbody {velocity} {constraints}";
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;

        public override string ToString() => $"box {(enabled ? "on" : "off")}{(isTrigger ? " trigger" : "")}";
    }

    /// <summary>
    /// Only the other object is filled in here, whereas Unity's Collision also carries the
    /// collider, contact points and relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private const float skin = 0.001f;
        private static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The nearest solid box along the ray within maxDistance, not one that holds the start.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            // Only box colliders that are not triggers are tested in this stub, whereas Unity's
            // Physics.Raycast by default also hits trigger colliders.
            foreach (BoxCollider box in Boxes().Where(b => !b.isTrigger))
            {
                Vector3 min = box.min, max = box.max;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] >= min[i] && origin[i] <= max[i];
                    if (direction[i] == 0)
                    {
                        near = origin[i] < min[i] || origin[i] > max[i] ? float.MaxValue : near;
                        continue;
                    }
                    float enter = (min[i] - origin[i]) / direction[i], exit = (max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(enter, exit));
                    far = Math.Min(far, Math.Max(enter, exit));
                }
                if (!inside && near <= far)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near, point = origin + direction * near };
                    maxDistance = near;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves the rigidbodies, pushes them out of solid boxes, then sends the contacts' Enter, Stay and
        /// Exit messages; touching counts as contact, and one side of a contact must have a rigidbody.
        /// </summary>
        internal static void Step()
        {
            List<BoxCollider> boxes = Boxes();
            List<Rigidbody> bodies = Engine.objects.Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList();
            foreach (Rigidbody body in bodies)
            {
                Vector3 velocity = body.velocity + (body.force * (1 / body.mass) + (body.useGravity ? gravity : Vector3.zero)) * Time.deltaTime;
                body.force = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    velocity[i] = body.Frozen(i) ? 0 : velocity[i];
                }
                body.velocity = velocity;
                body.transform.position += velocity * Time.deltaTime;
            }
            foreach (Rigidbody body in bodies)
            {
                foreach (BoxCollider own in boxes.Where(b => b.gameObject == body.gameObject && !b.isTrigger))
                {
                    foreach (BoxCollider other in boxes.Where(b => b.gameObject != body.gameObject && !b.isTrigger))
                    {
                        PushOut(body, own, other, boxes);
                    }
                }
            }

            var moving = new HashSet<GameObject>(bodies.Select(b => b.gameObject));
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Vector3 overlap = Overlap(a, b);
                    if (a.gameObject != b.gameObject && (moving.Contains(a.gameObject) || moving.Contains(b.gameObject))
                        && overlap.x >= -skin && overlap.y >= -skin && overlap.z >= -skin)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching)
            {
                if (!contacts.Contains(pair))
                {
                    Notify(pair, "Enter");
                }
                Notify(pair, "Stay");
            }
            foreach (var pair in contacts.Where(p => !touching.Contains(p)))
            {
                Notify(pair, "Exit");
            }
            contacts = touching;
        }

        internal static void Clear() => contacts.Clear();

        private static List<BoxCollider> Boxes() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();

        private static Vector3 Overlap(BoxCollider a, BoxCollider b) => Vector3.Min(a.max, b.max) - Vector3.Max(a.min, b.min);

        /// <summary>
        /// Along the shallowest axis the body may move: a body walking into another rigidbody pushes it in
        /// x where its constraints allow, as far as the boxes behind let it go; otherwise, or for what is
        /// left, the body is pushed out and its speed into the box stops. Without boxes it pushes nothing.
        /// </summary>
        private static void PushOut(Rigidbody body, BoxCollider own, BoxCollider other, List<BoxCollider> boxes)
        {
            // This stub resolves an overlap by moving the body straight out along one axis, with
            // no friction, bounce or mass-based response, unlike Unity's physics engine.
            Vector3 overlap = Overlap(own, other);
            if (overlap.x <= skin || overlap.y <= skin || overlap.z <= skin)
            {
                return;
            }
            int axis = Enumerable.Range(0, 3).Where(i => !body.Frozen(i)).OrderBy(i => overlap[i]).DefaultIfEmpty(-1).First();
            if (axis < 0)
            {
                return;
            }
            Vector3 step = Vector3.zero;
            step[axis] = own.min[axis] + own.max[axis] < other.min[axis] + other.max[axis] ? -overlap[axis] : overlap[axis];
            Rigidbody pushed = other.GetComponent<Rigidbody>();
            if (boxes != null && axis == 0 && pushed != null && !pushed.Frozen(0) && body.velocity.x * step.x < 0)
            {
                pushed.transform.position -= step;
                foreach (BoxCollider behind in boxes.Where(b => b.gameObject != other.gameObject && b.gameObject != body.gameObject && !b.isTrigger))
                {
                    PushOut(pushed, other, behind, null);
                }
                PushOut(body, own, other, null);
                return;
            }
            body.transform.position += step;
            if (body.velocity[axis] * step[axis] < 0)
            {
                Vector3 velocity = body.velocity;
                velocity[axis] = 0;
                body.velocity = velocity;
            }
        }

        private static void Notify((BoxCollider a, BoxCollider b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Engine.Send(pair.a.gameObject, "OnTrigger" + phase, pair.b);
                Engine.Send(pair.b.gameObject, "OnTrigger" + phase, pair.a);
            }
            else if (phase != "Stay")
            {
                Engine.Send(pair.a.gameObject, "OnCollision" + phase, new Collision { gameObject = pair.b.gameObject });
                Engine.Send(pair.b.gameObject, "OnCollision" + phase, new Collision { gameObject = pair.a.gameObject });
            }
        }
    }
}
