// Stand-in for the Unity engine's collision geometry: boxes, spheres and capsules in world space, with
// the closest-point, overlap and ray tests the plain physics below needs. Written plainly; not Unity's code.
using System;

namespace UnityEngine
{
    internal enum ShapeKind
    {
        Box,
        Sphere,
        Capsule,
    }

    /// <summary>A collider's volume in world space.</summary>
    internal struct Shape
    {
        public ShapeKind Kind;
        public Vector3 Center;
        public Quaternion Rotation;
        public Vector3 HalfExtents;
        public Vector3 P0, P1;
        public float Radius;

        public static Shape Box(Vector3 center, Quaternion rotation, Vector3 halfExtents)
            => new Shape { Kind = ShapeKind.Box, Center = center, Rotation = rotation, HalfExtents = halfExtents };

        public static Shape Sphere(Vector3 center, float radius)
            => new Shape { Kind = ShapeKind.Sphere, Center = center, P0 = center, P1 = center, Radius = radius };

        public static Shape Capsule(Vector3 p0, Vector3 p1, float radius)
            => new Shape { Kind = ShapeKind.Capsule, Center = (p0 + p1) * 0.5f, P0 = p0, P1 = p1, Radius = radius };

        /// <summary>The same shape grown by r on every side (a box keeps its corners square).</summary>
        public Shape Inflate(float r)
        {
            Shape s = this;
            // Square corners make a sphere cast hit near a box edge sooner than Unity's, which
            // sweeps against the rounded shape.
            if (Kind == ShapeKind.Box) s.HalfExtents += new Vector3(r, r, r);
            else s.Radius += r;
            return s;
        }

        public Bounds Bounds
        {
            get
            {
                if (Kind != ShapeKind.Box)
                {
                    var b = new Bounds(P0, Vector3.one * Radius * 2f);
                    b.Encapsulate(new Bounds(P1, Vector3.one * Radius * 2f));
                    return b;
                }
                var e = HalfExtents;
                Vector3 ax = Rotation * new Vector3(e.x, 0, 0), ay = Rotation * new Vector3(0, e.y, 0), az = Rotation * new Vector3(0, 0, e.z);
                var ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(Center, ext * 2f);
            }
        }

        #region Closest points

        public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        /// <summary>The point of the shape (surface or inside) nearest to p.</summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            if (Kind == ShapeKind.Box)
            {
                Vector3 local = Quaternion.Inverse(Rotation) * (p - Center);
                var clamped = new Vector3(Mathf.Clamp(local.x, -HalfExtents.x, HalfExtents.x),
                    Mathf.Clamp(local.y, -HalfExtents.y, HalfExtents.y), Mathf.Clamp(local.z, -HalfExtents.z, HalfExtents.z));
                return Center + Rotation * clamped;
            }
            Vector3 axisPoint = ClosestOnSegment(P0, P1, p);
            Vector3 d = p - axisPoint;
            return d.magnitude <= Radius ? p : axisPoint + d.normalized * Radius;
        }

        public bool Contains(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude < 1e-10f;

        /// <summary>The parameter along a→b nearest to the shape: distance to a convex shape is convex along a line.</summary>
        float NearestOnSegment(Vector3 a, Vector3 b)
        {
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 40; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                Vector3 p1 = Vector3.Lerp(a, b, m1), p2 = Vector3.Lerp(a, b, m2);
                if ((ClosestPoint(p1) - p1).sqrMagnitude <= (ClosestPoint(p2) - p2).sqrMagnitude) hi = m2;
                else lo = m1;
            }
            return (lo + hi) * 0.5f;
        }

        /// <summary>Closest points between a segment and this shape: (point on segment, point on shape).</summary>
        public (Vector3 onSegment, Vector3 onShape) ClosestToSegment(Vector3 a, Vector3 b)
        {
            Vector3 p = Vector3.Lerp(a, b, NearestOnSegment(a, b));
            return (p, ClosestPoint(p));
        }

        #endregion

