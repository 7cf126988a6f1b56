/*
 * Shows tutorial guidance on screen: click prompts pinned to UI widgets, scene objects, soldiers,
 * bubbles, build pickers, grid positions and drag paths, plus dialog boxes and highlights. Each
 * static entry point works through the single instance held in _instance and returns silently when
 * that instance or its target is missing. Click prompts come from a pool: GetClickGo hands back an
 * inactive pooled object or instantiates clickPrefab, the TutorialUIClick subclass left on it is
 * destroyed, and a new subclass for the target kind is added and configured. Each prompt's click
 * and lose-target events first hide the active dialog and then run the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using ME.Scene;
using ME.Guide;
using _Entity = ME.Entity;
using _Scene = ME.Scene;
using _Guide = ME.Guide;
using _Media = ME.Media;
using _Media_Actor = ME.Media.Actor;
using _Utils = ME.Utils;

namespace ME.UI {

    public class TutorialUI : Frame {

        public static int referenceCount;

        #region 组件
        public GameObject clickPrefab;    // 点击提示的引导
        public TutorialUIDialog dialogPrefab;  // 初始对话框
        public TutorialUIHighlight hightlightPrefab;
        /// <summary>
        /// Its active state is the shared block-input flag that blockInputState reads and writes
        /// and that click prompts check before moving their mask.
        /// </summary>
        public Image blockInputImage;   // 阻挡点击的 image

        /// <summary>
        /// Pool of click prompt objects; an entry is free while it is inactive, which happens when
        /// its prompt is clicked or loses its target.
        /// </summary>
        private List<GameObject> _clickGos = new List<GameObject>();
        #endregion

        /// <summary>
        /// The first TutorialUI to wake; every static method acts through it and its prefabs.
        /// </summary>
        static TutorialUI _instance = null;

        #region 静态属性
        /// <summary>
        /// Returns false, and ignores writes, when no TutorialUI has woken yet.
        /// </summary>
        public static bool blockInputState {
            get {
                if(_instance == null) {
                    return false;
                }
                return _instance.blockInputImage.gameObject.activeSelf;
            }
            set {
                if(_instance == null) {
                    return;
                }
                _instance .blockInputImage.gameObject.SetActive(value);
            }
        }
        #endregion

        #region 重载方法
        protected override void Awake() {
            base.Awake();
            // Only the first instance is kept, so a later TutorialUI does not replace it and the
            // static methods keep using the first one's prefabs and pool.
            if(_instance == null) {
                _instance = this;
            }
        }

        protected override void Start() {
            base.Start();
        }
        #endregion

        #region 方法
        /// <summary>
        /// Returns the first inactive pooled object. With three pooled objects where only the
        /// second is inactive, the second is returned; if all are active, a new one is instantiated
        /// and added, so the pool only grows.
        /// </summary>
        GameObject GetClickGo() {
            for(int i = 0, imax = _clickGos.Count; i < imax; i++) {
                if(_clickGos[i].activeSelf == false) {
                    return _clickGos[i];
                }
            }

            var go = GameObject.Instantiate(_instance.clickPrefab);
            _clickGos.Add(go);
            return go;
        }
        #endregion
        

        #region ClickUI 方法
        /// <summary>
        /// Finds the widget by frame name and child name; if the frame is not open or has no such
        /// child, nothing is shown and neither callback runs. Only this variant applies a hint
        /// offset.
        /// </summary>
        public static void ShowClickUI(_Guide.Program program, string uiName, string widgetName, string hint, Vector3 offset, EventHandler callback, EventHandler loseTargetCallback) {
            if(_instance == null) {
                return;
            }
            var frame = UIManager.Find(uiName);
            if(frame == null) {
                return;
            }
            var widget = frame.FindChild(widgetName);
            if(widget == null) {
                return;
            }

            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            // GetComponent matches any subclass, so whichever prompt kind last used this pooled
            // object is removed; DestroyImmediate makes it gone before the new one is added, and
            // its OnDestroy unregisters its UI events.
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            // Activating before AddComponent makes the new component's Awake run inside
            // AddComponent, so its canvas group, hint text and mask are found before SetTarget
            // calls Update and positions the prompt.
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClick2D>();
            // worldPositionStays false keeps the prefab's local layout under this object.
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(widget);
            click.SetHint(hint);
            click.SetHintOffset(offset);
            // HideDialog is subscribed before the caller's callback, so on a click or lost target
            // the dialog is hidden first and the callback runs after.
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }

        // 点击Collider对象的按钮
        public static void ShowClickTheCollider(
            _Guide.Program program,
            GameObject theObj,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {

            if(_instance == null) {
                return;
            }

            // Unlike ShowClickCollider, the object is passed in directly rather than looked up by
            // name.
            if(theObj == null) {
                return;
            }

            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClickCollider>();
            click.transform.SetParent(_instance.transform, false);
            // The target is projected through the 3D camera; the click component then places the
            // prompt through the 2D camera.
            click.SetTarget(theObj.transform, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }

        }

        // 点击Collider的按钮
        public static void ShowClickCollider(
            _Guide.Program program,
            string rootName,
            string targetName,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {

            if(_instance == null) {
                return;
            }

            // GameObject.Find only returns active objects, so an inactive or absent root ends the
            // call.
            GameObject root = GameObject.Find(rootName);
            if(root == null) {
                return;
            }

            // targetName is a slash-separated path below the root; for example "a/b" becomes the
            // segments a and b, passed with a start index of 0.
            Transform collider = _Utils.TransformEx.FindPath(root.transform, 0, targetName.Split('/'));
            if(collider == null) {
                return;
            }

            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClickCollider>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(collider, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }

        // 点击 soldier
        public static void ShowClickSoldier(
            _Guide.Program program,
            bool isMine,
            int typeID,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {
            if(_instance == null) {
                return;
            }

            // mine 还是对手
            var thePlayer = GameStory.GetSession().GetPlayer(isMine ? 0 : 1);
            // Player index 0 is taken when isMine is true and 1 otherwise; the soldier is then
            // found by typeID and the overload below does the rest.
            if(thePlayer == null) {
                return;
            }
            var theSoldier = thePlayer.FindSoldierById(typeID);
            if(theSoldier == null) {
                return;
            }
            ShowClickSoldier(program, theSoldier, hint, callback, loseTargetCallback);
        }

        // 点击 soldier
        public static void ShowClickSoldier(
            _Guide.Program program,
            _Entity.PlanetSoldier soldier,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {
            if(_instance == null) {
                return;
            }

            if(soldier == null) {
                return;
            }

            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClickSoldier>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(soldier, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }

        // 点击屏幕位置
        public static void ShowClickPosition(
            _Guide.Program program,
            Vector3 position,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {
            if(_instance == null) {
                return;
            }
            // The position is handed to TutorialUIClick3D, which maps it through the scene grid
            // each frame.
            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClick3D>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(position, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }

        // 点击3D气泡
        public static void ShowClickBubble(
            _Guide.Program program,
            _Entity.PlanetSoldierBubble bubble,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {

            // The bubble is passed on without a null check here.
            if(_instance == null) {
                return;
            }
            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClickBubble>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(bubble, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }

        // 点击确定
        public static void ShowClickConfirmBuild(
            _Guide.Program program,
            _Scene.PlanetPicker picker,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {
            // The prompt follows the picker's confirm button, projected through the 3D camera.
            if(_instance == null) {
                return;
            }
            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIClickConfirmBuild>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(picker, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }
        #endregion

        #region ShowDialog
        // 初始对话框引导
        public static void ShowDialog(
            string dialogContent,
            string name,
            string rightImageName,
            string leftImageName,
            bool isBlockInput,
            bool isLeft,
            EventHandler callback,
            string audioPath) {
            // Each call instantiates a new dialog rather than pooling; HideDialog only deactivates
            // dialogs, so they stay as children of this object.
            if(_instance == null) {
                return;
            }

            var go = GameObject.Instantiate(_instance.dialogPrefab);
            go.transform.SetParent(_instance.transform, false);
            // SetDialog takes the left image before the right, the reverse of this method's
            // parameter order.
            go.SetDialog(name, leftImageName, rightImageName, dialogContent, isLeft, isBlockInput);
            if(callback != null) {
                go.clickHandler += callback;
            }
            GameAudio.Play(audioPath);
        }
        #endregion

        #region ShowHighlight
        /// <summary>
        /// Uses the same widget lookup as ShowClickUI; the highlight has no lose-target event, and
        /// clicking it hides the dialog before running the callback.
        /// </summary>
        public static void ShowHighlight(string uiName, string widgetName, EventHandler callback) {
            if(_instance == null) {
                return;
            }

            var frame = UIManager.Find(uiName);
            if(frame == null) {
                return;
            }
            var widget = frame.FindChild(widgetName);
            if(widget == null) {
                return;
            }
            var go = GameObject.Instantiate(_instance.hightlightPrefab);
            go.transform.SetParent(_instance.transform, false);
            go.SetTarget(widget);
            go.clickHandler += HideDialog;
            if(callback != null) {
                go.clickHandler += callback;
            }
        }
        #endregion

        /// <summary>
        /// Matches the EventHandler signature so it can be added to the prompts' events.
        /// GetComponentInChildren without includeInactive returns only active components, so
        /// dialogs already hidden are skipped and the first active one is hidden; with none active
        /// nothing happens.
        /// </summary>
        static void HideDialog(object sender, EventArgs args) {
            if(_instance == null) {
                return;
            }

            var dialog = _instance.GetComponentInChildren<TutorialUIDialog>();
            if(dialog == null) {
                return;
            }
            dialog.gameObject.SetActive(false);
        }

        #region ShowDragScene
        /// <summary>
        /// from and to are passed to TutorialUIDrag3D with the 3D camera; it sits on a pooled click
        /// object and its handlers are wired as for the click prompts.
        /// </summary>
        public static void ShowDragScene(
            _Guide.Program program,
            Vector3 from,
            Vector3 to,
            string hint,
            EventHandler callback,
            EventHandler loseTargetCallback) {
            if(_instance == null) {
                return;
            }
            var clickGo = _instance.GetClickGo();
            var clickComponent = clickGo.GetComponent<TutorialUIClick>();
            if(clickComponent != null) {
                GameObject.DestroyImmediate(clickComponent);
            }
            clickGo.SetActive(true);
            var click = clickGo.AddComponent<TutorialUIDrag3D>();
            click.transform.SetParent(_instance.transform, false);
            click.SetTarget(from, to, GameInstance.cam3d);
            click.SetHint(hint);
            click.clickHandler += HideDialog;
            click.loseTargetHandler += HideDialog;
            if(callback != null) {
                click.clickHandler += callback;
            }
            if(loseTargetCallback != null) {
                click.loseTargetHandler += loseTargetCallback;
            }
        }
        #endregion

    }
}
