/*
 * Eases a number toward a target and reports progress through events. onValueChange fires every
 * frame, onFinishedPre fires once when the value first comes within preFactor of the target, and
 * onFinished fires when it reaches the target, after which the component disables itself. OnBegin
 * or the target setter start it.
 */
using UnityEngine;
using System;

namespace ME.UI
{
    public class NumbersChangeUI : MonoBehaviour
    {

        public event EventHandler onValueChange;
        public event EventHandler onFinished;
        public event EventHandler onFinishedPre;

        //设置过多久认为完成目标状态
        private float _preFactor = 0.03f;
        public float preFactor
        {
            set { _preFactor = value; }
        }

        //是否已经超过预处理阈值
        bool _haveFinishPre=false;
        private float _current = 0;
        public float current
        {
            get { return _current; }
        }

		private float _target = 0f;
		public float target
        {
            set { _target = value; enabled = true; }
        }
        private float _timeDelta = 0;
        private float _speed = 1f;
        public float speed
        {
            set { _speed = value; }
        }



        public void Revert()
        {
            _current = 0;
            _target = 0;
        }
        public void OnBegin(float current, float target)
        {
            _current = current;
            _target = target;
            _haveFinishPre = false;
            if (current == target)
            {
                return;
            }

            enabled = true;
        }
        public void OnBegin(float target)
        {
            // _timeDelta is not reset here, so retargeting mid-animation keeps the accumulated
            // factor.
            _target = target;
            _haveFinishPre = false;
            enabled = true;
        }
        void Update()
        {
            // 偏差值作为物体运动的加速度
            _timeDelta += Time.deltaTime * _speed;
            //Lerp（ x, y , n）返回的是从x到y之间的插值。如果n被削减至0和1之间，那么返回值仅仅在x和y之间
            _current = Mathf.Lerp(_current, _target, _timeDelta);
            // 求得下一帧的位置


            if (onValueChange != null)
            {
                onValueChange(this, EventArgs.Empty);
            }

            if (_current == _target)
            {
                _timeDelta = 0;
                enabled = false;
                if (onFinished != null)
                {
                    onFinished(this, EventArgs.Empty);
                }
            }

            // On the frame the target is reached, this check runs after onFinished, so a pending
            // onFinishedPre fires second.
            if (_haveFinishPre == false && (Mathf.Abs(_current - _target) < _preFactor))
            {
                _haveFinishPre = true;
                if (onFinishedPre != null)
                {
                    onFinishedPre(this, EventArgs.Empty);
                }

            }

        }


        void OnDisable()
        {
            enabled = false;
        }
    }
}
