/*
 * Animates an outline color that ping-pongs between two colors every frame while an ActorProxy is
 * bound. Each step is pushed through ApplyFilter, and OnProcessRenderer writes it to the outline
 * shader property only when the filter is visible and enabled.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Media.Actor;
using ME.Utils;

namespace ME.Media.Fx {

    public class OutlineFilter : MonoBehaviour, IRendererFilter {

        public float speed = 3f;
        private Color _color1 = Color.white;

        /// <summary>
        /// The two colors swap at the end of every fade, so _swaped records which field currently
        /// holds the base color. This property reads and writes that field.
        /// </summary>
        public Color colorBase {
            get {
                return _swaped ? _color2 : _color1;
            }
            set {
                if (_swaped) {
                    _color2 = value;
                }
                else {
                    _color1 = value;
                }
            }
        }

        public bool IsVisible() {
            return _visible;
        }

        public void SetVisible(bool visible) {
            _visible = visible;
            // Only hiding forces an immediate reapply. Showing waits for the next Update, which
            // reapplies every frame anyway.
            if (this.enabled && !_visible && _actorProxy != null) {
                _actorProxy.ApplyFilter(this);
            }
        }

        /// <summary>
        /// Adds this filter to the given proxy. Update animates only while a proxy is set.
        /// </summary>
        public void Bind(ActorProxy actorProxy) {
            _actorProxy = actorProxy;
            if (_actorProxy != null) {
                _actorProxy.AddFilter(this);
            }
        }

        /// <summary>
        /// Replaces the non-base color and restarts the fade, so the next step goes from the base
        /// color toward the new one.
        /// </summary>
        public void Reset(Color to) {
            if (_swaped) _color1 = to; else _color2 = to;
            _lerp = 0f;
        }

        void Update() {
            if (_actorProxy != null) {
                // With speed 3 each fade lasts 1/3 s. When _lerp reaches 1 the endpoints swap and
                // _lerp restarts, giving base to other to base without a break.
                _lerp += Time.deltaTime * speed;
                if (_lerp >= 1f) {
                    Color temp = _color1;
                    _color1 = _color2;
                    _color2 = temp;
                    _lerp = 0f;
                    _swaped = !_swaped;
                }
                _colorN = Color.Lerp(_color1, _color2, _lerp);
                _actorProxy.ApplyFilter(this);
            }
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            if (_visible && this.enabled) {
                slot.SetColor(ME.Utils.ShaderEx.OutlineColorID, _colorN);
            }
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }

        #region internal vars

        private ActorProxy _actorProxy;
        private float _lerp;
        private bool _visible;
        private bool _swaped;
        private Color _color2;
        private Color _colorN;

        #endregion
    }
}
