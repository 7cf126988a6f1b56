using System.Collections;
using UnityEngine;

namespace ME.Media.Fx
{
    /// <summary>
    /// Slows game time for a moment: after delay the time scale falls to scale over speed
    /// seconds, stays there for stay seconds and comes back over restore seconds. Timing is in
    /// real time, so the slowdown does not stretch itself.
    /// </summary>
    public class TimeFreeze : MonoBehaviour
    {
        private float _restore;
        private float _scale;
        private float _speed;
        private float _stay;
        private float _delay;
        private bool _running;

        /// <summary>
        /// One freeze per host: a new call restarts it from full speed.
        /// </summary>
        public static TimeFreeze Setup(GameObject host, float restore, float scale, float speed, float stay, float delay)
        {
            if (host == null)
            {
                return null;
            }
            var freeze = host.GetComponent<TimeFreeze>();
            if (freeze == null) freeze = host.AddComponent<TimeFreeze>();
            freeze._restore = restore;
            freeze._scale = scale;
            freeze._speed = speed;
            freeze._stay = stay;
            freeze._delay = delay;
            freeze.StopAllCoroutines();
            freeze.StartCoroutine(freeze._Run());
            return freeze;
        }

        private IEnumerator _Run()
        {
            _running = true;
            GameTime.SetTimeScaleByRadio(1f);

            float t = 0f;
            while (t < _delay)
            {
                yield return null;
                t += Time.unscaledDeltaTime;
            }

            yield return _Ramp(1f, _scale, _speed);

            t = 0f;
            while (t < _stay)
            {
                yield return null;
                t += Time.unscaledDeltaTime;
            }

            yield return _Ramp(_scale, 1f, _restore);
            _running = false;
        }

        private IEnumerator _Ramp(float from, float to, float duration)
        {
            float t = 0f;
            while (t < duration)
            {
                GameTime.SetTimeScaleByRadio(Mathf.Lerp(from, to, t / duration));
                yield return null;
                t += Time.unscaledDeltaTime;
            }
            GameTime.SetTimeScaleByRadio(to);
        }

        void OnDestroy()
        {
            if (_running)
            {
                _running = false;
                GameTime.SetTimeScaleByRadio(1f);
            }
        }
    }
}
