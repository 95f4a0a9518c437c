// A plain stand-in for Unity's physics, written for this project: axis-aligned boxes, a character
// controller that slides along them, rays, triggers and bodies that move by the impulses they take.
// Bodies have no gravity and do not collide with each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        /// <summary>
        /// This stub's constructor takes min and max, where Unity's Bounds constructor takes center
        /// and size, so the same call builds a different box in each.
        /// </summary>
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

        public override string ToString() { return min + " to " + max; }

        internal bool Contains(Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        /// <summary>
        /// True when the boxes overlap by more than a touch.
        /// </summary>
        internal bool Intersects(Bounds o)
        {
            const float e = 1e-4f;
            // Unity's Intersects compares inclusively with no tolerance, so boxes that only share
            // a face intersect there but not here.
            return min.x < o.max.x - e && max.x > o.min.x + e && min.y < o.max.y - e && max.y > o.min.y + e
                && min.z < o.max.z - e && max.z > o.min.z + e;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body) return body;
                }
                return null;
            }
        }

        /// <summary>
        /// The world box that holds the collider.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.position); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// The axis-aligned box around the turned corners.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.position + transform.rotation * (center + new Vector3(corner.x * size.x, corner.y * size.y, corner.z * size.z));
                    for (int a = 0; a < 3; a++)
                    {
                        min[a] = Math.Min(min[a], p[a]);
                        max[a] = Math.Max(max[a], p[a]);
                    }
                }
                return new Bounds(min, max);
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    /// <summary>
    /// An upright box radius wide and height tall that does not turn.
    /// </summary>
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        public override Bounds bounds
        {
            get
            {
                var half = new Vector3(radius, height / 2f, radius);
                Vector3 c = transform.position + center;
                return new Bounds(c - half, c + half);
            }
        }

        /// <summary>
        /// Moves along y, then x, then z, each stopping at the face of the first solid box in the
        /// way. A side contact sends OnControllerColliderHit before velocity is updated.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            var flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            List<Collider> solids = Physics.Colliders().Where(c => !c.isTrigger && c.gameObject != gameObject).ToList();
            // There is no skin width, step offset or slope limit as Unity's CharacterController
            // has, so a ledge of any height stops sideways motion instead of being stepped onto.
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float d = motion[axis];
                if (d == 0f) continue;
                Bounds me = bounds;
                Collider blocker = null;
                foreach (Collider other in solids)
                {
                    Bounds b = other.bounds;
                    bool across = true;
                    for (int o = 0; o < 3; o++)
                    {
                        if (o != axis) across &= me.min[o] < b.max[o] - 1e-4f && me.max[o] > b.min[o] + 1e-4f;
                    }
                    if (!across) continue;
                    if (d > 0f && b.min[axis] >= me.max[axis] - 1e-4f && b.min[axis] - me.max[axis] < d)
                    {
                        d = Math.Max(0f, b.min[axis] - me.max[axis]);
                        blocker = other;
                    }
                    else if (d < 0f && b.max[axis] <= me.min[axis] + 1e-4f && b.max[axis] - me.min[axis] > d)
                    {
                        d = Math.Min(0f, b.max[axis] - me.min[axis]);
                        blocker = other;
                    }
                }
                Vector3 p = transform.position;
                p[axis] += d;
                transform.position = p;
                if (blocker == null) continue;
                // Floor and ceiling contacts send no OnControllerColliderHit here, while Unity's
                // Move reports them too, including the ground under a standing character.
                if (axis == 1)
                {
                    flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                }
                else
                {
                    flags |= CollisionFlags.Sides;
                    Bounds b = blocker.bounds;
                    Vector3 point = transform.position + center;
                    for (int a = 0; a < 3; a++) point[a] = Mathf.Clamp(point[a], b.min[a], b.max[a]);
                    hits.Add(new ControllerColliderHit { collider = blocker, point = point });
                }
            }
            foreach (ControllerColliderHit hit in hits) Engine.SendMessage(gameObject, "OnControllerColliderHit", hit);
            velocity = (transform.position - start) / Time.deltaTime;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            collisionFlags = flags;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public float drag { get; set; }
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Changes velocity only, of a body of mass 1; the stand-in has no torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // A kinematic body's velocity still changes here, where Unity ignores forces on
            // kinematic bodies.
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders()
        {
            return Engine.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled && !c.destroyed).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // ~0 takes in every layer, Ignore Raycast among them, where Unity's default mask for
            // SphereCast, Physics.DefaultRaycastLayers, leaves that layer out.
            return Cast(origin, radius, direction, out hitInfo, maxDistance, ~0);
        }

        /// <summary>
        /// The nearest box, grown by radius, that the ray enters within maxDistance; boxes that
        /// already hold the origin are passed over, as Unity's casts do.
        /// </summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                var grow = new Vector3(radius, radius, radius);
                // Growing the box by radius on each axis squares off its edges and corners, so
                // near them the cast hits sooner than Unity's rounded sphere would.
                b = new Bounds(b.min - grow, b.max + grow);
                if (b.Contains(origin)) continue;
                float near = float.MinValue, far = float.MaxValue;
                int entryAxis = 0;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Math.Abs(dir[a]) < 1e-8f)
                    {
                        miss = origin[a] < b.min[a] || origin[a] > b.max[a];
                        continue;
                    }
                    float t1 = (b.min[a] - origin[a]) / dir[a], t2 = (b.max[a] - origin[a]) / dir[a];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > near) { near = t1; entryAxis = a; }
                    far = Math.Min(far, t2);
                }
                if (miss || near > far || near < 0f || near > best) continue;
                best = near;
                found = true;
                Vector3 normal = Vector3.zero;
                // The normal is that of a face of the axis-aligned box, so for a turned
                // BoxCollider it differs from Unity's, which follows the box's own turned face.
                normal[entryAxis] = dir[entryAxis] > 0f ? -1f : 1f;
                hitInfo = new RaycastHit { collider = c, normal = normal };
            }
            return found;
        }

        /// <summary>
        /// After each fixed step: free bodies move, then pairs where one side is a trigger and one has
        /// a Rigidbody or CharacterController get OnTriggerEnter, OnTriggerStay or OnTriggerExit.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            foreach (Rigidbody body in all.Select(c => c.GetComponent<Rigidbody>()).Where(r => r && !r.isKinematic).Distinct())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                body.velocity *= Math.Max(0f, 1f - body.drag * Time.fixedDeltaTime);
            }
            pairs.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !(HasBody(a) || HasBody(b))) continue;
                    bool touching = a.bounds.Intersects(b.bounds);
                    bool was = pairs.Contains((a, b));
                    string message = touching ? (was ? "OnTriggerStay" : "OnTriggerEnter") : was ? "OnTriggerExit" : null;
                    if (message == null) continue;
                    if (touching) pairs.Add((a, b)); else pairs.Remove((a, b));
                    Engine.SendMessage(a.gameObject, message, b);
                    Engine.SendMessage(b.gameObject, message, a);
                }
            }
        }

        static bool HasBody(Collider c) { return c is CharacterController || c.attachedRigidbody; }
    }
}