        #region Overlap

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.Kind == ShapeKind.Box && b.Kind == ShapeKind.Box) return BoxBox(a, b);
            if (a.Kind == ShapeKind.Box) return Overlap(b, a);
            // a is a sphere or capsule: the distance from its axis segment to b against its radius.
            var (onSegment, onShape) = b.ClosestToSegment(a.P0, a.P1);
            return (onSegment - onShape).sqrMagnitude <= a.Radius * a.Radius;
        }

        static bool BoxBox(Shape a, Shape b)
        {
            Vector3[] axesA = { a.Rotation * Vector3.right, a.Rotation * Vector3.up, a.Rotation * Vector3.forward };
            Vector3[] axesB = { b.Rotation * Vector3.right, b.Rotation * Vector3.up, b.Rotation * Vector3.forward };
            Vector3 t = b.Center - a.Center;
            bool Separated(Vector3 axis)
            {
                if (axis.sqrMagnitude < 1e-8f) return false;
                axis.Normalize();
                float ra = Project(a.HalfExtents, axesA, axis), rb = Project(b.HalfExtents, axesB, axis);
                return Mathf.Abs(Vector3.Dot(t, axis)) > ra + rb;
            }
            foreach (var axis in axesA) if (Separated(axis)) return false;
            foreach (var axis in axesB) if (Separated(axis)) return false;
            foreach (var x in axesA)
            {
                foreach (var y in axesB) if (Separated(Vector3.Cross(x, y))) return false;
            }
            return true;
        }

        static float Project(Vector3 half, Vector3[] axes, Vector3 axis)
            => half.x * Mathf.Abs(Vector3.Dot(axes[0], axis)) + half.y * Mathf.Abs(Vector3.Dot(axes[1], axis)) + half.z * Mathf.Abs(Vector3.Dot(axes[2], axis));

        #endregion

        #region Rays

        /// <summary>Where a ray from outside enters the shape; a ray that starts inside does not hit it.</summary>
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (Contains(origin)) return false;
            bool hit = Kind == ShapeKind.Box ? RayBox(origin, direction, out distance, out normal) : RayCapsule(origin, direction, out distance, out normal);
            return hit && distance <= maxDistance;
        }

        bool RayBox(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(Rotation);
            Vector3 o = inv * (origin - Center), d = inv * direction;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], e = HalfExtents[i];
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < -e || oi > e) { distance = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (-e - oi) / di, t2 = (e - oi) / di;
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    axis = i;
                    sign = di > 0 ? -1f : 1f;
                }
                tMax = Mathf.Min(tMax, far);
            }
            distance = tMin;
            normal = Vector3.zero;
            if (axis < 0 || tMin > tMax || tMin < 0f) return false;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = Rotation * n;
            return true;
        }

        bool RayCapsule(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            bool hit = false;
            foreach (var c in new[] { P0, P1 }) hit |= RaySphere(origin, direction, c, ref distance);
            Vector3 axis = P1 - P0;
            float len = axis.magnitude;
            if (len > 1e-6f)
            {
                axis /= len;
                Vector3 oc = origin - P0;
                Vector3 dPerp = direction - axis * Vector3.Dot(direction, axis), oPerp = oc - axis * Vector3.Dot(oc, axis);
                float a = dPerp.sqrMagnitude, b = 2f * Vector3.Dot(dPerp, oPerp), c = oPerp.sqrMagnitude - Radius * Radius;
                float disc = b * b - 4f * a * c;
                if (a > 1e-12f && disc >= 0f)
                {
                    float t = (-b - Mathf.Sqrt(disc)) / (2f * a);
                    float along = Vector3.Dot(oc + direction * t, axis);
                    if (t >= 0f && along >= 0f && along <= len && t < distance)
                    {
                        distance = t;
                        hit = true;
                    }
                }
            }
            if (!hit) return false;
            Vector3 point = origin + direction * distance;
            normal = (point - ClosestOnSegment(P0, P1, point)).normalized;
            return true;
        }

        bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, ref float distance)
        {
            Vector3 oc = origin - center;
            float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - Radius * Radius;
            float disc = b * b - c;
            if (disc < 0f) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f || t >= distance) return false;
            distance = t;
            return true;
        }

        #endregion
    }
}
