/*
 * Tweens a target's local position and scale between an "in" pose and an "out" pose, using real
 * time so the time scale has no effect. MoveIn and MoveOut record the start and end poses and the
 * start time, then enable the component. Update runs only while enabled: it eases toward the
 * target, snaps to it when the time is up, raises moveEndHandler and disables itself.
 */
using UnityEngine;

namespace ME.UI
{
    public class MoveInOutPosition : MonoBehaviour
    {
        public Transform target;
        public Vector3 inPosition;
        public Vector3 outPosition;
        public Vector3 inScale = Vector3.one;
        public Vector3 outScale = Vector3.one;
        public float moveTime;

        /// <summary>
        /// Finishing a move disables the component, and OnDisable clears this event, so a
        /// subscriber hears about only one move and must subscribe again for the next.
        /// </summary>
        public event System.Action moveEndHandler;

        float _delay;
        float _startTime;
        Vector3 _startPosition;
        Vector3 _targetPosition;
        Vector3 _startScale;
        Vector3 _targetScale;

        void Awake()
        {
            if (target == null)
            {
                // With no target assigned, the component moves its own transform.
                target = transform;
            }
        }

        void OnDisable()
        {
            moveEndHandler = null;
        }

        void Update()
        {
            float now = Time.realtimeSinceStartup;
            
            float t = now - _startTime - _delay;        // 时间比率
            // Quadratic ease-in. For example, with moveTime 0.5, 0.25 s after the delay gives
            // (0.5)^2 = 0.25. While the delay is still running, t stays 0 and the target holds its
            // start pose. Lerp clamps t to 1 once the time has passed.
            t = t > 0 ? Mathf.Pow(t / moveTime, 2) : 0;
            target.localPosition = Vector3.Lerp(_startPosition, _targetPosition, t);
            target.localScale = Vector3.Lerp(_startScale, _targetScale, t);

            // The raw elapsed time decides the finish, and the exact targets are then written so
            // no interpolation residue remains.
            if (now - _startTime - _delay >= moveTime)
            {
                target.localPosition = _targetPosition;
                target.localScale = _targetScale;

                if (moveEndHandler != null)
                {
                    moveEndHandler();
                }
                // Disabling stops Update and also runs OnDisable, which drops every handler just
                // raised.
                enabled = false;
            }
        }

        /// <summary>
        /// These shorter overloads animate, with no delay.
        /// </summary>
        public void MoveIn(bool fromStart = false)
        {
            MoveIn(fromStart, false, 0);
        }

        public void MoveIn(bool fromStart, bool immediate)
        {
            MoveIn(fromStart, immediate, 0);
        }

        public void MoveIn(bool fromStart, bool immediate, float delay)
        {
            _delay = delay;
            // An immediate move sets only the position. Scale is left unchanged, and
            // moveEndHandler is not raised.
            if (immediate)
            {
                target.localPosition = inPosition;
                enabled = false;
            }
            else
            {
                _startTime = Time.realtimeSinceStartup;
                // With fromStart, the move always begins from the out pose. Otherwise it continues
                // from wherever the target is now, so a MoveIn that interrupts a half-finished
                // MoveOut starts from that midpoint.
                _startPosition = fromStart ? outPosition : target.localPosition;
                _targetPosition = inPosition;
                // The start pose is applied at once, so no frame shows the old pose before the
                // first Update.
                target.localPosition = _startPosition;

                _startScale = fromStart ? outScale : target.localScale;
                _targetScale = inScale;
                target.localScale = _startScale;

                enabled = true;
            }
        }

        public void MoveOut(bool fromStart = false)
        {
            MoveOut(fromStart, false, 0);
        }

        public void MoveOut(bool fromStart, bool immediate)
        {
            MoveOut(fromStart, immediate, 0);
        }

        /// <summary>
        /// This mirrors MoveIn, with the in and out poses swapped.
        /// </summary>
        public void MoveOut(bool fromStart, bool immediate, float delay)
        {
            _delay = delay;
            if (immediate)
            {
                target.localPosition = outPosition;
                enabled = false;
            }
            else
            {
                _startTime = Time.realtimeSinceStartup;
                _startPosition = fromStart ? inPosition : target.localPosition;
                _targetPosition = outPosition;
                target.localPosition = _startPosition;

                _startScale = fromStart ? inScale : target.localScale;
                _targetScale = outScale;
                target.localScale = _startScale;

                enabled = true;
            }
        }
    }
}
