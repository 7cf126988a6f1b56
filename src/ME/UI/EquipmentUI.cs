/*
 * Drives the character equipment screen: it shows the main player's portrait, name, level and
 * experience, fills each equipment slot from the main soldier, and turns the equipped items' rule
 * values into three summary numbers for attack, defence and recovery. While enabled it listens to
 * the soldier's equip, unequip and profession events and to UI open and close events, and each of
 * these re-reads the slots or re-places the 3D actor model. Picking a slot swaps the right panel
 * from the information view to a bag filtered by that slot's part and shows a tip window, which is
 * loaded on first use and then reused. Opening and closing play the tweeners in `moveInOuts`, with
 * callbacks attached only to the first one, plus door, left-panel and actor show and hide
 * coroutines. Coroutines are started and stopped by name, so each stop call only affects a run
 * that was started with the same string.
 */
using UnityEngine;
using UnityEngine.UI;

using ME.Entity;
using ME.UI;
using ME.Utils;
using ME.Localization;

using System;
using System.Collections;
using System.Collections.Generic;

namespace ME.UI
{
    /// <summary>
    /// 装备界面
    /// </summary>
    public class EquipmentUI : SubUI
    {
        #region UI管理控件
        /// <summary>
        /// 角色名称
        /// </summary>
        public Text nameText;
        /// <summary>
        /// 角色头像
        /// </summary>
        public Image portraitImage;

        /// <summary>
        /// 玩家等级
        /// </summary>
        public Text levelText;

        /// <summary>
        /// Shows how much experience is left to the next level; the slider shows the current
        /// fraction of the level's total.
        /// </summary>
        public Text expText;
        public Slider expSlider;

        /// <summary>
        /// 装备提示框
        /// </summary>
        public RectTransform tipParent;

        /// <summary>
        /// 角色面板的位置Transform
        /// </summary>
        public Transform actorPositionTransform;

        /// <summary>
        /// Disabled while the UI named 转职界面 is open and enabled again when it closes.
        /// </summary>
        public DragProxyUI dragProxy;

        /// <summary>
        /// 右侧标题
        /// </summary>
        public Text rightTitleText;

        /// <summary>
        /// 背包界面
        /// </summary>
        public EquipmentUIBag bag;
        /// <summary>
        /// The bag and information panels are swapped by moving them: the visible one sits at
        /// anchored position zero and the hidden one at 700 on every axis.
        /// </summary>
        public RectTransform bagTransform;

        /// <summary>
        /// 信息界面
        /// </summary>
        public EquipmentUIInformation information;
        public RectTransform informationTransform;

        /// <summary>
        /// 槽空装备的列表
        /// </summary>
        public List<EquipmentUISlot> slots;
        /// <summary>
        /// 当前被选择的槽对象
        /// </summary>
        EquipmentUISlot _currentSlot;
        /// <summary>
        /// Stays null while the information panel is shown; ShowBag sets it and ShowInformation and
        /// CloseUI clear it.
        /// </summary>
        public EquipmentUISlot currentSlot
        {
            get
            {
                return _currentSlot;
            }
        }
        /// <summary>
        /// 当前被选择的槽的GameObject
        /// </summary>
        public GameObject selectedSlotGo;

        /// <summary>
        /// 界面装备提示
        /// </summary>
        EquipTipsUI _tip;

        /// <summary>
        /// 人物模型
        /// </summary>
        public GameObject boardGo;
        /// <summary>
        /// 进出动画
        /// </summary>
        public List<UITweener> moveInOuts;

        /// <summary>
        /// 角色隐藏特效
        /// </summary>
        public GameObject actorHideEffect;
        /// <summary>
        /// 左侧出现特效
        /// </summary>
        public List<UITweener> leftOpenEffects;

        /// <summary>
        /// 门的动画
        /// </summary>
        public UITweener doorUpTweenPosition;
        /// <summary>
        /// SetDoorState drives both door tweeners together, forward or in reverse.
        /// </summary>
        public UITweener doorDownTweenPosition;

        /// <summary>
        /// 斗气，防御，回复
        /// </summary>
        public Text attactText;
        /// <summary>
        /// Filled from CaluEquipmentPoint each time the slots are refreshed.
        /// </summary>
        public Text defentText;
        public Text recoverText;

