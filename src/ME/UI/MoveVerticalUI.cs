/*
 * Eases itemRoot's local y from its current value toward a target, given as a relative delta or an
 * absolute value. It keeps the x captured at start, sets z to 0, and snaps and disables itself
 * within 0.001.
 */
using UnityEngine;
using ME.Utils;

namespace ME.UI
{
    public class MoveVerticalUI : MonoBehaviour
    {
        public Transform itemRoot;
        //物体运动的速度
        private float _speed = 10;
        //目标点
        private float _from = 0;
        private float _to = 0;
        private float _x = 0;

        public void OnBeginDelta(float delta)
        {
            _from = itemRoot.localPosition.y;
            _to = _from + delta;
            _x = itemRoot.localPosition.x;
            enabled = true;

        }
        public void OnBeginTo(float target)
        {
            _from = itemRoot.localPosition.y;
            _to = target;
            _x = itemRoot.localPosition.x;
            enabled = true;
        }

        void Update()
        {
            // 偏差值作为物体运动的加速度,将此时正在进行的运动作为物理加速度来看待
            // 求得下一帧的位置
            // 物体运动速度越到目标位置，物体加速度越来越小直到加速度小于允许的误差时认为停止

            float suf = Time.deltaTime * _speed;

            // With speed 10 at 60 fps, each frame covers about a sixth of the remaining distance.
            _from = Mathf.Lerp(_from, _to, suf);

            // 定义下一帧的位置
            itemRoot.localPosition = new Vector3(_x, _from, 0);
            if (Mathf.Abs(_from - _to) < 0.001f)
            {
                itemRoot.localPosition = new Vector3(_x, _to, 0);
                enabled = false;
            }
        }
    }


}
