/*
 * An axis-aligned box that stores its min, max, size, half size and center together in public
 * fields, which only its own methods keep in step. Its containment and intersection tests compare
 * x and z only, so it acts as a rectangle on the ground plane; y is stored but never compared.
 */
using UnityEngine;

namespace ME.AI.QT
{
    public struct AABB
    {
        public Vector3 _min;
        public Vector3 _max;
        public Vector3 _size;
        public Vector3 _halfSize;
        public Vector3 _center;

        public AABB(Vector3 min, Vector3 max)
        {
            // Corners may be given in any order because each axis is sorted: min (5,0,1) and max
            // (2,0,4) give min (2,0,1) and max (5,0,4).
            _min = new Vector3(
                Mathf.Min(min.x, max.x),
                Mathf.Min(min.y, max.y),
                Mathf.Min(min.z, max.z));

            _max = new Vector3(
                Mathf.Max(min.x, max.x),
                Mathf.Max(min.y, max.y),
                Mathf.Max(min.z, max.z));

            _size = _max - _min;
            _halfSize = _size*0.5f;
            _center = _min + _halfSize;
        }

        public static AABB FromSphere(Vector3 center, float radius)
        {
            // A square of side 2 * radius around the center in x and z, flat in y.
            var min = new Vector3(center.x - radius, center.y, center.z - radius);
            var max = new Vector3(center.x + radius, center.y, center.z + radius);

            return new AABB(min, max);
        }
        
        //Update existing AABB size to match a sphere shape
        public void UpdateSphereSize(float radius)
        {
            // The center stays where it is and only the x and z extents are rebuilt.
            _min.x = _center.x - radius;
            _min.z = _center.z - radius;
            //Min.y does not change
            _max.x = _center.x + radius;
            _max.z = _center.z + radius;
            _size = _max - _min;
            _halfSize = _size * 0.5f;
        }

        //Update min and max to match a new center while keeping their sizes the same
        public void Update(Vector3 center)
        {
            // A center moved from (1,0,1) to (3,0,1) adds 2 to both min.x and max.x.
            Vector3 delta = center - _center;
            _min += delta;
            _max += delta;
            _center = center;
        }

        public override string ToString()
        {
            return string.Format("min:{0} max:{1}", _min, _max);
        }
        
        public bool Contains(Vector3 point)
        {
            // Points on an edge count as inside.
            return point.x >= _min.x 
                && point.x <= _max.x 
                && point.z >= _min.z 
                && point.z <= _max.z;
        }

        public bool Intersect(AABB other)
        {
            // Checks for a gap on x, then on z; boxes that only touch at an edge count as
            // intersecting.
            if (_max.x < other._min.x || _min.x > other._max.x)
                return false;

            if (_max.z < other._min.z || _min.z > other._max.z)
                return false;

            return true;
        }

        public bool Contains(AABB other)
        {
            // True when the other box lies wholly inside this one on x and z, edges included.
            return other._min.x >= _min.x 
                && other._min.z >= _min.z
                && other._max.x <= _max.x 
                && other._max.z <= _max.z;
        }
    }
}
