using UnityEngine;
using ME.Scene;

namespace ME.Entity
{
    /// <summary>
    /// A decorator read from a scene file and created later by the scene, a few per frame. The
    /// ground and shadow decal fields are set only when their bit is in blocks.
    /// </summary>
    public class DeferredDecorator
    {
        public int id;
        public int localId;
        public Vector3 pos2d;
        public Quaternion rotation;
        public Vector3 forward;
        public float scale;
        public EntityDataBlock blocks;

        public string ground_name;
        public uint ground_color;
        public float ground_scale;
        public float ground_rotation;
        public float ground_scaleRange;
        public float ground_scaleSpeed;
        public float ground_rotateSpeed;
        public float ground_x;
        public float ground_y;

        public string shadow_name;
        public uint shadow_color;
        public float shadow_scale;
        public float shadow_rotation;
        public float shadow_scaleRange;
        public float shadow_scaleSpeed;
        public float shadow_rotateSpeed;
        public float shadow_x;
        public float shadow_y;
    }
}
