/*
 * Attaches a floating prompt bubble to a planet soldier and keeps it in step with that soldier's
 * state. The static Setup picks a subclass from the soldier's kind and mode, adds it as a
 * component and runs _Initialize once. _Initialize loads the bubble prefab, hooks the visibility,
 * picking and upgrade events, lets the subclass set its names and text in RegisterEvents, and then
 * works out whether the component is enabled. Enabling the component runs OnEnable and then
 * RefreshBubble, which asks NeedShow, shows or hides the prefab instance and repaints it from
 * bubbleName, spriteName and bubbleText. Subclasses override NeedShow, DoAction and
 * OnAssetInstanced to add their own rules.
 */
using System;
using UnityEngine;
using ME.UI;
using ME.Utils;
using LuaInterface;
using ME.Localization;
using ME.Assets;

namespace ME.Entity
{
    [LuaBind]
    public abstract class PlanetSoldierBubble : UIProxy
    {
        /// <summary>
        /// Set only by _Initialize or _ReInitialize, and only when GetPrefabPath returns a
        /// non-empty path. While it is null, _StateChanged and _InitStateChanged do nothing.
        /// </summary>
        protected PlanetSoldier _who;

        /// <summary>
        /// Holds every Image and Text under the prefab instance, cached in OnAssetInstanced.
        /// _ReplaceSprite and ShowCollectEffect read them by index, so those indices follow the
        /// prefab's child order.
        /// </summary>
        private UnityEngine.UI.Image[] sprite;
        private UnityEngine.UI.Text[] text;

        protected abstract void RegisterEvents();

        public abstract bool DoAction();

        #region 外部属性
        public PlanetSoldier who { get { return _who; } }
        // 图标名
        private string _spriteName;
        /// <summary>
        /// The setter only stores the name. The icon changes on screen at the next _ReplaceSprite,
        /// which runs from RefreshBubble or when the prefab instance is created.
        /// </summary>
        public string spriteName
        {
            get { return _spriteName; }
            set
            {                
                _spriteName = value;                
            }
        }

        // 底板名
        private string _bubbleName;
        /// <summary>
        /// Stored only, like spriteName; _ReplaceSprite loads it into the first Image as the bubble
        /// background.
        /// </summary>
        public string bubbleName
        {
            get { return _bubbleName; }
            set
            {                
                _bubbleName = value;
            }
        }

        // 内容文字
        private string _bubbleText;
        /// <summary>
        /// Stored only; _ReplaceSprite writes it into the second Text. The first Text is left for
        /// the collected amount that ShowCollectEffect shows.
        /// </summary>
        public string bubbleText
        {
            get { return _bubbleText; }
            set
            {   
                _bubbleText = value;    
            }
        }

        // 收集的资源量
        public int collectValue
        {
            // A write-only trigger. Any non-zero value replays the collect animation with that
            // number and zero is ignored, so writing the same non-zero value twice plays the
            // animation twice.
            set
            {
                if(value != 0)
                {
                    ShowCollectEffect(value);
                }
            }
        }
        
        protected float _height;
        private bool _available;
        /// <summary>
        /// Assigning a different value re-evaluates enabled through _StateChanged; assigning the
        /// current value does nothing.
        /// </summary>
        public bool available
        {
            get { return _available; }
            set
            {
                if (_available != value)
                {
                    _available = value;

                    _StateChanged();
                }
            }
        }

        private bool _isupgrade;
        /// <summary>
        /// While true the component is disabled. _BeginUpgrade and _EndUpgrade keep it in step with
        /// the main player's cooling upgrade for this soldier's prototype.
        /// </summary>
        public bool isupgrade
        {
            get { return _isupgrade; }
            set
            {
                if (_isupgrade != value)
                {
                    _isupgrade = value;

                    _StateChanged();
                }
            }
        }

