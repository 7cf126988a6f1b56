/*
 * Highlights one target Transform for a tutorial step by pulsing its Graphic colour and placing a
 * TutorialUIMask over it. Awake adds the mask to a child found by name. SetTarget moves the
 * highlight to a new target, and Update keeps the mask on the target's position each frame.
 * OnClick hides the highlight, restores the colour and fires clickHandler once.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Utils;

namespace ME.UI {
    public class TutorialUIHighlight : MonoBehaviour {
        private Transform _target;
        private UguiTweenColor _tweener;
        private TutorialUIMask _mask;
        private Graphic _graphic;
        private Color _originalColor = Color.white;


        public event System.EventHandler clickHandler;

        void Awake() {
            var trans = TransformEx.Find(transform, "点击区域");
            if(trans != null)
                _mask = trans.gameObject.AddComponent<TutorialUIMask>();
        }

        void Update() {
            if(_mask == null)
                return;
            _mask.SetPosition(_target.position);
        }

        public void SetTarget(Transform target) {
            if (target == null)
                return;
            _target = target;
            // The previous tween is removed and the previous graphic's colour restored before
            // switching, so only one target pulses at a time.
            if(_tweener != null)
                DestroyImmediate(_tweener);
            if(_graphic != null)
                _graphic.color = _originalColor;
            // If the new target has no Graphic, _originalColor keeps its old value, and that value
            // becomes the tween's start colour.
            _graphic = _target.gameObject.GetComponent<Graphic>();
            if(_graphic != null) {
                _originalColor = _graphic.color;
            }
            // Each call replaces the previous tween; the current one is removed in OnClick.
            _tweener = _target.gameObject.AddComponent<UguiTweenColor>();
            _tweener.from = _originalColor;
            // Color32 channels run from 0 to 255, so this is an almost black, opaque colour; with
            // PingPong and 0.3 s the target swings between it and its original colour.
            _tweener.to = new Color32(1, 1, 1, 255);
            _tweener.duration = 0.3f;
            _tweener.style = UITweener.Style.PingPong;
           if(_mask != null)
                _mask.SetPosition(_target.position);
        }

        public void OnClick() {
            this.gameObject.SetActive(false);
            DestroyImmediate(_tweener);
            if(_graphic != null)
                _graphic.color = _originalColor;

            if (clickHandler != null) {
                clickHandler.Invoke(null, System.EventArgs.Empty);
                // The handler list is cleared after the call, so subscribers run once per click
                // and must subscribe again for the next step.
                clickHandler = null;
            }
        }
    }
}
