/*
 * Records one accepted play request: the clip, speed, length, fade and mode, plus Time.time at
 * creation. AnimationActor.ReplaceInstance uses that time to judge whether a one-shot clip has
 * finished.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Media.Actor
{
    public struct AnimationPlayInfo
    { 
        public AnimationInfo animInfo;
        public float speed;
        public float fade;
        public PlayMode playMode;
        public float length;
        public float time;

        public AnimationPlayInfo(AnimationInfo animInfo, float speed, float length, float fade, PlayMode playMode)
        {
            this.animInfo = animInfo;
            this.speed = speed;
            this.fade = fade;
            this.playMode = playMode;
            this.length = length;
            this.time = Time.time;
        }

        /// <summary>
        /// These forward to animInfo, so they need it set.
        /// </summary>
        public string name => animInfo.name;

        public string anim => animInfo.anim;

        public int layer => animInfo.layer;

        public WrapMode wrapMode => animInfo.wrapMode;
    }
}
