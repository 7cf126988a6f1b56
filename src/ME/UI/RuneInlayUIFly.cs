/*
 * Moves a UI object from one point to another over a set duration after a delay, bending its path
 * sideways at random. It then snaps to the end, disables itself and can notify a receiver by
 * SendMessage. Begin sets up the motion and enables the component, and Update drives it by
 * GameTime.realtime.
 */
using System;
using UnityEngine;

namespace ME.UI
{
    public class RuneInlayUIFly : MonoBehaviour
    {
        private void Update()
        {
            this._currentTime = GameTime.realtime;
            // Elapsed time counts from Begin minus the delay, so nothing moves until the delay has
            // passed.
            float elapsed = this._currentTime - this._startTime - this._delay;
            if (elapsed < 0f)
            {
                return;
            }
            if (elapsed < this._duration)
            {
                // The constant speed covers from-to within the duration, while addSpeed and
                // acceleration add a sideways arc that returns to zero: at t = d the extra term is
                // addSpeed·d − addSpeed·d = 0. The arc is widest at half the duration, at a
                // quarter of the random value, so a roll of 400 bows the path 100 units along x.
                base.transform.position = this._from + (this._speed + this._addSpeed) * elapsed + 0.5f * this._acceleration * elapsed * elapsed;
                return;
            }
            base.transform.position = this._to;
            // Disabling stops Update, so the finish message goes out once with this flyer as its
            // argument; a receiver without the method is ignored.
            base.enabled = false;
            if (this.eventReceiver != null && !string.IsNullOrEmpty(this.callWhenFinished))
            {
                this.eventReceiver.SendMessage(this.callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void Begin(Vector3 from, Vector3 to, float duration, float delay)
        {
            this._from = from;
            this._to = to;
            this._duration = duration;
            this._delay = delay;
            this._startTime = GameTime.realtime;
            this._currentTime = this._startTime;
            base.transform.position = from;
            this._speed = (this._to - this._from) / this._duration;
            // Only x gets the random sideways speed, between −500 and 500 divided by the duration.
            this._addSpeed = new Vector3(UnityEngine.Random.Range(-500f, 500f) / this._duration, 0f, 0f);
            this._acceleration = -this._addSpeed / this._duration * 2f;
            base.enabled = true;
        }

        public GameObject eventReceiver;

        public string callWhenFinished;

        private Vector3 _from;

        private Vector3 _to;

        private float _duration;

        private float _delay;

        private float _startTime;

        private float _currentTime;

        private Vector3 _speed;

        private Vector3 _addSpeed;

        private Vector3 _acceleration;
    }
}
