/*
 * Value type that bundles where an entity sits on the plane, how it is rotated, which way it faces
 * and its scale. The two shorter constructors use identity rotation and take the facing from
 * MathUtils.RandomXZ. They use scale 1 when no scale is given.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Entity
{
    public struct SDimension
    {
        public Vector3 pos2d;
        public Quaternion rotation;
        public Vector3 forward;
        public float scale;

        public SDimension(Vector3 pos2d)
        {
            this.pos2d = pos2d;
            this.rotation = Quaternion.identity;
            this.forward = MathUtils.RandomXZ();
            this.scale = 1.0f;
        }

        public SDimension(Vector3 pos2d, float scale)
        {
            this.pos2d = pos2d;
            this.rotation = Quaternion.identity;
            this.forward = MathUtils.RandomXZ();
            this.scale = scale;
        }

        /// <summary>
        /// Takes every field exactly as given, with no normalisation of rotation or forward.
        /// </summary>
        public SDimension(Vector3 pos2d, Quaternion rotation, Vector3 forward, float scale)
        {
            this.pos2d = pos2d;
            this.rotation = rotation;
            this.forward = forward;
            this.scale = scale;
        }
    }
}
