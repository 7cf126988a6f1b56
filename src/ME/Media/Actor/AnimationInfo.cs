/*
 * Describes one clip entry of an AnimationSheet. It holds the id and name it is looked up by, an
 * optional context marking it as an override, the Unity state name, and the wrap mode, layer, fade
 * and speed applied when it plays.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Media.Actor
{
    public class AnimationInfo
    {
        private int _clipId;
        private string _clipName;
        private string _clipCtx;
        private string _clipAnim;

        public WrapMode wrapMode;
        public int layer;
        public float fade;
        public float speed;

        public AnimationInfo(int id, string clipName, string clipCtx, string clipAnim, WrapMode wrapMode, int layer, float fade, float speed)
        {
            _clipId = id;
            _clipName = clipName;
            _clipCtx = clipCtx;
            _clipAnim = clipAnim;
            this.wrapMode = wrapMode;
            this.layer = layer;
            this.fade = fade;
            this.speed = speed;
        }
        public int id => _clipId;
        
        public string name => _clipName;

        public string context => _clipCtx;

        /// <summary>
        /// Falls back to the clip name when no state name was given.
        /// </summary>
        public string anim => _clipAnim ?? _clipName;
    }
}