        public float height
        {
            get { return _height; }
            set
            {
                // Moves the bubble only when the height really changes, and keeps the x and z of
                // localPosition.
                if (_height != value)
                {
                    _height = value;
                    var position = localPosition;
                    position.y = _height;
                    localPosition = position;
                }
            }
        }
        #endregion
        protected override void Awake()
        {
            // Awake runs inside AddComponent, before _Initialize, so this subscription exists even
            // when _Initialize later stops on an empty prefab path; OnDestroy removes it.
            StringProvider.LocalizationChanged += HandleOnLocalizationChanged;
        }
        /// <summary>
        /// 也许你想给PlanetSoldier增加气泡的状态, 你可以在这个方法里添加
        /// 可参考 @PlanetSoldierBubbleBoss   
        /// </summary>
        public static PlanetSoldierBubble Setup(PlanetSoldier who)
        {
            // The player's collectors get their resource bubbles, the furnace its materials' one.
            if (who != null && who.prototype != null)
            {
                // Kinds that neither switch lists, or a soldier that fails both guards, fall
                // through to a null result.
                switch (who.kind)
                {
                    case ESoldierKind.GoldCollector:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleGold>(who);
                    case ESoldierKind.ElixirCollector:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleElixir>(who);
                    case ESoldierKind.Furnace:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleFurnace>(who);
                }
            }
            if (who != null && who.HasMode(ESoldierMode.NPCFlag))
            {
                switch (who.kind)
                {
                    case ESoldierKind.EquipmentNPC:
                        var compEquip =  Setup<global::ME.Entity.PlanetSoldierBubbleEquipment>(who);
                        // Both equipment NPC kinds share one class and differ only in shop ID. The
                        // ID is set after Setup returns, so RegisterEvents and the first refreshes
                        // run with the default shopID of 0.
                        compEquip.SetShopID(0);
                        return compEquip;

                    case ESoldierKind.EquipmentNPC2:
                        var compEquip2 = Setup<global::ME.Entity.PlanetSoldierBubbleEquipment>(who);
                        compEquip2.SetShopID(1);
                        return compEquip2;
                    case ESoldierKind.WarehouseNPC:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleWareHourse>(who);
                    case ESoldierKind.BossNPC:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleBoss>(who);
                    case ESoldierKind.MissionNPC:
                        // Three mission bubble components are added to the same soldier, but only
                        // the finished one is returned.
                        Setup<global::ME.Entity.PlanetSoldierBubbleMissionAcceptable>(who);
                        Setup<global::ME.Entity.PlanetSoldierBubbleMissionProcessing>(who);
                        return Setup<global::ME.Entity.PlanetSoldierBubbleMissionFinished>(who);
                    case ESoldierKind.ScienceNPC:
                        return Setup<global::ME.Entity.PlanetSoldierBubbleScience>(who);                    
                }
            }
            
            return null;
        }

        protected static T Setup<T>(PlanetSoldier who) where T : PlanetSoldierBubble
        {
            // An existing component of type T is returned unchanged, so calling Setup again
            // neither reloads the prefab nor registers the events a second time.
            T bubble = who.GetComponent<T>();
            if (bubble == null)
            {
                // On an active object, AddComponent runs Awake and OnEnable at once. RefreshBubble
                // and NeedShow can therefore run before _who is set.
                bubble = who.gameObject.AddComponent<T>();
                bubble._Initialize(who);
            }
            return bubble;
        }

        protected void _Initialize(PlanetSoldier who)
        {
            // Runs at most once per component; a call made when _who is already set is ignored.
            if (_who == null)
            {
                string path = GetPrefabPath();
                if (!string.IsNullOrEmpty(path))
                {
                    _who = who;
                                        
                    LoadFrom<GameObject>(path, Asset.PriorityValue(), false);                   

                    _who.Register0("VisibilityChanged", _StateChanged);
                    _who.Register0("PickingChanged", _StateChanged);
                    if (_who.prototype != null)
                    {
                        _who.prototype.Register0("UpgradeBegin", _BeginUpgrade);
                        _who.prototype.Register0("UpgradeStop", _EndUpgrade);
                        _who.prototype.Register0("UpgradeEnd", _EndUpgrade);
                    }
                    // Calling begin and then end syncs isupgrade with the current state. If a
                    // cooling upgrade exists, begin sets it to true and end leaves it; if none
                    // exists, end sets it to false.
                    _BeginUpgrade();
                    _EndUpgrade();

                    // RegisterEvents must run before _ReplaceSprite so the subclass's names are in
                    // place. _InitStateChanged then sets enabled without consulting NeedShow.
                    RegisterEvents();
                    _ReplaceSprite();
                    _InitStateChanged();
                    _who.actorProxy.AssetInstanced += OnAssetInstanced;
                }
            }
        }

        /// <summary>
        /// Unlike _Initialize, this reloads the prefab and replaces _who on every call, and it
        /// registers no events.
        /// </summary>
        protected void _ReInitialize(PlanetSoldier who)
        {
            string path = GetPrefabPath();
            if (!string.IsNullOrEmpty(path))
            {
                _who = who;

                LoadFrom<GameObject>(path, Asset.PriorityValue(), false);
            }
        }

        /// <summary>
        /// 获取预制体的相对路径
        /// </summary>
        protected virtual string GetPrefabPath()
        {
            return Strings.GetUIPath("bubble");            
        }

