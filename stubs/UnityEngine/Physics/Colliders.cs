// Stand-in for the Unity engine (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider,
// CharacterController, Rigidbody, Collision): plain volumes and motion; not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }

    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject => collider.gameObject;
    }

    public abstract class Collider : Component
    {
        internal bool m_Enabled = true;
        internal bool m_IsTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public Bounds bounds => GetShape().Bounds;

        public Vector3 ClosestPoint(Vector3 position) => GetShape().ClosestPoint(position);

        internal bool IsLive => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;

        internal abstract Shape GetShape();

        internal static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));

        /// <summary>A box of the given local center and size.</summary>
        internal Shape Box(Vector3 center, Vector3 size)
        {
            Vector3 s = transform.lossyScale;
            var half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            return Shape.Box(transform.TransformPoint(center), transform.rotation, half);
        }

        /// <summary>A capsule along one local axis (0 x, 1 y, 2 z), as capsules and the character controller are.</summary>
        internal Shape Capsule(Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = Mathf.Abs(s[direction]);
            float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Mathf.Max(0f, height * along * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = transform.rotation * axis;
            return Shape.Capsule(c - worldAxis * half, c + worldAxis * half, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape() => Box(center, size);
    }

    /// <summary>A mesh collider stands in as the box of its mesh, which the host sets as center and size.</summary>
    public class MeshCollider : Collider
    {
        public bool convex;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape() => Box(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape.Sphere(transform.TransformPoint(center), radius * MaxAbs(MaxAbs(s.x, s.y), s.z));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Shape GetShape() => Capsule(center, radius, height, direction);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// skinWidth and stepOffset are read nowhere in this stub, so Move keeps no skin gap and
        /// climbs no steps, unlike Unity's controller, which uses both.
        /// </summary>
        public float skinWidth = 0.08f;
        public float stepOffset = 0.3f;

        public bool isGrounded { get; private set; }

        public Vector3 velocity { get; private set; }

        public CollisionFlags collisionFlags { get; private set; }

        internal override Shape GetShape() => Capsule(center, radius, height, 1);

        /// <summary>Moves by the motion, stopping at solid colliders: each piece of the move pushes the
        /// capsule back out of whatever it went into.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            float stepLength = Mathf.Max(0.01f, GetShape().Radius * 0.5f);
            int steps = Mathf.Max(1, Mathf.CeilToInt(motion.magnitude / stepLength));
            var solids = Physics.LiveColliders().Where(c => !c.m_IsTrigger && !c.transform.IsChildOf(transform)).ToList();
            for (int i = 0; i < steps; i++)
            {
                transform.position += motion / steps;
                for (int pass = 0; pass < 3; pass++)
                {
                    bool pushed = false;
                    foreach (var other in solids)
                    {
                        if (!Physics.Penetration(GetShape(), other.GetShape(), out Vector3 push)) continue;
                        transform.position += push;
                        pushed = true;
                        Vector3 dir = push.normalized;
                        if (dir.y > 0.5f) flags |= CollisionFlags.Below;
                        else if (dir.y < -0.5f) flags |= CollisionFlags.Above;
                        else flags |= CollisionFlags.Sides;
                    }
                    if (!pushed) break;
                }
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Every mode changes velocity at once here, whereas Unity applies added forces during
            // the next physics step, so in Unity a velocity read right after AddForce still shows
            // the old value.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
            // The body moves along its velocity without being stopped by any collider, unlike
            // Unity, where a non-kinematic rigidbody collides with solid colliders.
            transform.position += velocity * dt;
        }
    }
}
