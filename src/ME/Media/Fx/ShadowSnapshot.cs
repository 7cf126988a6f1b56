/*
 * Plain data holder for a snapshot of a skinned renderer: its transform, position, a dirty flag
 * and an interval, with no behaviour of its own.
 */
using UnityEngine;

namespace ME.Media.Fx {
    /// <summary>
    /// 残身效果
    /// </summary>
    public class ShadowSnapshot {
        public SkinnedMeshRenderer renderer;
        public Transform transform;
        public Vector3 position;
        public bool dirty;
        public float interval;
    }
}
