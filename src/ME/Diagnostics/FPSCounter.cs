/*
 * Counts frames in each Unity update and, once per interval of real time, turns the count into a
 * whole frames-per-second value in fps. FPSChanged is raised only when that value differs from the
 * last one published.
 */
using System;
using UnityEngine;

namespace ME.Diagnostics {
    public class FPSCounter : MonoBehaviour {
        [NonSerialized] public int fps;

        [Range(0.1f, 30f)]
        public float interval = 1f;

        private int _fps;

        /// <summary>
        /// Deadline in real time for the current window; the window opened at _nextTime - interval.
        /// </summary>
        private float _nextTime;

        private int _frames;

        public event EventHandler FPSChanged;

        private void Start() {
            _nextTime = Time.realtimeSinceStartup + interval;
        }

        private void Update() {
            var time = Time.realtimeSinceStartup;
            ++_frames;
            if (time > _nextTime) {
                // The divisor is the time since the window opened, overshoot included. For
                // example, interval 1, 60 frames and an update at 0.02 s past the deadline give 60
                // / 1.02, which truncates to 58.
                fps = (int) (_frames / (time - _nextTime + interval));
                _nextTime = time + interval;
                _frames = 0;

                if (_fps != fps) {
                    _fps = fps;
                    if (this.FPSChanged != null) {
                        this.FPSChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
