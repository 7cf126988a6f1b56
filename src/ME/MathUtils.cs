/*
 * Vector and angle helpers for the XZ ground plane: random points in discs and angular sectors,
 * and signed and unsigned angles. It also covers ray intersection with planes and spheres, and
 * point-to-segment distance. The sphere raycast relies on the private quadratic solver. Segment
 * distance works with the squared-distance helper, and only PointToSegment takes the root.
 */
using UnityEngine;


namespace ME
{
    public static class MathUtils
    {
        // Degrees to radians, as the skills' angle checks name it.
        public const float TO_RAD = Mathf.Deg2Rad;

        public static Vector3 Rotate(Vector3 dir, Quaternion rot)
        {
            return Vector3.Normalize(rot * dir);
        }

        /// <summary>
        /// Turns dir about the world Y axis by rot_deg degrees and returns a unit vector.
        /// </summary>
        public static Vector3 Rotate(Vector3 dir, float rot_deg)
        {
            return Vector3.Normalize(Quaternion.Euler(0f, rot_deg, 0f) * dir);
        }

        /// <summary>
        /// Drops height before normalizing, so a purely vertical dir has no XZ part and yields a
        /// zero vector.
        /// </summary>
        public static Vector3 NormailizedXZ(Vector3 dir)
        {
            dir.y = 0f;
            return Vector3.Normalize(dir);
        }

        public static Vector3 InsideUnitCircle(float range)
        {
            var vec = UnityEngine.Random.insideUnitCircle * range;
            return new Vector3(vec.x, 0f, vec.y);
        }

        /// <summary>
        /// Random point within range of at on the XZ plane, keeping at.y.
        /// </summary>
        public static Vector3 RandomXZ(Vector3 at, float range)
        {
            var vec = UnityEngine.Random.insideUnitCircle * range;
            return new Vector3(at.x + vec.x, at.y, at.z + vec.y);
        }

        public static Vector3 RandomXZ(float range)
        {
            var vec = UnityEngine.Random.insideUnitCircle * range;
            return new Vector3(vec.x, 0f, vec.y);
        }

        public static Vector3 RandomXZ()
        {
            var vec = UnityEngine.Random.insideUnitCircle;
            return new Vector3(vec.x, 0f, vec.y);
        }

        public static Vector3 RandomXZ(Vector3 at, float min_range, float max_range)
        {
            var vec = UnityEngine.Random.insideUnitCircle;
            // The distance from at is |vec|*(max-min) + min, so it lies in [min, max]. For
            // example, with min 2, max 5 and |vec| 0.5, it is 0.5*3 + 2 = 3.5.
            var pos = vec * (max_range - min_range) + vec.normalized * min_range;
            return new Vector3(at.x + pos.x, at.y, at.z + pos.y);
        }

        public static Vector3 RandomXZ(Vector3 at, Vector3 forward, float min_angle, float max_angle, float min_range, float max_range)
        {
            // min_angle above max_angle means a sector that wraps past 360. For min 300 and max
            // 60, it picks 300–360 or 0–60 with equal chance, whatever their widths.
            float angle = min_angle > max_angle ? (UnityEngine.Random.value < 0.5f ? UnityEngine.Random.Range(min_angle, 360f) : UnityEngine.Random.Range(0f, max_angle)) : UnityEngine.Random.Range(min_angle, max_angle);
            return at + Vector3.Normalize(Quaternion.Euler(0f, angle, 0f) * forward) * UnityEngine.Random.Range(min_range, max_range);
        }

        public static Vector3 RandomDirectionXZ(Vector3 forward, float min_angle, float max_angle, float min_range, float max_range)
        {
            float angle = min_angle > max_angle ? (UnityEngine.Random.value < 0.5f ? UnityEngine.Random.Range(min_angle, 360f) : UnityEngine.Random.Range(0f, max_angle)) : UnityEngine.Random.Range(min_angle, max_angle);
            return Vector3.Normalize(Quaternion.Euler(0f, angle, 0f) * forward) * UnityEngine.Random.Range(min_range, max_range);
        }

        public static int RoundToInt(float val)
        {
            // Rounds halves upward: 2.5 gives 3 and -2.5 gives -2.
            return Mathf.FloorToInt(val + .5f);
        }

        /// <summary>
        /// Index of the lowest set bit: 8 gives 3, 12 gives 2, and 0 gives -1. A negative value
        /// with only the sign bit set gives 31.
        /// </summary>
        public static int Bit2Idx(int val)
        {
            for (int i = 0, imax = 32; i < imax; ++i)
            {
                if ((val & (1 << i)) != 0)
                {
                    return i;
                }
            }

            return -1;
        }

        public static double Max(double a, double b)
        {
            return a > b ? a : b;
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }

        public static float DeltaAngle(Vector2 pdir, Vector2 dir)
        {
            // Signed angle in degrees from pdir to dir, with counterclockwise positive, from
            // atan2(cross, dot). For example, (1,0) to (0,1) gives 90.
            return 57.29578f * Mathf.Atan2(pdir.x * dir.y - pdir.y * dir.x, Vector2.Dot(pdir, dir));
        }

        public static float DeltaAngleRad(Vector2 pdir, Vector2 dir)
        {
            return (float)Mathf.Atan2(pdir.x * dir.y - pdir.y * dir.x, Vector2.Dot(pdir, dir));
        }

        /// <summary>
        /// Unsigned angle at center between the two points, in [0, π]. A point equal to center
        /// makes a zero-length vector and the result NaN.
        /// </summary>
        public static float GetAngleRad(Vector3 center, Vector3 target, Vector3 other)
        {
            var v1 = target - center;
            var v2 = other - center;
            return Mathf.Acos(Vector3.Dot(v1, v2) / (v1.magnitude * v2.magnitude));
        }

