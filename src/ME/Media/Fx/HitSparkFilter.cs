/*
 * Drives a flashing additive color on an actor's renderers. Blink and Highlight start coroutines
 * that animate one color, _colorN, and after each step ask the bound ActorProxy to apply this
 * filter. OnProcessRenderer then writes that color to the AddColor shader property. Highlight
 * takes priority: an active highlight makes Blink return early, and a highlight stops any running
 * blink once its delay ends. Bind must come first, because with no proxy neither effect starts.
 */
using UnityEngine;
using System.Collections;
using ME.Assets.Proxy;
using ME.Media.Actor;
using ME.Utils;

namespace ME.Media.Fx {

    public class HitSparkFilter : MonoBehaviour, IRendererFilter {

        /// <summary>
        /// When a proxy is bound, changing visibility cancels any running blink or highlight and
        /// pushes black, so a flash is never resumed halfway.
        /// </summary>
        public void SetVisible(bool visible) {
            _visible = visible;
            _StopAll();
        }

        /// <summary>
        /// Moves the filter from the old proxy to the new one. Binding the same proxy again does
        /// nothing, so the filter is not added twice. Passing null just detaches it.
        /// </summary>
        public void Bind(ActorProxy actorProxy) {
            if (_actorProxy != actorProxy) {
                if (_actorProxy != null)
                    _actorProxy.RemoveFilter(this);
                _actorProxy = actorProxy;
                if (_actorProxy != null) {
                    _actorProxy.AddFilter(this);
                }
            }
        }

        /// <summary>
        /// If a blink is already running, the new values are picked up by that coroutine rather
        /// than starting a second one. Each fade takes 1/speed seconds, so speed 4 gives 0.25 s.
        /// </summary>
        public void Blink(int count, float speed, Color to) {
            if (_isHighlight || _actorProxy == null) {
                return;
            }
            _blink_color1 = Color.black;
            _blink_color2 = to;
            // Count is the number of fades. With 3 the color goes black to target, back to black,
            // then up again, then snaps to black. A count of 0 or less never reaches exactly 0 on
            // decrement, so the blink runs until a highlight or _StopAll ends it.
            _blink_count = count;
            _blink_speed = speed;
            _blink_pos = 0f;
            if (!_isBlink) {
                _isBlink = true;
                StartCoroutine("_Blink");
            }
        }

        /// <summary>
        /// Resets every parameter and restarts the highlight coroutine from its beginning, whether
        /// or not one was running.
        /// </summary>
        public void Highlight(float time, float delay, float speed, Color to) {
            if (_actorProxy == null) {
                return;
            }
            _highlight_color1 = Color.black;
            _highlight_color2 = to;
            _highlight_speed = speed;
            _highlight_delay = delay;
            _highlight_time = time;
            _highlight_pos = 0f;
            if (_isHighlight) {
                StopCoroutine("_Highlight");
                StartCoroutine("_Highlight");
            }
            else {
                StopCoroutine("_Highlight");
                StartCoroutine("_Highlight");
            }
        }

        private void _StopAll() {
            if (_actorProxy == null) {
                return;
            }
            // Stops both coroutines at once and applies black, clearing the flags so a new Blink
            // or Highlight can start.
            StopAllCoroutines();
            _isHighlight = false;
            _isBlink = false;
            _colorN = Color.black;
            _actorProxy.ApplyFilter(this);
        }

        /// <summary>
        /// Runs in four phases: wait out the delay, fade from black toward the target at speed per
        /// second, hold for time seconds, then fade back to black. For example, delay 0.5, speed 2
        /// and time 1 take about 0.5 + 0.5 + 1 + 0.5 = 2.5 seconds.
        /// </summary>
        IEnumerator _Highlight() {

            while (_highlight_delay > 0f) {
                _highlight_delay -= Time.deltaTime;
                yield return 1;
            }

            // From this point on the highlight owns _colorN. A blink is stopped here, and the
            // _isHighlight flag also makes Blink refuse to start.
            if (_isBlink) {
                _isBlink = false;
                StopCoroutine("_Blink");
            }

            _isHighlight = true;

            while (true) {
                _highlight_pos += (Time.deltaTime * _highlight_speed);
                if (_highlight_pos >= 1f) {
                    _highlight_pos = 1;
                    break;
                }

                _colorN = Color.Lerp(_highlight_color1, _highlight_color2, _highlight_pos);

                if (_actorProxy != null) {
                    _actorProxy.ApplyFilter(this);
                }

                yield return 1;
            }

            while (true) {
                _highlight_time -= Time.deltaTime;
                if (_highlight_time <= 0f) break;
                yield return 1;
            }

            // The fade-out reuses the position the fade-in left at 1. At 0 it clears the flag and
            // applies black so no tint is left behind.
            while (true) {
                _highlight_pos -= (Time.deltaTime * _highlight_speed);
                if (_highlight_pos <= 0) {
                    _isHighlight = false;
                    _colorN = Color.black;
                    if (_actorProxy != null) {
                        _actorProxy.ApplyFilter(this);
                    }
                    break;
                }
                _colorN = Color.Lerp(_highlight_color1, _highlight_color2, _highlight_pos);
                if (_actorProxy != null) {
                    _actorProxy.ApplyFilter(this);
                }
                yield return 1;
            }
        }

        /// <summary>
        /// Ends early if the proxy is unbound or a highlight has begun. In that case only the flag
        /// is cleared, because the highlight now drives the color.
        /// </summary>
        IEnumerator _Blink() {
            while (_actorProxy != null) {
                if (_isHighlight) break;
                float deltaTime = Time.deltaTime;
                _blink_pos += deltaTime * _blink_speed;
                if (_blink_pos >= 1f) {
                    _blink_count--;
                    if (_blink_count == 0) {
                        _blink_pos = 1f;
                        _isBlink = false;
                        _colorN = Color.black;
                        _actorProxy.ApplyFilter(this);
                        yield break;
                    }
                    else {
                        // Swapping the endpoints and resetting progress makes the next fade run in
                        // the opposite direction.
                        Color temp = _blink_color1;
                        _blink_color1 = _blink_color2;
                        _blink_color2 = temp;
                        _blink_pos = 0f;
                    }
                }
                _colorN = Color.Lerp(_blink_color1, _blink_color2, _blink_pos);
                _actorProxy.ApplyFilter(this);
                yield return 1;
            }
            _isBlink = false;
        }

        /// <summary>
        /// Writes black whenever the component is disabled or hidden, so a stale flash color does
        /// not stay on the material.
        /// </summary>
        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            if (this.enabled && _visible) {
                slot.SetColor(ME.Utils.ShaderEx.AddColorID, _colorN);
            }
            else {
                slot.SetColor(ME.Utils.ShaderEx.AddColorID, Color.black);
            }
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }

        #region internal vars

        private ActorProxy _actorProxy;

        private bool _visible;
        /// <summary>
        /// The current additive color, shared by both coroutines and read by OnProcessRenderer.
        /// Black means no effect.
        /// </summary>
        private Color _colorN;

        private int _blink_count;
        /// <summary>
        /// Progress of the current fade, from 0 to 1.
        /// </summary>
        private float _blink_pos;
        private float _blink_speed;
        private Color _blink_color1;
        private Color _blink_color2;
        private bool _isBlink;

        /// <summary>
        /// Rises from 0 to 1 during the fade-in and falls back to 0 during the fade-out.
        /// </summary>
        private float _highlight_pos;
        private float _highlight_speed;
        private Color _highlight_color1;
        private Color _highlight_color2;

        private float _highlight_delay;
        private float _highlight_time;
        private bool _isHighlight;

        #endregion
    }
}
