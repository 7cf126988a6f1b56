/*
 * Tutorial hint that animates a finger dragging between two scene positions and relays real drag
 * input to EventFallback. SetTarget stores the two points, the camera and the current scene. Each
 * Update maps both points onto the scene, projects them to screen space and then into the 2D
 * camera's world, and places the finger along a one-second loop. Beginning a drag hides the target
 * and mask; ending it restores them and calls the inherited OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ME.UI {
    public class TutorialUIDrag3D : TutorialUIClick, IDragHandler, IBeginDragHandler, IEndDragHandler {
        /// <summary>
        /// Replaces the inherited visibility with a flag that is false only while a drag is in
        /// progress, between OnBeginDrag and OnEndDrag.
        /// </summary>
        protected override bool targetVisible { get {
                return _targetVisible;
            } }

        private Camera _targetCamera;
        private Vector3 _from, _to;
        private Vector3 _fromScreenPoint, _toScreenPoint;

        private Vector3 _fromPos3d = Vector3.zero, _fromNorm3d = Vector3.zero, _toPos3d = Vector3.zero, _toNorm3d = Vector3.zero;

        private bool _targetVisible = true;

        private ME.Scene.PlanetScene _scene;

        private TweenScale _fingerScale;
        private Transform _finger;
        private FrameAnimation _frameAnimation;
        private Button _button;

        private float _interval = 1;
        private float _elapsedTime = 0;

        protected override void Awake() {
            base.Awake();
            _fingerScale = GetComponentInChildren<TweenScale>();
            _frameAnimation = GetComponentInChildren<FrameAnimation>();
            _button = GetComponentInChildren<Button>();
        }

        /// <summary>
        /// While enabled, the finger's TweenScale is stopped at its end scale so Update can drive
        /// the scale itself, and the child frame animation and button are hidden; OnDisable undoes
        /// all three.
        /// </summary>
        void OnEnable() {
            if (_fingerScale != null) {
                _fingerScale.enabled = false;
                _fingerScale.transform.localScale = _fingerScale.to;
                _finger = _fingerScale.transform;
            }
            if(_frameAnimation != null) {
                _frameAnimation.gameObject.SetActive(false);
            }
            if(_button != null) {
                _button.gameObject.SetActive(false);
            }
        }

        void OnDisable() {
            if (_fingerScale != null) {
                _fingerScale.enabled = true;
            }
            if(_frameAnimation != null) {
                _frameAnimation.gameObject.SetActive(true);
            }
            if(_button != null) {
                _button.gameObject.SetActive(true);
            }
        }

        void Update() {
            if (_targetCamera == null)
                return;
            if (_scene == null)
                return;
            if (_finger == null)
                return;
            // The finger moves only when both points translate onto the scene. If either fails,
            // the finger keeps its last position, but the loop timer below still advances.
            if(_scene.TranslatePosition(_scene.grid.Wrap2d(_from), ref _fromPos3d, ref _fromNorm3d) && _scene.TranslatePosition(_scene.grid.Wrap2d(_to), ref _toPos3d, ref _toNorm3d)) {
                _fromScreenPoint = _targetCamera.WorldToScreenPoint(_fromPos3d);
                // Both screen points get the same fixed z of -50 before cam2d converts them, so
                // the two ends sit at one depth.
                _fromScreenPoint.z = -50;

                _toScreenPoint = _targetCamera.WorldToScreenPoint(_toPos3d);
                _toScreenPoint.z = -50;

                // norm is the phase within the loop. Example with the one-second interval: at 1.65
                // s norm is 0.65, which falls in the sliding band, and (0.65 - 0.5) / 0.3 = 0.5
                // puts the finger halfway between the points.
                float norm = (_elapsedTime % _interval) / _interval;
                // Bands: up to 0.3 the finger shrinks from scale 2 to 1 at the start point, up to
                // 0.5 it rests there, up to 0.8 it slides to the end point, then it rests at the
                // end. Scale is set only in the first band, so it stays at 1 afterwards.
                if(norm < 0.3f) {
                    _finger.localScale = Vector3.one * Mathf.Lerp(2, 1, norm / 0.3f);
                    SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_fromScreenPoint));
                }else if(norm < 0.5f) {
                    SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_fromScreenPoint));
                }else if(norm < 0.8f) {
                    SetPosition(Vector3.Lerp(GameInstance.cam2d.ScreenToWorldPoint(_fromScreenPoint), GameInstance.cam2d.ScreenToWorldPoint(_toScreenPoint), (norm - 0.5f) / 0.3f));
                }else {
                    SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_toScreenPoint));
                }
                UpdateVisible();
            }
            _elapsedTime += Time.deltaTime;
        }

        public void SetTarget(Vector3 from, Vector3 to, Camera targetCamera) {
            if (targetCamera == null)
                return;
            _from = from;
            _to = to;
            _targetCamera = targetCamera;
            _scene = GameStory.GetScene();
            // Calling Update at once positions the finger before the next frame, and it also adds
            // one deltaTime to the loop timer.
            Update();
        }

        public void OnDrag(PointerEventData eventData) {
            // Each drag callback is relayed by SendMessage under the names OnDrag, OnDragStart and
            // OnDragEnd, so drags on this overlay still reach the fallback receiver.
            if(EventFallback.fallback != null)
                EventFallback.instance.SendMessage("OnDrag", eventData, SendMessageOptions.DontRequireReceiver);
        }

        public void OnBeginDrag(PointerEventData eventData) {
            if(EventFallback.fallback != null)
                EventFallback.instance.SendMessage("OnDragStart", eventData, SendMessageOptions.DontRequireReceiver);
            _targetVisible = false;
            _mask.gameObject.SetActive(false);
        }

        public void OnEndDrag(PointerEventData eventData) {
            if(EventFallback.fallback != null)
                EventFallback.instance.SendMessage("OnDragEnd", eventData, SendMessageOptions.DontRequireReceiver);
            _targetVisible = true;
            UpdateVisible();
            _mask.gameObject.SetActive(true);
            // Releasing the drag counts as the tutorial click.
            OnClick();
        }
    }
}
