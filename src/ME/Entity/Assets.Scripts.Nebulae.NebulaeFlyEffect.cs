/*
 * Flies the object from its current position to a target along a curved arc, then plays a sound
 * and destroys itself. Init records the start and target positions and a random offset for the
 * arc's center, and sets initFlag. Until Init runs, Update does nothing. After Init, a delay
 * coroutine sets moveFlag, and from then on each frame places the object by spherical
 * interpolation around the shifted center.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.Entity
{
    public class NebulaeFlyEffect : MonoBehaviour
    {
        private Transform targetTrans;
        private float pastTime = 0.0f;
        private float time = 1.0f;
        private float moveDelayTime = 0.0f;
        private bool moveFlag;
        private Vector3 targetPos;
        private Vector3 startPos;

        private Vector3 centerRandomOffset;

        //初始化标记
        private bool initFlag;

        //初始化位置&方式
        public void Init(float time, float waitTime, Transform target)
        {
            this.time = time;
            this.targetTrans = target;
            this.moveDelayTime = waitTime;

            this.targetPos = targetTrans.transform.position;
            this.startPos = transform.position;

            // The offset range is half the start-to-target distance, and each axis moves by up to
            // 0.4 of it. For a distance of 10, the range is 5 and each axis offset falls in [-2,
            // 2].
            float offSetRange = 0.5f * (this.targetPos - this.startPos).magnitude;
            float xOffset = UnityEngine.Random.Range(-0.4f, 0.4f) * offSetRange;
            float yOffset = UnityEngine.Random.Range(-0.4f, 0.4f) * offSetRange;
            float zOffset = UnityEngine.Random.Range(-0.4f, 0.4f) * offSetRange;

            this.centerRandomOffset = new Vector3(xOffset, yOffset, zOffset);
            this.initFlag = true;
        }

        private void Update()
        {
            if (!moveFlag && initFlag)
            {
                StartCoroutine(MoveDelaySeconds(moveDelayTime));
                return;
            }
            if (moveFlag)
            {
                float process = pastTime / time;

                Vector3 centerPos = (startPos + targetPos) * 0.5f;
                // Moving the center off the midpoint makes the two relative vectors differ in
                // direction and length, so the path bends around the center instead of running
                // straight.
                centerPos -= centerRandomOffset;

                Vector3 startRelCenter = startPos - centerPos;
                Vector3 endRelCenter = targetPos - centerPos;

                // Slerp works on vectors relative to the center and blends their direction and
                // length; the next line adds centerPos back to get a world position. process uses
                // pastTime before this frame's increment, so the first moving frame sits at the
                // start.
                transform.position = Vector3.Slerp(startRelCenter, endRelCenter, process);
                transform.position += centerPos;

                pastTime += Time.deltaTime;

                // Once elapsed time passes the duration, moveFlag is cleared so the position stops
                // updating.
                if (pastTime > time)
                {
                    pastTime = 0;
                    moveFlag = false;
                    GameAudio.PlayByName("按键/豆豆");
                    StartCoroutine(DestroySelf());
                }
            }
        }

        IEnumerator MoveDelaySeconds(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            moveFlag = true;
        }

        IEnumerator DestroySelf()
        {
            // Running coroutines are stopped before the object is destroyed.
            StopAllCoroutines();
            Destroy(gameObject);
            yield return null;
        }
    }
}