        /// <summary>
        /// 时装按钮
        /// </summary>
        public GameObject openPanoplyBtn;
        /// <summary>
        /// Exactly one of the two panoply buttons is active, matching PlayerManager.usePanoply.
        /// </summary>
        public GameObject closePanoplyBtn;

        /// <summary>
        /// 角色披风渲染
        /// </summary>
        Transform _actorCloak;
        #endregion

        #region unity code
        /// <summary>
        /// Registers handlers without a null check on the main soldier, then refreshes every
        /// displayed value; OnDisable removes the same handlers.
        /// </summary>
        void OnEnable()
        {
            #region 事件注册
            var mainPlayer = PlayerManager.mainPlayer;
            var mainSoldier = PlayerManager.mainSoldier;
            mainSoldier.Register0("PutonEquipemnt", OnPutonEquipemnt, false);
            mainSoldier.Register0("TakeoffEquipment", OnTakeoffEquipment, false);
            mainSoldier.Register0("ChangeProfession", OnChangeProfession, false);
            UIManager.RegisterEvt("OnEnable", OnUIEnable, false);
            UIManager.RegisterEvt("OnDisable", OnUIDisable, false);
            #endregion

            #region 玩家信息
            portraitImage.sprite = AtlasFinder.LoadSprite(mainSoldier.GetClazzIcon());
            nameText.text = UIUtils.FormatLevel(mainPlayer.level) + "  " + mainPlayer.name;
            levelText.text = UIUtils.FormatLevel(mainPlayer.level);
            // Remaining experience is the level's total minus the current value, e.g. total 1000
            // and current 20 shows 980.
            expText.text = string.Format(StringProvider.LoadString("ui", "家园.装备", "@还有多少升级"), mainSoldier.levelData.exp - mainSoldier.GetInteger("经验"));
            // Both operands are cast to float so the division gives a fraction instead of an
            // integer 0; 20 of 1000 gives 0.02.
            expSlider.value = (float)mainSoldier.GetInteger("经验") / (float)mainSoldier.levelData.exp;
            // At or below 0.03 the fill is hidden, so 0.02 shows an empty bar.
            expSlider.fillRect.gameObject.SetActive(expSlider.value > 0.03f);

            var showPanoply = PlayerManager.usePanoply;
            closePanoplyBtn.gameObject.SetActive(showPanoply);
            openPanoplyBtn.gameObject.SetActive(!showPanoply);

            #endregion

            // Slots must be filled before Reset, which shows the information panel and hides the
            // tip.
            SetEquipments();
            Reset();

            //角色动作
            StopCoroutine("_RandomAnim");
            // Stopping first makes sure only one random-animation loop runs after repeated
            // enables.
            StartCoroutine("_RandomAnim");

            #region 时装事件
            // Subscribed here and removed in OnDisable, so panoply changes only reach the soldier
            // while this screen is enabled.
            PlayerManager.panoplyUseSettingChangeEvent += HandleOnChangeShowPanoply;
            #endregion
        }

        /// <summary>
        /// The null check lets this run when the main soldier no longer exists; the actor proxy is
        /// turned off so the model is not shown once the screen is gone.
        /// </summary>
        void OnDisable()
        {
            var mainSoldier = PlayerManager.mainSoldier;
            if (mainSoldier != null)
            {
                mainSoldier.Unregister0("PutonEquipemnt", OnPutonEquipemnt);
                mainSoldier.Unregister0("TakeoffEquipment", OnTakeoffEquipment);
                mainSoldier.Unregister0("ChangeProfession", OnChangeProfession);
                if (mainSoldier.actorProxy != null)
                {
                    mainSoldier.actorProxy.enabled = false;
                }
            }
            UIManager.UnregisterEvt("OnEnable", OnUIEnable);
            UIManager.UnregisterEvt("OnDisable", OnUIDisable);

            #region 时装事件
            PlayerManager.panoplyUseSettingChangeEvent -= HandleOnChangeShowPanoply;
            #endregion
        }