        public static float GetAngleRad(Vector3 v1, Vector3 v2)
        {
            return Mathf.Acos(Vector3.Dot(v1, v2) / (v1.magnitude * v2.magnitude));
        }

        /// <summary>
        /// Signed angle on the XZ plane. For example, pdir (1,0,0) to dir (0,0,1) gives +π/2.
        /// </summary>
        public static float DeltaXZAngleRad(Vector3 pdir, Vector3 dir)
        {
            return Mathf.Atan2(pdir.x * dir.z - pdir.z * dir.x, pdir.x * dir.x + pdir.z * dir.z);
        }

        /// <summary>
        /// Finds the real roots of a*x² + b*x + c and returns them in ascending order, or false
        /// when there are none. For a=1, b=-3, c=2: the discriminant is 1 and f is 2. That gives x0
        /// = 2 and x1 = 1, which are swapped to 1 and 2.
        /// </summary>
        private static bool SolveQuadratic(float a, float b, float c, ref float x0, ref float x1)
        {
            float flag1 = b * b - 4f * a * c;
            if ((double)flag1 < 0.0f )
            {
                return false;
            }
            else if ((double)flag1 == 0.0f )
            {
                x0 = x1 = -0.5f * b / a;
            } else
            {
                // Choosing the sign that matches b avoids subtracting nearly equal numbers. The
                // second root comes from c/f rather than from the other branch of the formula.
                float f = (double)b > 0.0f ? (-0.5f * (b + Mathf.Sqrt(flag1))) : (-0.5f * (b - Mathf.Sqrt(flag1)));
                x0 = f / a;
                x1 = c / f;
            }
            if ((double)x0 > (double)x1)
            {
                float num = x0;
                x0 = x1;
                x1 = num;
            }
            return true;
        }

        public static bool RaycastPlane(Vector3 linePoint, Vector3 lineVector, Vector3 planeNormal, Vector3 v1, ref Vector3 intersect)
        {
            var dl = Vector3.Dot(planeNormal, lineVector);
            if (dl == 0)
            {
                //parallel to plane
                return false;
            }

            var dlp = Vector3.Dot(v1, planeNormal);

            // Solves n·(p + t*d) = n·v1 for t. This is a line, not a ray, so t may be negative and
            // the hit may lie behind linePoint.
            var t = -(Vector3.Dot(planeNormal, linePoint) - dlp) / dl;

            intersect = linePoint + (lineVector * t);
            return true;
        }

        public static bool RaycastPlane(Vector3 linePoint, Vector3 lineVector, Vector3 v1, Vector3 v2, Vector3 v3, ref Vector3 intersect)
        {
            // Normal from two triangle edges. Collinear points give a zero normal, so dl is 0 and
            // the method returns false.
            Vector3 planeNormal = Vector3.Cross(v2 - v1, v3 - v1);
            var dl = Vector3.Dot(planeNormal, lineVector);
            if (dl == 0)
            {
                //parallel to plane
                return false;
            }

            var dlp = Vector3.Dot(v1, planeNormal);

            var t = -(Vector3.Dot(planeNormal, linePoint) - dlp) / dl;

            intersect = linePoint + (lineVector * t);
            return true;
        }

        /// <summary>
        /// Solves |o + t*d - c|² = r² for t and takes the nearest non-negative t. When the ray
        /// starts inside the sphere, the result is the exit point.
        /// </summary>
        public static bool RaycastSphere(Ray ray, Vector3 origin, float radius, ref Vector3 pointRp)
        {
            float num1 = 0.0f;
            float num2 = 0.0f;
            Vector3 vector3_2 = ray.origin  - origin;
            float num3 = Vector3.Dot(ray.direction, ray.direction);
            float num4 = 2f * Vector3.Dot(ray.direction, vector3_2);
            float num5 = Vector3.Dot(vector3_2, vector3_2) - radius * radius;
            if (!SolveQuadratic(num3, num4, num5, ref num1, ref num2))
            {
                return false;
            }
            if (num1 < 0f)
            {
                num1 = num2;
                if (num1 < 0f)
                {
                    return false;
                }
            }
            pointRp = ray.origin  + ray.direction * num1;
            return true;
        }


        /// <summary>
        /// Returns the squared distance with no square root, which is what PointToSegmentSquared
        /// needs.
        /// </summary>
        public static float Distance(Vector3 v, Vector3 w)
        {
            float x = v.x - w.x;
            float y = v.y - w.y;
            float z = v.z - w.z;
            return x * x + y * y + z * z;
        }

        public static float PointToSegmentSquared(Vector3 point, Vector3 start, Vector3 end)
        {
            float l2 = Distance(start, end);

            if (l2 == 0.0f)
            {
                return Distance(point, start);
            }
            // Projection of point onto the segment as a fraction of its length, clamped to the
            // ends below. For start (0,0,0), end (10,0,0) and point (4,3,0): t = 40/100 = 0.4, the
            // nearest point is (4,0,0), and the squared result is 9.
            float t = ((point.x - start.x) * (end.x - start.x) + (point.y - start.y) * (end.y - start.y) + (point.z - start.z) * (end.z - start.z)) / l2;

            if (t < 0.0f)
            {
                return Distance(point, start);
            }
            if (t > 1.0f)
            {
                return Distance(point, end);
            }

            return Distance(point, new Vector3(start.x + t * (end.x - start.x), start.y + t * (end.y - start.y), start.z + t * (end.z - start.z)));
        }

        public static float PointToSegment(Vector3 point, Vector3 start, Vector3 end)
        {
            return Mathf.Sqrt(PointToSegmentSquared(point, start, end));
        }
    }
}
