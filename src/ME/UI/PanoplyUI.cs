/*
 * Runs the costume wardrobe screen. It borrows the main soldier's actor, places it under
 * actorPositionTransform and shows an owned-first costume grid along with the worn costume. Start
 * saves the actor's rotation and scales, subscribes to PlayerManager wardrobe and equip events and
 * requests wardrobe info, and the refresh events rebuild the grid and the worn slot. Clicks open
 * PanoplyTipUI clones of tipUITemplate. Preview, equip and unequip events switch a three-state
 * display that returns to Normal after five seconds, and CloseUI restores the actor before
 * destroying the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ME.Localization;
using System.Collections;
using ME.Entity;
using ME.Utils;
using UnityEngine.UI;
using ME.Assets.Proxy;
using ME.Media.Actor;

namespace ME.UI
{
    public class PanoplyUI : Frame
    {
        public Transform curTipParent;  //对话框父物体,5个item icon对应的提示窗口
        public Transform equipedTipParent;
        public DragProxyUI dragProxy;

        public Transform actorPositionTransform;
        public GameObject boardGo;
        public GameObject actorHideEffect;
        public GameObject panoplyItem;
        public Transform panoplysRoot;

        public GameObject openListBtn;
        public GameObject closeListBtn;
        public GameObject displayListRoot;
        public GameObject maxWindowObj;

        public PanoplyTipUI tipUITemplate;//对话框

        public PanoplyItem equipedPanoplyItem;

        public GameObject normalStateObj;
        public GameObject wearOnStateObj;
        public GameObject takeOffStateObj;
        public GameObject panoplyWearFx;

        public PanoplyDragRole dragRole;

        /// <summary>
        /// Lazily created clones of tipUITemplate, one for grid clicks and one for the worn
        /// costume; each is reused rather than recreated.
        /// </summary>
        private PanoplyTipUI curTipUI;  //当前对话框
        private PanoplyTipUI equipedUI;

        /// <summary>
        /// Pool of grid item objects handed to UIUtils.ShowGrid.
        /// </summary>
        List<GameObject> cachedPanoplyList = new List<GameObject>();


        /// <summary>
        /// Cloak child of the actor, hidden in Start and shown again in OnDisable.
        /// </summary>
        Transform _actorCloak;
        /// <summary>
        /// Starting local euler angles of the display anchor, which CloseUI restores to undo any
        /// drag rotation.
        /// </summary>
        private Vector3 _startRolePosRotation;

        private TrailRenderer weaponTrail;
       
        /// <summary>
        /// Selects which of the three status objects is visible; changeState shows exactly one.
        /// </summary>
        private enum TVFace
        {
            Normal,  //正常
            Wear,    //装备上状态
            TakeOff, //装备下状态
        }

        #region unity 周期函数
        protected override void OnEnable()
        {
            base.OnEnable();
            // Restarting by name keeps a single idle-animation loop running across repeated
            // enables.
            StopCoroutine("_RandomAnim");
            StartCoroutine("_RandomAnim");
        }

        protected override void OnDisable()
        {
            // Turns the actor proxy off and brings the cloak back whenever the screen is disabled.
            base.OnDisable();
            var soldier = PlayerManager.mainSoldier;
            if (soldier != null && soldier.actorProxy != null)
            {
                var proxy = soldier.actorProxy;
                proxy.enabled = false;
                if (_actorCloak != null)
                {
                    _actorCloak.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Saved in Start so that CloseUI can put the actor back as it was.
        /// </summary>
        private Vector3 savedTransformScale;

        private Vector3 savedScale;
        private Quaternion savedRotation;
        private ActorProxy _attachedActorProxy;

        protected override void Start()
        {
            base.Start();
            PlayerManager.SetFittingRoom(true);

            tipUITemplate.gameObject.SetActive(false);
            panoplyItem.gameObject.SetActive(false);

            openListBtn.gameObject.SetActive(false);

            var soldier = PlayerManager.mainPlayer.GetMainSoldier();
            if (soldier.actorProxy != null)
            {
                var proxy = soldier.actorProxy;
                proxy.enabled = true;
                _actorCloak = TransformEx.Find(proxy.transform, "pifengtest");
                if (_actorCloak != null)
                {
                    _actorCloak.gameObject.SetActive(false);
                }
                // The rotation and both scales are saved before they are reset to identity; saving
                // them afterwards would store only the reset values.
                savedRotation = soldier.actorProxy.localRotation;
                savedScale = soldier.actorProxy.localScale;
                savedTransformScale = proxy.transform.localScale;
                // Reparenting and then zeroing the local position puts the actor exactly on the
                // display anchor.
                proxy.transform.SetParent(actorPositionTransform);
                proxy.transform.localPosition = new Vector3(0, 0, 0);
                soldier.actorProxy.localRotation = Quaternion.Euler(0, 0, 0);
                proxy.transform.localScale = new Vector3(1, 1, 1);
                soldier.actorProxy.localScale = Vector3.one;

                var actorProxy = proxy as ActorProxy;
                actorProxy.ApplyFilterAttachmentDone += HandleOnAttachProxy;
                // Kept so that OnDestroy can unsubscribe HandleOnAttachProxy.
                _attachedActorProxy = actorProxy;
            }

            _startRolePosRotation = actorPositionTransform.transform.localEulerAngles;

            // Every handler added here has a matching removal in OnDestroy, except
            // DragEvent.
            PlayerManager.wardrobeRefreshEvent += HandleOnWardrobeRefreshEvent;
            PlayerManager.equipWardrobeRefreshEvent += HandleOnEquipedPanoplyRefreshEvent;

            PlayerManager.panoplyPreviewEvent += HandleOnPreviewEvent;
            PlayerManager.panoplyEquipEvent += HandleOnEquipEvent;
            PlayerManager.panoplyUnEquipEvent += HandleOnUnEquipEvent;

            equipedPanoplyItem.clickItemHandler += HandleOnEquipedPanoplyClick;
            dragRole.DragEvent += HandleOnDragRoleEvent;
            // Init runs after the subscriptions, so any refresh event the wardrobe request raises
            // reaches the handlers.
            Init();
        }

        private void HandleOnDragRoleEvent(float rotation)
        {
            // The drag amount is subtracted from the anchor's y angle; with y at 30 and a drag of
            // 10, y becomes 20.
            var euler = actorPositionTransform.localEulerAngles;
            euler.y -= rotation;
            actorPositionTransform.localEulerAngles = euler;
        }

        private void Init()
        {
            normalStateObj.gameObject.SetActive(true);
            takeOffStateObj.gameObject.SetActive(false);
            wearOnStateObj.gameObject.SetActive(false);
            PlayerManager.SC_GetWardrobeInfo();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.wardrobeRefreshEvent -= HandleOnWardrobeRefreshEvent;
            PlayerManager.equipWardrobeRefreshEvent -= HandleOnEquipedPanoplyRefreshEvent;
            equipedPanoplyItem.clickItemHandler -= HandleOnEquipedPanoplyClick;

            PlayerManager.panoplyPreviewEvent -= HandleOnPreviewEvent;
            PlayerManager.panoplyEquipEvent -= HandleOnEquipEvent;
            PlayerManager.panoplyUnEquipEvent -= HandleOnUnEquipEvent;
            if (_attachedActorProxy != null)
            {
                _attachedActorProxy.ApplyFilterAttachmentDone -= HandleOnAttachProxy;
                _attachedActorProxy = null;
            }
        }
        #endregion

        #region 动作实现
        // 随机动作
        IEnumerator _RandomAnim()
        {
            // The bounds of the random wait, in seconds, come from named float prefs.
            float min = GameData.GetFloatPref("随机间隔下");
            float max = GameData.GetFloatPref("随机间隔上");

            // 第一次以后就随机
            {
                // Refreshes once right away, then again after each random wait between min and
                // max, for as long as the object stays enabled.
                var hero = PlayerManager.mainPlayer.GetMainSoldier();
                if (hero != null)
                {
                    hero.RefreshAnimation(false);
                }
            }

            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
                var hero = PlayerManager.mainPlayer.GetMainSoldier();
                if (hero != null)
                {
                    hero.RefreshAnimation(false);
                }
            }
        }
        #endregion

        #region UI 事件
        public void CloseUI()
        {
            // Undoes Start: restores the anchor's rotation, detaches the actor to the scene root
            // and puts back its saved scales and rotation. Then it ends fitting-room mode, drops
            // the previews and reapplies the real costume before destroying this UI.
            var soldier = PlayerManager.mainPlayer.GetMainSoldier();
            
            actorPositionTransform.transform.localEulerAngles = _startRolePosRotation;
            soldier.actorProxy.transform.SetParent(null);
            soldier.actorProxy.transform.localScale = savedTransformScale;
            soldier.actorProxy.localRotation = savedRotation;
            soldier.actorProxy.localScale = savedScale;

            PlayerManager.SetFittingRoom(false);
            PlayerManager.ClearPreviewPanoplys();
            PlayerManager.mainSoldier.RefreshPanoply();
            DestoryUI();
        }
        
        // 点击时装icon 展开提示框
        void HandleOnClickPanoplyItem(PanoplyData data)
        {
            // The grid tip is created once and reparented on every click; SetParent with false
            // keeps its local values, then its position is zeroed.
            if (curTipUI == null)
            {
                curTipUI = Instantiate(tipUITemplate);
            }
            curTipUI.gameObject.SetActive(true);
            curTipUI.gameObject.transform.SetParent(curTipParent.transform, false);
            curTipUI.transform.localPosition = Vector3.zero;

            curTipUI.SetPanoplyInfo(data);
        }

        public void OpenPanoplyList()
        {
            maxWindowObj.gameObject.SetActive(true);
            displayListRoot.gameObject.SetActive(true);
            closeListBtn.gameObject.SetActive(true);
            openListBtn.gameObject.SetActive(false);
        }
        public void ClosePanoplyList()
        {
            maxWindowObj.gameObject.SetActive(false);
            displayListRoot.gameObject.SetActive(false);
            closeListBtn.gameObject.SetActive(false);
            openListBtn.gameObject.SetActive(true);
        }
        public void OnClickPet()
        {
            Messages.Show(StringProvider.LoadString("ui", "时装界面", "@宠物未开放"));
        }
        #endregion

        #region Global listener
        private void HandleOnWardrobeRefreshEvent()
        {
            // Hides any open grid tip, since its data may be stale, then rebuilds the grid and the
            // worn slot.
            if (curTipUI != null)
            {
                curTipUI.gameObject.SetActive(false);
            }

            RefreshWardrobeList();
            RefreshEquipedPanoply();
        }

        private void HandleOnEquipedPanoplyClick(PanoplyData data)
        {
            // The worn-costume tip is parented only when first created; later clicks just refill
            // and show it.
            if (equipedUI == null)
            {
                equipedUI = Instantiate(tipUITemplate);
                equipedUI.transform.SetParent(equipedTipParent, false);
                equipedUI.transform.localPosition = Vector3.zero;
            }
            equipedUI.SetPanoplyInfo(data);
            equipedUI.gameObject.SetActive(true);
        }
        private void HandleOnEquipedPanoplyRefreshEvent()
        {
            // Both tips close through OnHideClick, which also fires their closeEvent.
            if(curTipUI != null)
            {
                curTipUI.OnHideClick();
            }

            if(equipedUI != null )
            {
                equipedUI.OnHideClick();
            }
            
            RefreshEquipedPanoply();
        }
        #endregion

        #region 数据处理及逻辑
        void RefreshWardrobeList()
        {
            var lists = GameData.GetPanoplyDatas();
            // Owned costumes sort first (0 before 1), then by ascending id; owned 5, unowned 2 and
            // owned 3 end up in the order 3, 5, 2.
            lists.Sort((a, b) =>
            {
                bool aHas = PlayerManager.HasPanoply(a.id);
                bool bHas = PlayerManager.HasPanoply(b.id);
                int has1 = aHas ? 0 : 1;
                int has2 = bHas ? 0 : 1;
                int hasResult = has1 - has2;
                if(hasResult != 0)
                {
                    return hasResult;
                }
                return a.id.CompareTo(b.id);
            });

            // Used when ShowGrid creates an item, to route the item's click to the grid tip.
            Action<GameObject> onCreateItemAction = go =>
            {
                var item = go.GetComponent<PanoplyItem>();
                item.clickItemHandler += HandleOnClickPanoplyItem;
            };

            // Fills a grid item with its costume data.
            Action<GameObject, PanoplyData> onUpdateItemAction = (obj, panoply) =>
            {
                var item = obj.GetComponent<PanoplyItem>();
                item.Init(panoply);
            };

            UIUtils.ShowGrid(lists, panoplysRoot, cachedPanoplyList, panoplyItem, onCreateItemAction, onUpdateItemAction, 0);
        }

        /// <summary>
        /// 刷新装备上的时装信息
        /// </summary>
        private void RefreshEquipedPanoply()
        {
            // Only the first entry of equipedPanoply is shown; a null or empty list gives -1,
            // which hides the worn item.
            int panolyId = PlayerManager.equipedPanoply != null && PlayerManager.equipedPanoply.Count > 0 ? PlayerManager.equipedPanoply[0] : -1;
            var hasPanoply = panolyId != -1;
            equipedPanoplyItem.gameObject.SetActive(hasPanoply);
            if (hasPanoply)
            {
                equipedPanoplyItem.Init(GameData.LoadPanoplyData(panolyId));
            }

            PlayerSoldier hero = PlayerManager.mainSoldier;
            // The soldier's costume is refreshed even when nothing is worn.
            hero.RefreshPanoply();
        }

        private void changeState(TVFace state)
        {
            normalStateObj.gameObject.SetActive(state == TVFace.Normal);
            takeOffStateObj.gameObject.SetActive(state == TVFace.TakeOff);
            wearOnStateObj.gameObject.SetActive(state == TVFace.Wear);

            // Wear and TakeOff restart a single five-second timer that returns the display to
            // Normal; a new event cancels the old timer, so the latest state gets its full five
            // seconds.
            if (state != TVFace.Normal)
            {
                if(resetStateCoroutine != null)
                {
                    StopCoroutine(resetStateCoroutine);
                }
                resetStateCoroutine = StartCoroutine(ChangeToNormalState());
            }
        }

        private IEnumerator ChangeToNormalState()
        {
            yield return new WaitForSeconds(5f);
            changeState(TVFace.Normal);
        }

        #endregion
        /// <summary>
        /// Handle of the pending revert to Normal, kept so changeState can cancel it.
        /// </summary>
        private Coroutine resetStateCoroutine;
        #region 监听Entity事件
        private void HandleOnPreviewEvent()
        {
            changeState(TVFace.Wear);

            // Deactivating and then reactivating restarts the effect object even if it is already
            // showing.
            panoplyWearFx.SetActive(false);
            panoplyWearFx.SetActive(true);
        }

        private void HandleOnEquipEvent()
        {
            changeState(TVFace.Wear);
            panoplyWearFx.SetActive(false);
            panoplyWearFx.SetActive(true);
        }

        private void HandleOnUnEquipEvent()
        {
            changeState(TVFace.TakeOff);
        }

        #endregion

        /// <summary>
        /// Raised once the actor's attachments are applied; it disables each renderer slot that
        /// holds a TrailRenderer, so costume trails do not show on this screen.
        /// </summary>
        private void HandleOnAttachProxy(object sender, EventArgs e)
        {
            var proxy = sender as ActorProxy;
            if (proxy != null)
            {
                var attachmentProxy = proxy.GetComponent<AttachmentProxy>();
                attachmentProxy.ForEachRendererSlot((RendererSlot slot) =>
                {
                    // 去掉时装拖尾
                    if (slot.renderer is TrailRenderer)
                    {
                        slot.enabled = false;
                    }
                });
            }
        }
    }
}