        /// <summary>
        /// Places the main soldier's model in front of the anchor: 50 units back on z, tilted 15
        /// degrees on x and scaled 500 times. OnUIDisable repeats the same placement after the
        /// profession change UI closes.
        /// </summary>
        void Start()
        {
            var mainSoldier = PlayerManager.mainSoldier;
            if (mainSoldier.actorProxy != null)
            {
                mainSoldier.actorProxy.enabled = true;

                // The cloak child is looked up once and cached so _ShowActor can hide it again
                // each time the actor reappears.
                _actorCloak = TransformEx.Find(mainSoldier.actorProxy.transform, "pifengtest");
                if (null != _actorCloak)
                {
                    _actorCloak.gameObject.SetActive(false);
                }
                mainSoldier.actorProxy.transform.position = actorPositionTransform.position + new Vector3(0f, 0f, -50f);
                mainSoldier.actorProxy.localRotation = Quaternion.Euler(15f, 0f, 0f);
                mainSoldier.actorProxy.localScale = Vector3.one * 500f;

                // Turning the effect off and then on again makes it pass through disable and
                // enable, so it replays even if it was already active.
                actorHideEffect.SetActive(false);
                actorHideEffect.SetActive(true);
            }
        }

        void OnDestroy()
        {
            if (_tip != null)
            {
                _tip.Close();
            }
        }

        /// <summary>
        /// The profession change UI is loaded by OpenChangeProfessionUI; dragging the actor is
        /// turned off while it is open.
        /// </summary>
        void OnUIEnable(object name, object frame)
        {
            if (name.ToString() == "转职界面")
            {
                dragProxy.enabled = false;
            }
        }

        /// <summary>
        /// The tip is compared by reference with the closed frame; when it closes, the random idle
        /// animation that UpdateTip stopped is restarted. When the profession change UI closes, the
        /// model is re-placed as in Start, because that UI may have moved it.
        /// </summary>
        void OnUIDisable(object name, object frame)
        {
            if (frame == (object)_tip)
            {
                StopCoroutine("_RandomAnim");
                StartCoroutine("_RandomAnim");
            }
            else if (name.ToString() == "转职界面")
            {
                var mainSoldier = PlayerManager.mainSoldier;
                if (mainSoldier.actorProxy != null)
                {
                    mainSoldier.actorProxy.transform.position = actorPositionTransform.position + new Vector3(0f, 0f, -50f);
                    mainSoldier.actorProxy.localRotation = Quaternion.Euler(15f, 0f, 0f);
                    mainSoldier.actorProxy.localScale = Vector3.one * 500f;
                }
                dragProxy.enabled = true;
                actorHideEffect.SetActive(false);
                actorHideEffect.SetActive(true);
            }
        }
        #endregion

        #region 角色动作
        /// <summary>
        /// Refreshes the soldier's animation once at once, then again after each random wait
        /// between the two preference values, e.g. 3 and 8 give a wait between 3 and 8 seconds. The
        /// soldier is fetched again each time, so a null or replaced soldier is handled.
        /// </summary>
        IEnumerator _RandomAnim()
        {
            var time_min = GameData.GetFloatPref("随机间隔下");
            var time_max = GameData.GetFloatPref("随机间隔上");

            var hero = PlayerManager.mainSoldier;
            if (hero != null)
            {
                hero.RefreshAnimation(false);
            }

            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(time_min, time_max));

                hero = PlayerManager.mainSoldier;
                if (hero != null)
                {
                    hero.RefreshAnimation(false);
                }
            }
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// Hides the selection marker and shows the information panel without the door animation.
        /// </summary>
        void Reset()
        {
            selectedSlotGo.SetActive(false);
            ShowInformation(true);
        }

        /// <summary>
        /// Equipping changes slot contents and stats, so both are rebuilt and any open tip is
        /// closed because it may describe the old item.
        /// </summary>
        void OnPutonEquipemnt()
        {
            SetEquipments();

            if (_tip != null)
            {
                _tip.Close();
            }
        }

        void OnTakeoffEquipment()
        {
            SetEquipments();

            if (_tip != null)
            {
                _tip.Close();
            }
        }

        /// <summary>
        /// A new profession changes the class icon and the equipment set, so the slots and the
        /// right panel start over.
        /// </summary>
        void OnChangeProfession()
        {
            portraitImage.sprite = AtlasFinder.LoadSprite(PlayerManager.mainSoldier.GetClazzIcon());

            SetEquipments();
            Reset();
        }

