/*
 * Eases this object's local x position toward a target, then snaps to it, raises finished with a
 * null sender and disables itself. OnBegin uses a fine stop tolerance, while OnBeginInterrupt
 * restarts faster and stops within 10 units.
 */
using UnityEngine;
using System;

namespace ME.UI
{
    public class MoveHorizontalUI : MonoBehaviour
    {

        public event EventHandler finished;

        //物体运动的速度
        private float _speed = 10;
        //目标点
        private float _from = 0;
        private float _to = 0;
        //允许物体的误差
        private float _gap = 0;
        //物体位置缓存
        private Transform _myTrans;

        public void OnBegin(float from, float to)
        {
            _gap = 0.1f;
            _speed = 20;
            _from = from;
            _to = to;
            enabled = true;
        }

        public void OnBeginInterrupt(float from, float to)
        {
            enabled = false;
            _gap = 10f;
            _speed = 30;
            _from = from;
            _to = to;
            enabled = true;
        }


        void Start()
        {
            _myTrans = transform;
        }

        void OnDisable()
        {
            _from = 350f;
            enabled = false;
        }

        void Update()
        {
            // 偏差值作为物体运动的加速度,将此时正在进行的运动作为物理加速度来看待
            // 求得下一帧的位置
            // 物体运动速度越到目标位置，物体加速度越来越小直到加速度小于允许的误差时认为停止

            float suf = Time.deltaTime * _speed;

            // Each frame covers deltaTime*speed of the remaining distance, about a third at 60 fps
            // with speed 20. Lerp clamps the factor, so a long frame jumps straight to the target.
            _from = Mathf.Lerp(_from, _to, suf);

            // 定义下一帧的位置
            _myTrans.localPosition = new Vector3(_from, _myTrans.localPosition.y, 0);
            if (Mathf.Abs(_from - _to) < _gap)
            {
                _myTrans.localPosition = new Vector3(_to, _myTrans.localPosition.y, 0);
                if (finished != null)
                {
                    finished(null, EventArgs.Empty);
                }
                enabled = false;
            }
        }



    }
}
