/*
 * Provides the prompt components that TutorialUI puts on pooled click objects, plus the tutorial
 * dialog box. The abstract base finds its button, canvas group, hint text and mask on Awake,
 * counts other UI frames opening and closing through UIManager events, and shows the prompt only
 * while the target is visible and no such frame is open. Each subclass tracks one kind of target
 * every frame, projecting 3D targets from the target camera to screen space and then into the 2D
 * camera's world space. On click it forwards a synthetic left-click pointer event toward the
 * target, hides itself and fires clickHandler once; a missing target hides it and fires
 * loseTargetHandler once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ME.Guide;
using _Entity = ME.Entity;
using _Scene = ME.Scene;
using _Media = ME.Media;
using _Utils = ME.Utils;

namespace ME.UI {
    #region TutorialUIClick 基类
    public abstract class TutorialUIClick : MonoBehaviour {
        #region 事件
        /// <summary>
        /// Fired at most once per subscription: OnClick clears it after invoking.
        /// </summary>
        public event EventHandler clickHandler;
        /// <summary>
        /// Fired at most once per subscription: LoseTarget clears it after invoking.
        /// </summary>
        public event EventHandler loseTargetHandler;
        #endregion

        protected CanvasGroup _canvasGroup;  // 引导的 canvas
        protected Text _hintText;
        protected TutorialUIMask _mask;

        /// <summary>
        /// Number of counted UI frames currently open; the prompt stays hidden while it is above
        /// zero, and it never drops below zero.
        /// </summary>
        protected int _uiOpenCount;

        #region 抽象方法
        // 目标是否可显示
        protected abstract bool targetVisible { get; }
        #endregion

        #region MonoBehaviour 方法
        /// <summary>
        /// Each part is searched in children and the first found is taken, so the prefab's layout
        /// decides which Button, CanvasGroup, Text and mask this prompt uses.
        /// </summary>
        protected virtual void Awake() {
            var btn = this.GetComponentInChildren<Button>();
            if(btn != null) {
                btn.onClick.AddListener(OnClick);
            }
            _canvasGroup = this.GetComponentInChildren<CanvasGroup>();
            _hintText = this.GetComponentInChildren<Text>();

            _mask = this.GetComponentInChildren<TutorialUIMask>();
        }

        /// <summary>
        /// OnDestroy removes the same two handlers, which matters because TutorialUI destroys this
        /// component whenever it reuses the pooled object.
        /// </summary>
        protected virtual void Start() {
            UIManager.RegisterEvt("OnReady", this.OnUIOpen, false);
            UIManager.RegisterEvt("OnDestroy", this.OnUIClose, false);
        }

        protected virtual void OnDestroy() {
            UIManager.UnregisterEvt("OnReady", this.OnUIOpen);
            UIManager.UnregisterEvt("OnDestroy", this.OnUIClose);
        }
        #endregion

        #region 事件回调
        /// <summary>
        /// Proxy frames and the three named frames listed are ignored; any other frame opening
        /// hides the prompt. For example, one frame opens: count 1, hidden; it closes: count 0,
        /// shown again if the target is visible.
        /// </summary>
        private void OnUIOpen(object name, object frame) {
            if(frame is UIProxy) {
                return;
            }
            if(object.Equals(name, "主界面") || object.Equals(name, "战斗界面") || object.Equals(name, "引导界面")) {
                return;
            }

            _uiOpenCount++;
            this.UpdateVisible();
        }

        /// <summary>
        /// Uses the same filter as OnUIOpen so the count stays balanced. A close with no counted
        /// open leaves the count at zero.
        /// </summary>
        private void OnUIClose(object name, object frame) {
            if(frame is UIProxy) {
                return;
            }
            if(object.Equals(name, "主界面") || object.Equals(name, "战斗界面") || object.Equals(name, "引导界面")) {
                return;
            }

            if(_uiOpenCount > 0) {
                _uiOpenCount--;
            }
            this.UpdateVisible();
        }
        #endregion

        public virtual void SetHint(string hint) {
            if(_hintText != null) {
                _hintText.text = hint;
            }
        }

        public virtual void SetHintOffset(Vector3 offset) {
            if(_hintText != null) {
                // The hint sits 36 units above the prompt centre before the offset; an offset of
                // (10, -6, 0) gives a local position of (10, 30, 0).
                _hintText.transform.localPosition = new Vector3(0, 36, 0) + offset;
            }
        }

        /// <summary>
        /// Hides the object first so the pool treats it as free, then fires clickHandler and clears
        /// it so a repeated click cannot rerun the callback; loseTargetHandler stays subscribed.
        /// </summary>
        public virtual void OnClick() {
            this.gameObject.SetActive(false);
            if(this.clickHandler != null) {
                this.clickHandler(null, EventArgs.Empty);
                this.clickHandler = null;
            }
        }

        /// <summary>
        /// The position is in the 2D camera's world space; the mask follows only while TutorialUI's
        /// block-input image is active.
        /// </summary>
        protected void SetPosition(Vector3 position) {
            _canvasGroup.transform.position = position;
            if(_mask != null && TutorialUI.blockInputState) {
                _mask.SetPosition(position);
            }
        }

        /// <summary>
        /// Raycast blocking and interactivity are turned off along with alpha, so a hidden prompt
        /// does not catch clicks meant for the UI beneath it.
        /// </summary>
        protected void UpdateVisible() {
            var visible = targetVisible && _uiOpenCount == 0;
            if(_canvasGroup != null) {
                _canvasGroup.alpha = visible ? 1 : 0;
                _canvasGroup.blocksRaycasts = visible;
                _canvasGroup.interactable = visible;
            }
        }

        /// <summary>
        /// Hides the object so the pool can reuse it, then fires loseTargetHandler and clears it so
        /// it runs once.
        /// </summary>
        protected virtual void LoseTarget() {
            this.gameObject.SetActive(false);
            if(this.loseTargetHandler != null) {
                this.loseTargetHandler(null, EventArgs.Empty);
                this.loseTargetHandler = null;
            }
        }
    }
    #endregion

    #region TutorialUIClick2D
    /// <summary>
    /// Follows a UI widget by copying its world position to the prompt each frame, with no camera
    /// projection.
    /// </summary>
    public class TutorialUIClick2D : TutorialUIClick {

        private Transform _target;

        #region Override
        protected override bool targetVisible {
            get {
                return _target != null ? _target.gameObject.activeInHierarchy : false;
            }
        }
        #endregion


        #region MonoBehaviour 方法
        void Update() {
            // Unity's null check is true once the widget is destroyed, so a closed widget ends the
            // prompt through LoseTarget; it is also true if SetTarget rejected a null target.
            if(_target == null) {
                this.LoseTarget();
                return;
            }
            this.SetPosition(_target.position);
            this.UpdateVisible();
        }
        #endregion

        public void SetTarget(Transform target) {
            if(target == null) {
                return;
            }
            _target = target;
            // Calling Update here places the prompt on this frame instead of waiting for the next
            // Update.
            this.Update();
        }

        /// <summary>
        /// Passes the click on to the widget: the first Selectable beneath it gets OnPointerClick,
        /// or failing that the first EventTrigger, so the widget reacts as if clicked directly.
        /// DontRequireReceiver keeps SendMessage from reporting an error when nothing handles it.
        /// The event position is the prompt's own transform position.
        /// </summary>
        public override void OnClick() {
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.button = PointerEventData.InputButton.Left;
            ped.clickCount = 1;
            ped.position = transform.position;

            var between = _target.GetComponentInChildren<Selectable>();
            if(between != null) {
                between.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            else {
                var eventTrigger = _target.GetComponentInChildren<EventTrigger>();
                if(eventTrigger != null) {
                    eventTrigger.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
                }
            }


            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIClick3D
    /// <summary>
    /// Points at a scene grid position rather than an object, so there is no target to lose and it
    /// always counts as visible.
    /// </summary>
    public class TutorialUIClick3D : TutorialUIClick {

        private Camera _targetCamera;

        private Vector3 _position, _screenPoint;
        private _Scene.PlanetScene _scene;

        /// <summary>
        /// Filled by TranslatePosition with the world point and surface normal for the grid
        /// position.
        /// </summary>
        private Vector3 _pos3d = Vector3.zero, _norm3d = Vector3.zero;

        #region Override
        protected override bool targetVisible {
            get {
                return true;
            }
        }
        #endregion


        #region MonoBehaviour 方法
        void Update() {
            if(_targetCamera == null) {
                return;
            }

            if(_scene == null) return;

            // The position is wrapped by the scene grid before translation; when TranslatePosition
            // returns false, the prompt keeps its last position and visibility.
            if(_scene.TranslatePosition(_scene.grid.Wrap2d(_position), ref _pos3d, ref _norm3d)) {
                _screenPoint = _targetCamera.WorldToScreenPoint(_pos3d);
                // The world point is projected through the 3D camera, and z is set to -50 as the
                // depth ScreenToWorldPoint uses when mapping into the 2D camera's world space.
                _screenPoint.z = -50;
                this.SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_screenPoint));
                this.UpdateVisible();
            }
        }
        #endregion

        /// <summary>
        /// The scene is read once here; with a null camera nothing is stored and Update does
        /// nothing.
        /// </summary>
        public void SetTarget(Vector3 position, Camera targetCamera) {
            if(targetCamera == null) {
                return;
            }
            _position = position;
            _targetCamera = targetCamera;
            _scene = GameStory.GetScene();
            this.Update();
        }

        /// <summary>
        /// The click is replayed at the target's last screen point through EventFallback, only when
        /// EventFallback.fallback is set; the base call then hides the prompt and fires the
        /// callback either way.
        /// </summary>
        public override void OnClick() {
            if(EventFallback.fallback != null) {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.button = PointerEventData.InputButton.Left;
                ped.clickCount = 1;
                ped.pressPosition = _screenPoint;
                ped.position = _screenPoint;
                EventFallback.instance.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIClickBubble
    public class TutorialUIClickBubble : TutorialUIClick {
        private _Entity.PlanetSoldierBubble _bubble;
        private Camera _targetCamera;
        private Vector3 _screenPoint;

        // 目标是否可显示
        protected override bool targetVisible {
            get {
                // Visible only when the bubble and its owner exist and the owner's finalVisible is
                // true.
                return _bubble != null && _bubble.who != null ? _bubble.who.finalVisible : false;
            }
        }

        private void Update() {
            if(_bubble == null) {
                this.LoseTarget();
                return;
            }
            // A bubble without a transform keeps the prompt where it was and is not treated as
            // lost.
            if(_bubble.theTransform == null) {
                return;
            }

            if(_targetCamera == null) {
                return;
            }
            _screenPoint = _targetCamera.WorldToScreenPoint(_bubble.theTransform.position);
            _screenPoint.z = -50;
            this.SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_screenPoint));
            this.UpdateVisible();
        }

        public void SetTarget(_Entity.PlanetSoldierBubble bubble, Camera targetCamera) {
            if(targetCamera == null) {
                return;
            }
            _bubble = bubble;
            _targetCamera = targetCamera;
            this.Update();
        }

        public override void OnClick() {
            if(EventFallback.fallback != null) {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.button = PointerEventData.InputButton.Left;
                ped.clickCount = 1;
                ped.pressPosition = _screenPoint;
                ped.position = _screenPoint;
                EventFallback.instance.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIClickCollider
    /// <summary>
    /// Follows a scene object's transform, projected from the target camera into the 2D camera's
    /// space.
    /// </summary>
    public class TutorialUIClickCollider : TutorialUIClick {
        private Transform _target;
        private Camera _targetCamera;
        private Vector3 _screenPoint;


        #region Override
        protected override bool targetVisible {
            get {
                return _target != null ? _target.gameObject.activeInHierarchy : false;
            }
        }
        #endregion


        #region MonoBehaviour 方法
        void Update() {
            // Only the target is checked, because SetTarget stores the camera together with the
            // target and rejects either being null.
            if(_target == null) {
                this.LoseTarget();
                return;
            }

            _screenPoint = _targetCamera.WorldToScreenPoint(_target.position);
            _screenPoint.z = -50;
            this.SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_screenPoint));
            this.UpdateVisible();
        }
        #endregion

        public void SetTarget(Transform target, Camera targetCamera) {
            if(target == null) {
                return;
            }
            if(targetCamera == null) {
                return;
            }
            _target = target;
            _targetCamera = targetCamera;
            this.Update();
        }

        public override void OnClick() {
            if(EventFallback.fallback != null) {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.button = PointerEventData.InputButton.Left;
                ped.clickCount = 1;
                ped.pressPosition = _screenPoint;
                ped.position = _screenPoint;
                EventFallback.instance.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIClickConfirmBuild
    /// <summary>
    /// Follows the picker's confirm button; visibility depends only on counted UI frames, since the
    /// target always counts as visible.
    /// </summary>
    public class TutorialUIClickConfirmBuild : TutorialUIClick {
        private _Scene.PlanetPicker _picker;
        private Camera _targetCamera;
        private Vector3 _screenPoint;

        #region Override
        protected override bool targetVisible {
            get {
                return true;
            }
        }
        #endregion


        #region MonoBehaviour 方法
        void Update() {
            if(_picker == null) {
                this.LoseTarget();
                return;
            }
            // A picker without a confirm button keeps the prompt where it was and is not treated
            // as lost.
            if(_picker.buttonSure == null) {
                return;
            }
            if(_targetCamera == null) {
                return;
            }
            _screenPoint = _targetCamera.WorldToScreenPoint(_picker.buttonSure.transform.position);
            _screenPoint.z = -50;
            this.SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_screenPoint));
            this.UpdateVisible();
        }
        #endregion

        public void SetTarget(_Scene.PlanetPicker picker, Camera targetCamera) {
            if(targetCamera == null) {
                return;
            }
            _picker = picker;
            _targetCamera = targetCamera;
            this.Update();
        }

        public override void OnClick() {
            if(EventFallback.fallback != null) {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.button = PointerEventData.InputButton.Left;
                ped.clickCount = 1;
                ped.pressPosition = _screenPoint;
                ped.position = _screenPoint;
                EventFallback.instance.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIClickSoldier
    /// <summary>
    /// Follows a soldier's 3D position, shown only while the soldier's finalVisible is true.
    /// </summary>
    public class TutorialUIClickSoldier : TutorialUIClick {
        private _Entity.PlanetSoldier _soldeir;
        private Camera _targetCamera;
        private Vector3 _screenPoint;


        #region Override
        protected override bool targetVisible {
            get {
                return _soldeir != null ? _soldeir.finalVisible : false;
            }
        }
        #endregion

        #region MonoBehaviour 方法
        void Update() {
            if(_soldeir == null) {
                this.LoseTarget();
                return;
            }

            if(_targetCamera == null) {
                return;
            }
            _screenPoint = _targetCamera.WorldToScreenPoint(_soldeir.position3d);
            _screenPoint.z = -50;
            this.SetPosition(GameInstance.cam2d.ScreenToWorldPoint(_screenPoint));
            this.UpdateVisible();
        }
        #endregion

        public void SetTarget(_Entity.PlanetSoldier soldeir, Camera targetCamera) {
            if(targetCamera == null) {
                return;
            }
            _soldeir = soldeir;
            _targetCamera = targetCamera;
            this.Update();
        }

        public override void OnClick() {
            if(EventFallback.fallback != null) {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.button = PointerEventData.InputButton.Left;
                ped.clickCount = 1;
                ped.pressPosition = _screenPoint;
                ped.position = _screenPoint;
                EventFallback.instance.SendMessage("OnPointerClick", ped, SendMessageOptions.DontRequireReceiver);
            }
            base.OnClick();
        }
    }
    #endregion

    #region TutorialUIDialog
    /// <summary>
    /// A dialog box with two NPC portraits and a text line; clicks are ignored for half a second
    /// after SetDialog.
    /// </summary>
    public class TutorialUIDialog : MonoBehaviour {
        #region 组件
        public GameObject blockInputGo;
        public NPCScenarioItem leftNPC;
        public NPCScenarioItem rightNPC;
        public Text dialogText;
        #endregion
        #region 事件
        public event EventHandler clickHandler;

        #endregion
        private _Media.Actor.ActorProxy _actorProxy;

        /// <summary>
        /// Set false by SetDialog and true by the delayed CanBeClosed; OnClick ignores clicks while
        /// it is false.
        /// </summary>
        private bool _canBeClosed;

        #region 公有方法
        public void SetDialog(
            string name,
            string leftImageName,
            string rightImageName,
            string dialogContent,
            bool isLeft,
            bool isBlockInput) {

            // Turns the dialog's own input-blocking object on or off for this dialog.
            blockInputGo.SetActive(isBlockInput);

            // Both portraits get the same name with their own image; isLeft focuses the left
            // portrait and unfocuses the right one, and false does the reverse.
            leftNPC.SetNPCID(name, leftImageName);
            rightNPC.SetNPCID(name, rightImageName);

            dialogText.text = dialogContent;

            leftNPC.SetFocusOnState(isLeft);
            rightNPC.SetFocusOnState(!isLeft);

            _canBeClosed = false;
            // Invoke looks CanBeClosed up by name, so renaming that method would leave the dialog
            // unable to close by click.
            this.Invoke("CanBeClosed", 0.5f);
        }

        #endregion

        #region 方法

        /// <summary>
        /// Destroys the proxy's object at once and clears the field, so a second call does nothing.
        /// </summary>
        private void DestroyActorProxy() {
            if(_actorProxy != null) {
                GameObject.DestroyImmediate(_actorProxy.gameObject);
                _actorProxy = null;
            }
        }
        #endregion

        /// <summary>
        /// Unlike the click prompts, clickHandler is not cleared after firing, so it stays
        /// subscribed if the dialog is shown and clicked again.
        /// </summary>
        public virtual void OnClick() {
            if(_canBeClosed == false) {
                return;
            }
            this.gameObject.SetActive(false);
            if(this.clickHandler != null) {
                this.clickHandler(null, EventArgs.Empty);
            }
        }

        private void CanBeClosed() {
            _canBeClosed = true;
        }
        
    }
    #endregion
}
