/*
 * Animates a mask Image. After each enable, Update shrinks a range from 1000 to 100 and then fades
 * the colour's alpha from 0.8 to 0. SetPosition writes the position and range into the material's
 * _Position vector and shows the Image.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Utils;

namespace ME.UI {
    public class TutorialUIMask : MonoBehaviour {
        public Image image;

        float _elapsedTime;
        float _fromRange = 1000, _toRange = 100;
        Color _fromColor = new Color(1, 1, 1, 0.8f), _toColor = new Color(1, 1, 1, 0);
        float _currentRange = 1000;

        float _scaleDuration = 0.5f;
        float _waitDuration = 0.5f;
        float _alphaDuration = 0.5f;

        readonly int material_position = Shader.PropertyToID("_Position");

        void OnEnable() {
            if(image == null)
                image = GetComponent<Image>();
            // Without an Image the component removes itself at once, because every later step
            // writes to image.
            if(image == null) {
                DestroyImmediate(this);
                return;
            }
            // The Image stays hidden until a SetPosition call supplies a position, and the
            // timeline restarts on each enable.
            image.enabled = false;
            _elapsedTime = 0;
        }

        void Update() {
            if(_elapsedTime >= _scaleDuration) {
                _currentRange = _toRange;
            }
            // Timeline: 0.5 s shrink, 0.5 s wait, 0.5 s fade. After 1.5 s the colour is fixed at
            // fully transparent and the timer stops advancing.
            if(_elapsedTime >= _scaleDuration + _alphaDuration + _waitDuration) {
                image.color = _toColor;
                return;
            }
            _currentRange = Mathf.Lerp(_fromRange, _toRange, _elapsedTime / _scaleDuration);
            // Lerp clamps its factor, so alpha stays at 0.8 through the shrink and the wait.
            // Example: at 0.25 s the range is 550 and the colour factor is -1.5, clamped to 0; at
            // 1.25 s the factor is 0.5, giving alpha 0.4.
            image.color = Color.Lerp(_fromColor, _toColor, (_elapsedTime - _scaleDuration - _waitDuration) / _alphaDuration);
            // Unscaled time keeps the animation running while the game's time scale is zero.
            _elapsedTime += Time.unscaledDeltaTime;
        }

        public void SetPosition(Vector2 position) {
            // Uses the range reached so far, so a mask positioned every frame follows the shrink.
            SetPosition(position, _currentRange);
        }

        public void SetPosition(Vector2 position, float range) {
            image.material.SetVector(material_position, new Vector4(position.x, position.y, range, 0));
            image.enabled = true;
        }
    }
}
