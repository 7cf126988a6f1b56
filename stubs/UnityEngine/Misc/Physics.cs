// Stand-in for Unity's physics (Physics, colliders, Rigidbody, RaycastHit, LayerMask): rays hit the colliders' shapes
// (box, sphere, capsule; a mesh by its bounds), nothing moves by itself.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float distance;
            Vector3 normal;
            if (!Intersect(ray, out distance, out normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(distance), normal = normal, distance = distance };
            return true;
        }

        // Where the ray (from outside) first meets the shape.
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // A box in the collider's own space (turned and scaled with its transform), met slab by slab.
        internal bool IntersectBox(Ray ray, Vector3 center, Vector3 size, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - center, d = toLocal.MultiplyVector(ray.direction);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) * 0.5f;
                if (d[i] == 0f)
                {
                    if (o[i] < -half || o[i] > half) return false;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Math.Min(exit, t2);
            }
            if (axis < 0 || enter > exit || enter < 0f) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            distance = enter;
            normal = transform.TransformDirection(n);
            return true;
        }

        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            var b = new Bounds(toWorld.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(toWorld.MultiplyPoint3x4(center + Vector3.Scale(corner, size)));
            }
            return b;
        }

        // The points within radius r of the segment a-b (a sphere when a == b), in world space.
        internal static bool IntersectCapsule(Ray ray, Vector3 a, Vector3 b, float r, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, axis = b - a;
            float length = axis.magnitude;
            if (length > 0f)
            {
                // The side: the infinite cylinder around the axis, kept between the ends.
                Vector3 n = axis / length, m = o - a;
                Vector3 dp = d - n * Vector3.Dot(d, n), mp = m - n * Vector3.Dot(m, n);
                float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, mp), qc = Vector3.Dot(mp, mp) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 0f && disc >= 0f && qc > 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float s = Vector3.Dot(m + d * t, n);
                    if (t >= 0f && s >= 0f && s <= length) distance = t;
                }
            }
            foreach (Vector3 c in new[] { a, b })
            {
                Vector3 m = o - c;
                float hb = Vector3.Dot(m, d), hc = Vector3.Dot(m, m) - r * r;
                float disc = hb * hb - hc;
                if (hc <= 0f || disc < 0f) continue;
                float t = -hb - (float)Math.Sqrt(disc);
                if (t >= 0f && t < distance) distance = t;
            }
            if (float.IsPositiveInfinity(distance))
            {
                distance = 0f;
                normal = Vector3.zero;
                return false;
            }
            // The normal points away from the nearest point of the axis.
            Vector3 p = o + d * distance;
            float along = length > 0f ? Mathf.Clamp(Vector3.Dot(p - a, axis / length), 0f, length) : 0f;
            Vector3 closest = length > 0f ? a + axis / length * along : a;
            normal = (p - closest).normalized;
            return true;
        }

        internal static Bounds CapsuleBounds(Vector3 a, Vector3 b, float r)
        {
            var bounds = new Bounds(a, Vector3.one * (2f * r));
            bounds.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
            return bounds;
        }

        internal static float MaxAbs(float x, float y) { return Math.Max(Math.Abs(x), Math.Abs(y)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) { return IntersectBox(ray, center, size, out distance, out normal); }
        internal override Bounds WorldBounds() { return BoxBounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        private float worldRadius { get { Vector3 s = transform.lossyScale; return radius * MaxAbs(MaxAbs(s.x, s.y), s.z); } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            return IntersectCapsule(ray, c, c, worldRadius, out distance, out normal);
        }

        internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * worldRadius)); }
    }

    // Its axis runs along local y.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        private void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = radius * MaxAbs(s.x, s.z);
            float half = Math.Max(height * Math.Abs(s.y) * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center), up = transform.TransformDirection(Vector3.up);
            a = c - up * half;
            b = c + up * half;
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            return IntersectCapsule(ray, a, b, r, out distance, out normal);
        }

        internal override Bounds WorldBounds()
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            return CapsuleBounds(a, b, r);
        }
    }

    // Hit by its mesh's bounds; without a mesh of its own it takes the one beside it, as AddComponent does in Unity.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        private Mesh mesh
        {
            get
            {
                if (sharedMesh != null) return sharedMesh;
                var filter = GetComponent<MeshFilter>();
                return filter == null ? null : filter.sharedMesh;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Mesh m = mesh;
            if (m != null) return IntersectBox(ray, m.bounds.center, m.bounds.size, out distance, out normal);
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal override Bounds WorldBounds()
        {
            Mesh m = mesh;
            return m == null ? base.WorldBounds() : BoxBounds(m.bounds.center, m.bounds.size);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        /// <summary>
        /// Empty: the force is dropped and velocity stays as it was, unlike Unity, where the
        /// physics step accelerates the body by it.
        /// </summary>
        public void AddForce(Vector3 force) { }
        /// <summary>
        /// Moves the transform at once, and MoveRotation turns it at once, where Unity moves the
        /// body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Always the collider's own transform, where Unity gives the transform of the attached
        /// Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Ray ray) { RaycastHit hit; return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        /// <summary>
        /// Cast sorts hits nearest first, where Unity's RaycastAll and RaycastNonAlloc give hits in
        /// no set order, so RaycastNonAlloc here keeps the nearest hits when results is too short.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results) { return RaycastNonAlloc(ray, results, float.PositiveInfinity, DefaultRaycastLayers); }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance) { return RaycastNonAlloc(ray, results, maxDistance, DefaultRaycastLayers); }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) { return RaycastNonAlloc(ray, results, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            RaycastHit[] hits = Cast(ray, maxDistance, layerMask, queryTriggerInteraction);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        // Every active, enabled collider on a layer of the mask the ray meets within maxDistance, nearest first.
        private static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.UseGlobal ? queriesHitTriggers : triggers == QueryTriggerInteraction.Collide;
            var hits = new System.Collections.Generic.List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (c.isTrigger && !hitTriggers) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        /// <summary>
        /// Both overloads give an empty array whatever the position, radius or mask, unlike Unity,
        /// which returns the colliders touching the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
    }

    [Serializable]
    public struct LayerMask
    {
        // The project's layers: Unity's built-in ones; others are numbered on first use.
        private static readonly string[] _names = new string[32];
        private int _mask;

        static LayerMask()
        {
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
        }

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask._mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { _mask = intVal }; }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            lock (_names) return _names[layer] ?? "";
        }

        /// <summary>
        /// A name not yet known takes the first free slot from 8 up and keeps it, so the same name
        /// gives the same number later. Unity returns -1 for a name its project has no layer for.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (_names)
            {
                for (int i = 0; i < 32; i++)
                    if (_names[i] == layerName) return i;
                for (int i = 8; i < 32; i++)
                {
                    if (_names[i] != null) continue;
                    _names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