        /// <summary>
        /// Each slot reads the soldier's equipment for its own part; a null result is passed on to
        /// the slot as is.
        /// </summary>
        void SetEquipments()
        {
            for (int i = 0, count = slots.Count; i < count; ++i)
            {
                EquipmentUISlot slot = slots[i];
                PlayerEquip equip = PlayerManager.mainSoldier.GetEquip(slot.equipPartType);
                slot.SetEquipment(equip);
            }

            //计算属性
            CaluEquipmentPoint();
        }

        /// <summary>
        /// Matches the callback signature expected by bag.InitEquipmentItems; the item argument is
        /// ignored because the tip is built from the current slot.
        /// </summary>
        void UpdateTipAction(UIItemTemplate equip)
        {
            UpdateTip();
        }

        /// <summary>
        /// Hides the tip first, then shows it again only for a selected slot that holds an item.
        /// With no slot selected it returns early, so the animation stop at the end is skipped.
        /// </summary>
        void UpdateTip()
        {
            //只有当背包界面正在使用的时候才显示Tip
            if (_tip != null)
            {
                _tip.gameObject.SetActive(false);
            }

            if (_currentSlot == null)
            {
                return;
            }

            if (_currentSlot.item != null && _currentSlot.item.item != null)
            {
                if (_tip == null)
                {
                    // The tip window is loaded once: if the proxy already has its instance it is
                    // set up at once, otherwise setup waits for the AssetInstanced event.
                    UIProxy proxy = UIManager.LoadProxy("装备提示界面");
                    if (proxy.isInstanced)
                    {
                        OnEquipmentTipUIInstanced(proxy, EventArgs.Empty);
                    }
                    else
                    {
                        proxy.AssetInstanced += OnEquipmentTipUIInstanced;
                    }
                }
                else
                {
                    // Reuses the cached tip and only swaps the item it shows.
                    _tip.SetEquipInfo(_currentSlot.item.item as PlayerEquip, false);
                    _tip.gameObject.SetActive(true);
                }
            }

            //卸履动作
            PlayerManager.mainSoldier.StopAnim();
            // While a slot is selected the idle animation stays stopped; OnUIDisable restarts it
            // when the tip closes.
            StopCoroutine("_RandomAnim");
        }

        /// <summary>
        /// Caches the tip component found under the loaded proxy and moves it to tipParent's
        /// position. The slot is checked again because the selection may have changed while the
        /// asset loaded.
        /// </summary>
        void OnEquipmentTipUIInstanced(object sender, EventArgs args)
        {
            UIProxy proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }
            _tip = proxy.gameObject.GetComponentInChildren<EquipTipsUI>();
            _tip.transform.position = tipParent.position;

            if (_currentSlot == null)
            {
                return;
            }

            if (_currentSlot.item != null && _currentSlot.item.item != null)
            {
                _tip.SetEquipInfo(_currentSlot.item.item as PlayerEquip, _currentSlot.item.transform.position);
            }

