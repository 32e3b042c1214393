// Stand-in for the Unity engine: box colliders and the character controller's move. No real
// physics: boxes ignore rotation and scale, and nothing moves but what is moved.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract (Vector3 min, Vector3 max) Box();

        internal static (Vector3, Vector3) Box(Vector3 center, Vector3 half) => (center - half, center + half);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box() => Box(transform.position + center, size * 0.5f);
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class CharacterController : Collider
    {
        const float skin = 1e-4f;

        public float height = 2;
        public float radius = 0.5f;
        public Vector3 center;

        HashSet<Collider> triggersInside = new HashSet<Collider>();

        public bool isGrounded { get; private set; }

        /// <summary>
        /// The controller's collider here is an axis-aligned box with half-extents radius, height /
        /// 2 and radius, unlike Unity's capsule.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Box() => Box(transform.position + center, new Vector3(radius, height / 2, radius));

        // Moves axis by axis (y, x, z), stopping flush at solid boxes, then tells the mover's
        // scripts what it hit and which triggers it entered.
        public void Move(Vector3 motion)
        {
            // Move returns nothing in this stub, unlike Unity's, which returns CollisionFlags.
            var others = World.objects.Where(g => g != gameObject && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).ToList();
            var hits = new List<ControllerColliderHit>();
            isGrounded = false;
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float distance = motion[axis];
                if (distance == 0)
                    continue;
                var box = Box();
                ControllerColliderHit hit = null;
                foreach (var other in others.Where(c => !c.isTrigger))
                {
                    var wall = other.Box();
                    if (!Overlap(box, wall, axis))
                        continue;
                    float ahead = distance > 0 ? wall.min[axis] - box.max[axis] : box.min[axis] - wall.max[axis];
                    if (ahead > -skin && ahead < System.Math.Abs(distance))
                    {
                        distance = System.Math.Max(ahead, 0) * System.Math.Sign(distance);
                        Vector3 normal = Vector3.zero, point = (box.min + box.max) * 0.5f;
                        normal[axis] = motion[axis] > 0 ? -1 : 1;
                        point[axis] = motion[axis] > 0 ? wall.min[axis] : wall.max[axis];
                        hit = new ControllerColliderHit { collider = other, moveDirection = motion.normalized, normal = normal, point = point };
                    }
                }
                if (hit != null)
                {
                    hits.Add(hit);
                    isGrounded |= axis == 1 && motion.y < 0;
                }
                Vector3 step = Vector3.zero;
                step[axis] = distance;
                transform.position += step;
            }
            foreach (var hit in hits)
                World.Send(gameObject, "OnControllerColliderHit", hit);

            // Only the mover's scripts hear of triggers here, and OnTriggerExit is never sent,
            // whereas Unity also sends OnTriggerEnter to the trigger's own object and reports
            // exits.
            var now = Box();
            var inside = new HashSet<Collider>(others.Where(c => c.isTrigger && Overlap(now, c.Box(), -1)));
            foreach (var trigger in inside.Except(triggersInside).ToList())
                World.Send(gameObject, "OnTriggerEnter", trigger);
            triggersInside = inside;
        }

        // Whether two boxes overlap on every axis but the one given.
        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, int exceptAxis)
        {
            for (int axis = 0; axis < 3; axis++)
                if (axis != exceptAxis && (a.min[axis] >= b.max[axis] - skin || a.max[axis] <= b.min[axis] + skin))
                    return false;
            return true;
        }
    }
}