        /// <summary>
        /// Runs when the soldier's model is instanced, and also, with null arguments, after every
        /// state change.
        /// </summary>
        protected virtual void OnAssetInstanced(object ob, EventArgs ar)
        { 
            //根据模型的挂点调整气泡的显示高度
            Transform hatNode = TransformEx.Find(_who.actorProxy.transform, "head_0");
            if (hatNode != null)
            {
                // A temporary node is placed at the head mount and then re-parented to this
                // transform. SetParent keeps its world position by default, so its local y becomes
                // the mount height in this transform's space: a head 1.8 units above the root
                // gives _height 1.8. Without a head node the previous _height is kept.
                var node = GameObjectEx.Create();
                node.transform.SetParent(hatNode);
                node.transform.localPosition = Vector3.zero;
                node.transform.SetParent(transform);
                _height = node.transform.localPosition.y;
                UnityEngine.Object.DestroyImmediate(node);
            }
            
            // 固定大小缩放
            localScale = new Vector3(0.02f, 0.02f, 0.02f);
            localPosition = new Vector3(0.0f, _height, 0.0f);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RefreshBubble();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_who.prototype != null)
            {
                _who.prototype.Unregister0("UpgradeBegin", _BeginUpgrade);
                _who.prototype.Unregister0("UpgradeStop", _EndUpgrade);
                _who.prototype.Unregister0("UpgradeEnd", _EndUpgrade);
            }
            StringProvider.LocalizationChanged -= HandleOnLocalizationChanged;
        }

        private void _EndUpgrade()
        {            
            PlayerSoldierCoolingUpgrade cool = PlayerManager.mainPlayer.FindCoolingUpgrade(_who.prototype);
            if (cool == null) 
            {
                isupgrade = false;
            }
        }

        private void _BeginUpgrade()
        {            
            PlayerSoldierCoolingUpgrade cool = PlayerManager.mainPlayer.FindCoolingUpgrade(_who.prototype);
            if (cool != null) 
            {
                isupgrade = true;
            }
        }

        protected void _StateChanged()
        {
            // 没有隐藏模式 根据可见的状态
            if (_who != null)
            {
                // All five conditions must hold: visible, not being picked, available, not
                // upgrading, and NeedShow. Turning enabled on re-enters OnEnable and so reaches
                // RefreshBubble.
                enabled = _who.finalVisible && !_who.isPicking && _available && !_isupgrade && NeedShow();
                OnAssetInstanced(null, null);
            }
        }

        protected void _InitStateChanged()
        {
            // 没有隐藏模式 根据可见的状态
            if (_who != null)
            {
                // Same as _StateChanged without NeedShow; used during initialization.
                enabled = _who.finalVisible && !_who.isPicking && _available && !_isupgrade;
                OnAssetInstanced(null, null);
            }
        }

        /// <summary>
        /// Runs once the prefab instance requested by LoadFrom is ready: cache its images and
        /// texts, then paint them.
        /// </summary>
        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            
            if(_instTransform!=null)
            {
                sprite = _instTransform.GetComponentsInChildren<UnityEngine.UI.Image>();
                text = _instTransform.GetComponentsInChildren<UnityEngine.UI.Text>();
            }

            _ReplaceSprite();
        }

        private void _ReplaceSprite()
        {
            // Image 0 is the background and image 1 the icon, and text 1 receives bubbleText. An
            // empty spriteName hides the icon object.
            if (sprite != null && sprite.Length >= 1 && text != null && text.Length >= 1)
            {
                sprite[0].overrideSprite = AtlasFinder.LoadSprite(_bubbleName);
                sprite[0].SetNativeSize();

                if (!string.IsNullOrEmpty(_spriteName))
                {
                    sprite[1].overrideSprite = AtlasFinder.LoadSprite(_spriteName);
                    sprite[1].SetNativeSize();

                    sprite[1].gameObject.SetActive(true);
                }
                else
                {
                    sprite[1].gameObject.SetActive(false);
                }

                text[1].text = _bubbleText;
            }
        }

        private void ShowCollectEffect(int value)
        {
            // Writes the amount into the first Text and restarts any position and alpha tweens in
            // the instance. With no instance, or no texts, nothing happens.
            if(_instTransform != null)
            {
                UguiTweenPosition position = _instTransform.GetComponentInChildren<UguiTweenPosition>();
                UguiTweenAlpha alpha = _instTransform.GetComponentInChildren<UguiTweenAlpha>();
                if(text == null || text.Length == 0)
                {
                    return;
                }
                var lable = text[0];
                if(lable != null)
                {
                    lable.text = value.ToString();
                    if (position != null)
                    {
                        position.ResetToBeginning();
                        position.PlayForward();
                    }
                    if (alpha != null)
                    {
                        alpha.ResetToBeginning();
                        alpha.PlayForward();
                    }
                }
            }
        }

        public virtual void RefreshBubble()
        {
            // NeedShow runs first because subclass overrides update bubbleName, spriteName and
            // bubbleText as a side effect, and _ReplaceSprite then paints those values. With no
            // instance yet, only that state update takes place.
            bool show = NeedShow();
            if (_instTransform != null)
            {
                _instTransform.gameObject.SetActive(show);
                if (show)
                {
                    _ReplaceSprite();
                }
            }       
        }

        protected virtual bool NeedShow()
        {
            // The base bubble always shows; subclasses narrow this.
            return true;
        }

        /// <summary>
        /// Refreshing reruns NeedShow, so subclasses that load localized text there pick up the new
        /// language.
        /// </summary>
        protected void HandleOnLocalizationChanged(object sender, EventArgs e)
        {
            RefreshBubble();
        }
    }

}