            // The previous and next buttons are hidden because this screen shows one item at a
            // time.
            _tip.PreviousEquipmentButton.gameObject.SetActive(false);
            _tip.NextEquipmentButton.gameObject.SetActive(false);
        }

        #endregion

        #region UI事件
        public override void InitUI()
        {

        }

        /// <summary>
        /// Plays every enter or exit tweener in reverse with no delay. Callbacks hang only on the
        /// first tweener; after clearing its old ones it calls moveEnd and then ShowActor, so with
        /// an empty list neither runs.
        /// </summary>
        public override void OpenUI(System.Action moveEnd)
        {
            actorHideEffect.SetActive(false);

            for (int i = 0, count = moveInOuts.Count; i < count; ++i)
            {
                moveInOuts[i].delay = 0f;
                moveInOuts[i].PlayReverse();
            }

            if (moveInOuts.Count > 0)
            {
                moveInOuts[0].onFinished.Clear();
                moveInOuts[0].AddOnFinished(moveEnd);
                moveInOuts[0].AddOnFinished(ShowActor);
            }

            // The left-panel effects start on their own timer, 0.3 seconds after being hidden.
            StartCoroutine("_ShowLeftOpenEffect");
        }

        /// <summary>
        /// Clears the selection and hides both tips before animating out.
        /// </summary>
        public override void CloseUI(System.Action moveEnd)
        {
            actorHideEffect.SetActive(false);

            _currentSlot = null;
            UpdateTip();

            //隐藏背包界面
            bag.HideTip();

            // Despite its name, the flag becomes true when at least one tweener is still enabled;
            // those tweeners start at once and the rest wait 0.3 seconds.
            bool allIsNotEnable = false;
            for (int i = 0, count = moveInOuts.Count; i < count; ++i)
            {
                if (moveInOuts[i].enabled)
                {
                    allIsNotEnable = true;

                    moveInOuts[i].delay = 0f;
                }
                else
                {
                    moveInOuts[i].delay = 0.3f;
                }
                moveInOuts[i].PlayForward();
            }

            if (moveInOuts.Count > 0)
            {
                moveInOuts[0].onFinished.Clear();
                moveInOuts[0].AddOnFinished(moveEnd);
            }

            //没有任何界面弹出就认为是初始状态下的关闭，需要隐藏角色
            if (!allIsNotEnable)
            {
                StopCoroutine("_ShowActor");
                StartCoroutine("_HideActor");
            }
            StopCoroutine("_ShowLeftOpenEffect");

            // Passing true plays both doors in reverse, the same direction ShowInformation skips
            // when it is called with true.
            SetDoorState(true);
        }
        #endregion

        #region 界面动画
        /// <summary>
        /// Replays the hide effect, waits 0.1 seconds, stops and hides the model and board, plays
        /// the sound, then turns the effect off 0.2 seconds later, 0.3 seconds in all.
        /// </summary>
        IEnumerator _HideActor()
        {
            actorHideEffect.SetActive(false);
            actorHideEffect.SetActive(true);
            var playerSoldier = PlayerManager.mainSoldier;
            yield return new WaitForSeconds(0.1f);
            playerSoldier.StopAnim();
            if (playerSoldier.actorProxy != null)
            {
                playerSoldier.actorProxy.enabled = false;
            }
            boardGo.SetActive(false);

            GameAudio.PlayByName("背包栏角色出现");

            yield return new WaitForSeconds(0.2f);
            actorHideEffect.SetActive(false);
        }

        /// <summary>
        /// Wraps the coroutine so it can be added as a plain tweener finished callback.
        /// </summary>
        void ShowActor()
        {
            StartCoroutine("_ShowActor");
        }

        /// <summary>
        /// Shows the board, waits 0.2 seconds, then replays the effect as the model is re-enabled,
        /// so the effect covers the model appearing.
        /// </summary>
        IEnumerator _ShowActor()
        {
            boardGo.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            actorHideEffect.SetActive(false);
            actorHideEffect.SetActive(true);
            var playerSoldier = PlayerManager.mainSoldier;
            playerSoldier.RefreshAnimation(false);
            if (playerSoldier.actorProxy != null)
            {
                playerSoldier.actorProxy.enabled = true;

                // The cloak child is hidden again each time the proxy is re-enabled.
                if (null != _actorCloak)
                {
                    _actorCloak.gameObject.SetActive(false);
                }
            }

            GameAudio.PlayByName("背包栏角色出现");
        }

        /// <summary>
        /// Every effect is hidden first so that, after the 0.3 second wait, each one restarts from
        /// its beginning instead of continuing.
        /// </summary>
        IEnumerator _ShowLeftOpenEffect()
        {
            for (int i = 0; i < leftOpenEffects.Count; ++i)
            {
                leftOpenEffects[i].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.3f);

            for (int i = 0; i < leftOpenEffects.Count; ++i)
            {
                leftOpenEffects[i].gameObject.SetActive(true);
                leftOpenEffects[i].ResetToBeginning();
                leftOpenEffects[i].PlayForward();
            }
        }

        /// <summary>
        /// True plays both door tweeners in reverse and false plays them forward; CloseUI passes
        /// true, while ShowBag and a non-immediate ShowInformation pass false.
        /// </summary>
        void SetDoorState(bool state)
        {
            if (state)
            {
                doorUpTweenPosition.PlayReverse();
                doorDownTweenPosition.PlayReverse();
            }
            else
            {
                doorUpTweenPosition.PlayForward();
                doorDownTweenPosition.PlayForward();
            }
        }

        #endregion

        #region 属性计算

        /// <summary>
        /// Sums each rule type over all equipped items of the main player's profession and combines
        /// the sums into three rounded numbers. Percent rules are divided by 100, so a rule value
        /// of 20 means 0.2.
        /// </summary>
        void CaluEquipmentPoint()
        {
            var toBeCaluPorfession = PlayerManager.mainPlayer.profession;

            SkillData weaponSkill = null;
            var weaponEquip = toBeCaluPorfession.GetEquipByPart(EEquipPart.Hand);
            if (weaponEquip != null)
            {
                var equip = weaponEquip.data;
                if (equip != null)
                {
                    weaponSkill = GameData.LoadSkillData(equip.skill);
                }
            }

            // weaponSkill stays null when the hand slot is empty, or holds an equip whose data is
            // null or whose skill fails to load, so the soldier's default skill is used then.
            if (weaponSkill == null)
            {
                weaponSkill = PlayerManager.mainSoldier.data.GetDefaultSkill();
            }
            // The skill's total time is used as the attack period, so a longer skill lowers the
            // attack number.
            var totalAtkTime = weaponSkill.totalTime;

            var weaponPoint = GetWeaponPoint(weaponEquip);
            var phyAbs = GetEquipmentRule(EPropertyRuleType.PhysicalDamageAbs);
            var strAdd = GetEquipmentRule(EPropertyRuleType.StrAdd);
            var agiAdd = GetEquipmentRule(EPropertyRuleType.AgiAdd);
            var phyRel = GetEquipmentRule(EPropertyRuleType.PhysicalDamageRel) / 100f;

            var magAbs = GetEquipmentRule(EPropertyRuleType.MagicDamageAbs);
            var intAdd = GetEquipmentRule(EPropertyRuleType.IntAdd);
            var magRel = GetEquipmentRule(EPropertyRuleType.MagicDamageRel) / 100f;

            var criProb = GetEquipmentRule(EPropertyRuleType.CriticalProb) / 100f;
            var criRel = GetEquipmentRule(EPropertyRuleType.CriticalAdd) / 100f;
            var weaponSpeed = GetEquipmentRule(EPropertyRuleType.WeaponSpeed) / 100f;

            var spellOnStrike = GetEquipmentRule(EPropertyRuleType.SpellOnStrike) / 100f;
            var energyRecoverAmp = GetEquipmentRule(EPropertyRuleType.EnergyRecoverAmp) / 100f;
            var moveSpeedRel = GetEquipmentRule(EPropertyRuleType.MoveSpeedRel) / 100f;
            var ampAnySpellSpeed = GetEquipmentRule(EPropertyRuleType.AmpAnySpellSpeed) / 100f;
            var weaponBuff = GetEquipmentRule(EPropertyRuleType.WeaponBuff) / 100f;
            var spellOnStriken = GetEquipmentRule(EPropertyRuleType.SpellOnStriken) / 100f;
            var weaponBuffSelf = GetEquipmentRule(EPropertyRuleType.WeaponBuffSelf) / 100f;

            var armorAbs = GetEquipmentRule(EPropertyRuleType.ArmorAbs);
            var armorRel = GetEquipmentRule(EPropertyRuleType.ArmorRel) / 100f;

            var magArmorAbs = GetEquipmentRule(EPropertyRuleType.MagicArmorAbs);
            var magicArmorRel = GetEquipmentRule(EPropertyRuleType.MagicResist) / 100f;

            var phyResist = GetEquipmentRule(EPropertyRuleType.PhysicalResist) / 100f;
            var magResist = GetEquipmentRule(EPropertyRuleType.MagicResist) / 100f;

            var hpAbs = GetEquipmentRule(EPropertyRuleType.HitPointAbs);
            var staAdd = GetEquipmentRule(EPropertyRuleType.StaAdd);
            var hpRel = GetEquipmentRule(EPropertyRuleType.HitPointRel) / 100f;
            var dodgeRel = GetEquipmentRule(EPropertyRuleType.DodgeRel) / 100f;

            var recover = GetEquipmentRule(EPropertyRuleType.Recover);
            var weaponHitPointSteal = GetEquipmentRule(EPropertyRuleType.WeaponHitPointSteal) / 100f;
            var basicDef = GetEquipmentRule(EPropertyRuleType.BasicPropertiesAbs);

            // Physical and magic power share the weapon power and the basic value; only the flat,
            // attribute and percent terms differ.
            var phyPower = (weaponPoint + phyAbs + strAdd + agiAdd + basicDef) * (1f + phyRel);
            var magPower = (weaponPoint + magAbs + intAdd + basicDef) * (1f + magRel);
            float power = 0f;
            // Warriors and thieves use physical power, mages use magic power, and any other
            // profession adds the two.
            switch (PlayerManager.mainPlayer.professionType)
            {
                case pelvavio.Profession.enmProfession_Warrior:
                case pelvavio.Profession.enmProfession_Thieves:
                    power = phyPower;
                    break;
                case pelvavio.Profession.enmProfession_Mage:
                    power = magPower;
                    break;
                default:
                    power = phyPower + magPower;
                    break;
            }

            // The nested reciprocals reduce to power × (1 + critProb × critAdd) × (1 +
            // weaponSpeed) / totalAtkTime; power 100, 20% crit chance, 50% crit bonus, no speed
            // bonus and time 1 give 100 × 1.1 = 110.
            var totalPower = power * (1f + criProb * criRel) / (1f / (1f / totalAtkTime * (1 + weaponSpeed)));
            // Each listed percent adds a fifth of its value to the speed factor; with all of them
            // zero the factor is 1.
            var totalSpeed = 1f + (spellOnStrike + energyRecoverAmp + moveSpeedRel + ampAnySpellSpeed + weaponBuff + spellOnStriken + weaponBuffSelf) * 0.2f;
            var magicTotalSpeed = 1f + (energyRecoverAmp + moveSpeedRel + ampAnySpellSpeed + weaponBuff + spellOnStriken) * 0.2f;

            // Only the magic armor term is halved: armor 200 with no magic armor and no bonuses
            // gives 200.
            var armorValue = armorAbs * (1 + armorRel) + magArmorAbs * (1 + magicArmorRel) / 2f;
            // Armor reduction falls as the player's level rises: 200 armor at level 10 gives 200 /
            // (200 + 1000), about 0.167, before the two resist values are added.
            var totaolReduce = armorValue / (armorValue + PlayerManager.mainPlayer.level * 100f) + phyResist + magResist;

            // Health is divided by what remains after reduction; a reduction of 0.5 doubles it,
            // and a reduction of 1 or more makes the divisor zero or negative.
            var totalHp = (hpAbs + staAdd * 20f) * (1 + hpRel) * (1 + dodgeRel) / (1f - totaolReduce);

            // With the 110 above and a speed factor of 1, 110 × 0.05 × 50 gives 275.
            attactText.text = ((int)Mathf.Round(totalPower * totalSpeed * 0.05f * 50)).ToString();
            // Defence adds 1.2 times the recovery value to the scaled health value.
            defentText.text = ((int)Mathf.Round(totalHp * magicTotalSpeed * 0.05f * 1 + (recover + weaponHitPointSteal * 400) * 1.2f)).ToString();
            // Life steal is weighted by 400, so 5% steal adds 20 to recovery.
            recoverText.text = ((int)Mathf.Round(recover + weaponHitPointSteal * 400)).ToString();
        }

        /// <summary>
        /// 获得武器装备的威力
        /// </summary>
        /// <returns></returns>
        float GetWeaponPoint(PlayerEquip equip)
        {
            // No weapon contributes no power.
            if (equip == null)
            {
                return 0f;
            }

            var equipData = equip.data;
            var point = 0f;
            // Only one of the physical or magic power rules is used, chosen by the weapon's damage
            // type; the any-damage rule is always added.
            if (equip.damageType == EDamageType.Physical)
            {
                point += equip.GetRuleValueX(EPropertyRuleType.WeaponPhysicalPowerValue);
            }
            else
            {
                point += equip.GetRuleValueX(EPropertyRuleType.WeaponMagicPowerValue);
            }
            point += equip.GetRuleValueX(EPropertyRuleType.WeaponAnyPowerValue);

            // The rule values count only when the weapon's skill loads and has level data at index
            // 0; otherwise the result is 0.
            SkillData skill = equipData != null ? GameData.LoadSkillData(equipData.skill) : null;
            if (skill != null)
            {
                SkillLevelData skillLevelData = skill.GetLevelData(0);
                return skillLevelData == null ? 0 : skillLevelData.power + point;
            }
            return 0;
        }

        /// <summary>
        /// 计算角色属性的装备规则值
        /// </summary>
        /// <param name="_rule"></param>
        /// <returns></returns>
        float GetEquipmentRule(EPropertyRuleType _rule)
        {
            // Adds the x value of the given rule from each equipped item; empty slots and items
            // without that rule add nothing, so no equipment gives 0.
            float value = 0f;
            var caluProfession = PlayerManager.mainPlayer.profession;
            for (int i = 0, count = caluProfession.GetEquipCount(); i < count; ++i)
            {
                PlayerEquip equip = caluProfession.GetEquipByIndex(i);
                if (equip == null)
                {
                    continue;
                }
                var rule = equip.GetRuleByType(_rule);
                if (rule != null)
                {
                    value += rule.x;
                }
            }
            return value;
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// With immediate set the doors are not animated, as when the screen is reset. Clearing the
        /// slot makes the following UpdateTip only hide the tip.
        /// </summary>
        public void ShowInformation(bool immediate)
        {
            if (!immediate)
            {
                SetDoorState(false);
            }

            _currentSlot = null;
            rightTitleText.text = StringProvider.LoadString("ui", "装备界面", "@角色信息");
            // Moving the bag to 700 on every axis takes it out of view while the information panel
            // moves to zero.
            bagTransform.anchoredPosition3D = Vector3.one * 700f;
            informationTransform.anchoredPosition3D = Vector3.zero;

            bag.HideTip();
            UpdateTip();
        }

        /// <summary>
        /// The doors animate on every call, but the bag is rebuilt only when a different slot is
        /// picked; clicking the same slot again only refreshes the tip.
        /// </summary>
        public void ShowBag(EquipmentUISlot slot)
        {
            SetDoorState(false);
            if (_currentSlot != slot)
            {
                _currentSlot = slot;
                // The hand slot uses its own title key; other parts look up their enum name in the
                // rule string table.
                if (slot.equipPartType == EEquipPart.Hand)
                {
                    rightTitleText.text = StringProvider.LoadString("ui", "装备Tip", "Weapon");
                }
                else
                {
                    rightTitleText.text = StringProvider.LoadString("rule", "EEquipPart", slot.equipPartType.ToString());
                }
                // The bag lists items for this part and calls UpdateTipAction when one is chosen.
                bag.InitEquipmentItems(slot.equipPartType, UpdateTipAction);

                bagTransform.anchoredPosition3D = Vector3.zero;
                informationTransform.anchoredPosition3D = Vector3.one * 700f;
            }

            UpdateTip();
        }

        /// <summary>
        /// When the unlock check fails a message is shown and the setting is left as it was.
        /// </summary>
        public void OnChangeShowPanoply()
        {
            if (!PlayerManager.IsSystemUnlock(90000018))
            {
                Messages.Show(StringProvider.LoadString("ui", "装备界面", "@时装未解锁"));
                return;
            }

            // The new value is sent through PlayerManager and the buttons are switched at once to
            // match it.
            var show = !PlayerManager.usePanoply;
            PlayerManager.SC_ChangeUsePanoply(show);
            closePanoplyBtn.gameObject.SetActive(show);
            openPanoplyBtn.gameObject.SetActive(!show);
        }

        /// <summary>
        /// Runs on PlayerManager's setting change event and applies the current panoply choice to
        /// the soldier model.
        /// </summary>
        private void HandleOnChangeShowPanoply()
        {
            var playerSoldier = PlayerManager.mainSoldier;
            playerSoldier.SC_SetPanoply(PlayerManager.usePanoply, PlayerManager.equipedPanoply);
            playerSoldier.RefreshPanoply();
        }

        /// <summary>
        /// Closes both tips before loading the profession change UI; OnUIEnable then turns off
        /// actor dragging.
        /// </summary>
        public void OpenChangeProfessionUI()
        {
            if (_tip != null)
            {
                _tip.Close();
            }

            bag.HideTip();
            UIManager.LoadProxy("转职界面");
        }
        #endregion
    }
}
