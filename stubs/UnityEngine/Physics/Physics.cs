// Stand-in for the Unity engine (UnityEngine.Physics, RaycastHit): ray, sphere and overlap queries
// over the live colliders, trigger enter/stay/exit messages and rigidbody motion, done plainly; not
// Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        /// <summary>The transform of the collider's rigidbody when it has one, else the collider's.</summary>
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;

        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>Whether queries hit triggers when asked with UseGlobal.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            s_Contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
            queriesHitTriggers = true;
        }

        internal static List<Collider> LiveColliders() => Engine.s_GameObjects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.m_Components).OfType<Collider>().Where(c => c.IsLive).ToList();

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            return LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (hitTriggers || !c.m_IsTrigger));
        }

        #region Raycast

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            direction.Normalize();
            foreach (var c in Candidates(layerMask, triggers))
            {
                Shape shape = c.GetShape();
                if (!shape.Inflate(radius).Raycast(origin, direction, maxDistance, out float distance, out Vector3 normal)) continue;
                Vector3 point = origin + direction * distance - normal * radius;
                hits.Add(new RaycastHit { collider = c, point = point, normal = normal, distance = distance });
            }
            // Hits come back sorted nearest first, and RaycastAll passes that order on, unlike
            // Unity's RaycastAll, whose result order is not defined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Shape sphere = Shape.Sphere(position, radius);
            return Candidates(layerMask, queryTriggerInteraction).Where(c => Shape.Overlap(sphere, c.GetShape())).ToArray();
        }

        #endregion

        #region Simulation

        /// <summary>How far a (sphere or capsule) shape must move to leave a solid one; false when apart.</summary>
        internal static bool Penetration(Shape mover, Shape solid, out Vector3 push)
        {
            push = Vector3.zero;
            var (onSegment, onShape) = solid.ClosestToSegment(mover.P0, mover.P1);
            Vector3 d = onSegment - onShape;
            float dist = d.magnitude;
            if (dist >= mover.Radius) return false;
            if (dist > 1e-5f)
            {
                push = d / dist * (mover.Radius - dist);
                return true;
            }
            // The axis is inside the solid: leave through the nearest box face, or away from the solid's axis.
            if (solid.Kind == ShapeKind.Box)
            {
                Vector3 local = Quaternion.Inverse(solid.Rotation) * (onSegment - solid.Center);
                int axis = 0;
                float best = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float depth = solid.HalfExtents[i] - Mathf.Abs(local[i]);
                    if (depth < best) { best = depth; axis = i; }
                }
                Vector3 n = Vector3.zero;
                n[axis] = local[axis] >= 0 ? 1f : -1f;
                Vector3 extent = mover.P1 - mover.P0;
                float reach = Mathf.Abs(Vector3.Dot(solid.Rotation * n, extent)) * 0.5f;
                push = solid.Rotation * n * (best + mover.Radius + reach);
                return true;
            }
            Vector3 away = onSegment - Shape.ClosestOnSegment(solid.P0, solid.P1, onSegment);
            push = (away.sqrMagnitude > 1e-10f ? away.normalized : Vector3.up) * (solid.Radius + mover.Radius);
            return true;
        }

        static IEnumerable<GameObject> Receivers(Collider c)
        {
            yield return c.gameObject;
            var body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) yield return body.gameObject;
        }

        static void SendContact(Collider a, Collider b, string message)
        {
            foreach (var go in Receivers(a)) if (a.IsLive && b.IsLive) Engine.SendToObject(go, message, b);
            foreach (var go in Receivers(b)) if (a.IsLive && b.IsLive) Engine.SendToObject(go, message, a);
        }

        /// <summary>One physics step: rigidbodies move, then trigger contacts begin, stay and end.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.s_GameObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()).ToList())
            {
                body.Simulate(dt);
            }
            var colliders = LiveColliders();
            var shapes = colliders.Select(c => c.GetShape()).ToList();
            // Colliders of one body (its object and children) never touch each other, as in the engine.
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Pairs of two solid colliders are skipped, so no OnCollision message is ever
                    // sent, and a trigger pair needs no Rigidbody on either side, unlike Unity,
                    // which sends collision messages for solid contacts and trigger messages only
                    // when at least one side has a Rigidbody or is a character controller.
                    if (!a.m_IsTrigger && !b.m_IsTrigger || a.gameObject == b.gameObject) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!shapes[i].Bounds.Intersects(shapes[j].Bounds) || !Shape.Overlap(shapes[i], shapes[j])) continue;
                    now.Add(a.m_Id < b.m_Id ? (a, b) : (b, a));
                }
            }
            var before = s_Contacts;
            s_Contacts = now;
            foreach (var pair in now)
            {
                SendContact(pair.Item1, pair.Item2, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            // A collider that was switched off or ended leaves without a message, as in the engine.
            foreach (var pair in before.Where(p => !now.Contains(p) && p.Item1.IsLive && p.Item2.IsLive))
            {
                SendContact(pair.Item1, pair.Item2, "OnTriggerExit");
            }
        }

        #endregion
    }
}
