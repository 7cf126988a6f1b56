/*
 * Plays a springy scale animation. While enabled, each frame pulls a value toward a goal with a
 * damped spring step, writes it as the object's uniform localScale and raises valueChanged. Once
 * the value is within 0.0001 of the goal, it snaps, raises finished and disables itself. The
 * OnBegin methods set the goal and spring constants and then enable the component; enabling from
 * disabled runs OnEnable, which restarts from scale 0.
 */
using UnityEngine;
using System;

namespace ME.UI
{
    public class JellyEffectUI : MonoBehaviour
    {

        public event EventHandler valueChanged;
        public event EventHandler finished;

        private float _target = 0;
        public float value
        {
            get { return _target; }
        }



        /// <summary>
        /// Step added to _target each frame, acting as the spring's velocity.
        /// </summary>
        private float _current = 0;
        private float _goalValue = 1.0f;
        // 弹性系数
        public float _strength = 0.1f;
        //衰减系数
        public float _times = 0.8f;

        //正常播放动画
        public void OnBegin_Jelly()
        {
            _goalValue = 1;
            _strength = 0.1f;
            _times = 0.8f;

            enabled = true;
        }
        //特别播放动画
        public void OnBegin_Jelly(float strength, float times)
        {
            _goalValue = 1;
            _strength = strength;
            _times = times;

            enabled = true;
        }
        public void OnBegin_Derictly()
        {
            _goalValue = 0;
            _strength = 0.2f;
            // Zeroing _times discards the step each frame, so the value moves 20% of the remaining
            // distance toward 0 per frame without bouncing.
            _times = 0;

            enabled = true;
        }
        public void ResetOrNot(bool reset)
        {
            // Takes effect only if called after the component is enabled, because enabling it runs
            // OnEnable, which sets _target back to 0.
            _target = reset ? 1.0f : 0;
        }

        void OnEnable()
        {
            _current = 0;
            _target = 0;
        }
        void Update()
        {
            // 目标值和现值的偏差
            float offset = _goalValue - _target;
            // 偏差值作为物体运动的加速度
            _current += offset * _strength;
            // 求得下一帧的位置
            _target += _current;
            // 随着靠近目标值，物体的加速度越小直至达到目标值
            _current *= _times;
            // With the defaults 0.1 and 0.8, starting from 0: frame one gives step 0.1 and scale
            // 0.1; frame two gives step 0.08 + 0.09 = 0.17 and scale 0.27.
            transform.localScale = Vector3.one * _target;

            if (valueChanged != null)
            {
                valueChanged(this, EventArgs.Empty);
            }

            if (Mathf.Abs(_target - _goalValue) < 0.0001f)
            {
                _target = _goalValue;
                if (finished != null)
                {
                    finished(this, EventArgs.Empty);
                }
                enabled = false;
            }
        }

        public void Again()
        {
            enabled = false;
            _current = 0;
            _target = 0;
            enabled = true;
        }
    }
}
