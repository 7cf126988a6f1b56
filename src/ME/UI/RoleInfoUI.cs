/*
 * Shows another player's role panel: the inspected player's portrait, name, equipment slots,
 * computed attack and defence scores, and their main soldier's 3D actor placed inside the panel.
 * Everything is read from PlayerManager.inspectedOtherPlayer, so that player must be set before
 * the panel is enabled or started. OnEnable fills the panel, Start places the actor once, and
 * OpenUI and CloseUI(Action) play the move tweens while coroutines show or hide the actor.
 * Selecting a slot through ShowBag loads an equipment tip on demand. The action buttons lead to a
 * confirm window, and confirming a friend removal sends a request and closes the panel when the
 * reply arrives.
 */
using ME.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using ME.Utils;
using UnityEngine;
using UnityEngine.UI;
using pelvavio;
using ME.Localization;

namespace ME.UI
{
    /// <summary>
    /// 配置寄存的信息ui(左边的背包)
    /// </summary>
    public class RoleInfoUI : Frame
    {
        [SerializeField]
        public Text nameText;
        [SerializeField]
        public Image portraitImage;
        [SerializeField]
        public RectTransform tipParent;
        [SerializeField]
        public Transform actorPositionTransform;
        [SerializeField]
        public DragProxyUI dragProxy;

        [SerializeField]
        public List<EquipmentUISlot> slots;
        [SerializeField]
        public GameObject selectedSlotGo;
        [SerializeField]
        public GameObject boardGo;
        [SerializeField]
        public List<UITweener> moveInOuts; //动画
        [SerializeField]
        public GameObject actorHideEffect; //角色消失特效

        [SerializeField]
        public List<UITweener> leftOpenEffects; //装备ui左边出来的特效

        [SerializeField]
        public Text attactText;  //攻击力
        [SerializeField]
        public Text defentText;     //防御力

        [SerializeField]
        public EquipTipsUI tipUI;
        [SerializeField]
        public UIPlayTween tipPlayTween;

        /// <summary>
        /// Selected slot. While it is null, UpdateTip keeps the tip hidden; ShowBag sets it, and
        /// ShowInformation and CloseUI(Action) clear it.
        /// </summary>
        private EquipmentUISlot _currentSlot;
        /// <summary>
        /// True once the tip's pop tween has played forward; EquipTipClose resets it so the next
        /// shown tip pops again.
        /// </summary>
        private bool popTipFlag = false;
        /// <summary>
        /// Cloak child of the actor, looked up once in Start and hidden again each time _ShowActor
        /// re-enables the actor.
        /// </summary>
        private Transform _actorCloak; 

        /// <summary>
        /// 装备按钮
        /// </summary>
        [SerializeField] public GameObject buttonGridRoot;
        [SerializeField] public GameObject buttonTemplate;
        [SerializeField] public GameObject confirmWindow;

        [SerializeField] public Text confirmTitle;
        [SerializeField] public Text confirmContent;
        [SerializeField] public Text confirmBtnText;
        [SerializeField] public Text cancelBtnText;

        /// <summary>
        /// Button objects kept in step with actionTypeList: a button's index in this list is the
        /// index ClickAction reads from actionTypeList.
        /// </summary>
        private List<GameObject> cachedButtonList = new List<GameObject>();
        private List<ActionType> actionTypeList = new List<ActionType>();
        /// <summary>
        /// Action waiting for confirmation. ClickAction sets it, ShowConfirmWindow and
        /// ConfirmAction read it, and CancelAction resets it to Nothing.
        /// </summary>
        ActionType confirmActionType = ActionType.Nothing;

        public EquipmentUISlot currentSlot
        {
            get { return _currentSlot; }
        }

        /// <summary>
        /// Unity calls this before Start, so the slots and scores are filled before the actor is
        /// placed. The inspected player and its main soldier are used without null checks.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            //信息面板固定是别人信息面板
            Player player = PlayerManager.inspectedOtherPlayer;
            PlayerSoldier mainhero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();
            portraitImage.sprite = AtlasFinder.LoadSprite(mainhero.GetClazzIcon());
            nameText.text = player.name;

            SetEquipments();
            // Reset hides the selected-slot marker and, through ShowInformation, clears the
            // selection and hides the tip.
            Reset();
            // The coroutine is started by name so that the string StopCoroutine calls here and in
            // UpdateTip can stop it; stopping first keeps a second enable from running two loops.
            StopCoroutine("_RandomAnim");
            StartCoroutine("_RandomAnim");
        }

        /// <summary>
        /// Turns off the actor proxy of PlayerManager.mainSoldier when both it and its proxy exist.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            var mainhero = PlayerManager.mainSoldier;
            if (mainhero != null && mainhero.actorProxy != null)
            {
                mainhero.actorProxy.enabled = false;
            }
        }

        /// <summary>
        /// Runs once, after the first OnEnable. It moves the inspected soldier's actor proxy under
        /// actorPositionTransform at local position (0, 0, -50), tilts it 15 degrees about X and
        /// scales it by 500. The confirm window starts hidden.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            PlayerSoldier hero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();

            if (hero.actorProxy != null)
            {
                hero.actorProxy.enabled = true;
                _actorCloak = TransformEx.Find(hero.actorProxy.transform, "pifengtest");
                if (_actorCloak != null)
                {
                    _actorCloak.gameObject.SetActive(false);
                }
                hero.actorProxy.transform.SetParent(actorPositionTransform);
                hero.actorProxy.transform.localPosition = new Vector3(0, 0, -50);
                hero.actorProxy.localRotation = Quaternion.Euler(15, 0, 0);
                hero.actorProxy.localScale = UnityEngine.Vector3.one * 500;
            }
            confirmWindow.SetActive(false);
        }

        /// <summary>
        /// Closes the tip only if it was ever loaded, because tipUI is created lazily in
        /// OnEquipmentTipUIInstanced.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (tipUI != null)
            {
                tipUI.Close();
            }
        }

        /// <summary>
        /// Only Friend adds a button (DelFriend). Any other source type leaves actionTypeList
        /// empty, so no action buttons are listed.
        /// </summary>
        public void SetActionButton(SourceType type)
        {
            actionTypeList.Clear();
            switch (type)
            {
                case SourceType.Friend:
                    actionTypeList.Add(ActionType.DelFriend);
                    break;
                default:
                    break;
            }

            Action<GameObject> callback = (obj) =>
            {
                // The index is looked up when the callback runs, and the click handler captures
                // it. For example, the first button gives index 0, which ClickAction maps to
                // actionTypeList[0].
                int index = cachedButtonList.IndexOf(obj);
                var roleInfoActionBtn = obj.GetComponent<RoleInfoActionButton>();
                roleInfoActionBtn.clickEvent += () =>
                {
                    ClickAction(index);
                };
            };

            // Sets up each button for the ActionType at its position in the list.
            Action<GameObject, ActionType> proc = (obj, actionType) =>
            {
                var roleInfoActionBtn = obj.GetComponent<RoleInfoActionButton>();
                roleInfoActionBtn.SetButton(actionType);
            };
            UIUtils.ShowGrid<ActionType>(actionTypeList, buttonGridRoot.transform, cachedButtonList, buttonTemplate, callback, proc, 0);
        }

        /// <summary>
        /// Calls RefreshAnimation(false) once, then loops forever: it waits a random time between
        /// the two preference values and calls RefreshAnimation(true). The loop ends only through
        /// StopCoroutine or when the object is disabled.
        /// </summary>
        private IEnumerator _RandomAnim()
        {
            float min = GameData.GetFloatPref("随机间隔下");
            float max = GameData.GetFloatPref("随机间隔上");
            PlayerSoldier hero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();
            if (hero != null) hero.RefreshAnimation(false);
            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
                // The soldier is fetched again after each wait, so a null result skips that
                // refresh instead of ending the loop.
                hero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();
                if (hero != null) hero.RefreshAnimation(true);
            }
        }

        private void Reset()
        {
            selectedSlotGo.SetActive(false);
            ShowInformation(true);
        }

        /// <summary>
        /// 初始化装备
        /// </summary>
        void SetEquipments()
        {
            // Each slot is filled from the main soldier's equipment for the slot's own part type.
            // After that, the scores are recomputed from the profession's equipment.
            for (int i = 0, max = slots.Count; i < max; i++)
            {
                EquipmentUISlot slot = slots[i];
                PlayerEquip equip = PlayerManager.inspectedOtherPlayer.GetMainSoldier().GetEquip(slot.equipPartType);
                slot.SetEquipment(equip);
            }
            CaluEquipmentPoint();
        }

        /// <summary>
        /// Ignores the given item and refreshes the tip from _currentSlot.
        /// </summary>
        void UpdateTipAction(UIItemTemplate equip)
        {
            UpdateTip();
        }

        /// <summary>
        /// Hides the tip first, so it stays hidden when there is no selected slot or the slot is
        /// empty. On first use the tip is loaded through a UI proxy. If the proxy is already
        /// instanced, the handler runs at once; otherwise it runs when the asset is instanced. Once
        /// a slot is selected, the soldier's animation and the random-animation loop stop, even if
        /// the slot is empty.
        /// </summary>
        private void UpdateTip()
        {
            if (tipUI != null)
            {
                tipUI.gameObject.SetActive(false);
            }
            if (_currentSlot == null)
            {
                return;
            }
            if (_currentSlot.item != null && _currentSlot.item.item != null)
            {
                if (tipUI == null)
                {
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
                    tipUI.SetEquipInfo(_currentSlot.item.item as PlayerEquip, false);
                    tipUI.gameObject.SetActive(true);
                    // The pop tween plays forward only once between EquipTipClose calls, so moving
                    // between slots does not replay it.
                    if (!popTipFlag)
                    {
                        tipPlayTween.Play(true);
                        popTipFlag = true;
                    }
                }
            }
            PlayerManager.inspectedOtherPlayer.GetMainSoldier().StopAnim();
            StopCoroutine("_RandomAnim");
        }

        /// <summary>
        /// Keeps the tip component from the loaded proxy and moves it to tipParent. It fills the
        /// tip with the selected equipment and that item's screen position. If the selection was
        /// cleared while loading, it returns before hiding the previous/next buttons.
        /// </summary>
        void OnEquipmentTipUIInstanced(object sender, EventArgs args)
        {
            UIProxy proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }
            tipUI = proxy.gameObject.GetComponentInChildren<EquipTipsUI>();
            tipUI.transform.position = tipParent.position;
            if (_currentSlot == null)
            {
                return;
            }
            if (_currentSlot.item != null && _currentSlot.item.item != null)
            {
                tipUI.SetEquipInfo(_currentSlot.item.item as PlayerEquip, _currentSlot.item.transform.position);
            }

            //不需要上一个下一个功能
            tipUI.PreviousEquipmentButton.gameObject.SetActive(false);
                tipUI.NextEquipmentButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// 开启ui移动动画
        /// moveEnd - 移动结束事件
        /// </summary>
        public void OpenUI(Action moveEnd)
        {
            //角色消失特效
            actorHideEffect.SetActive(false);
            //主界面
            for (int i = 0, max = moveInOuts.Count; i < max; i++)
            {
                // Zero delay, played in reverse, is the opening move; CloseUI(Action) plays the
                // same tweens forward.
                moveInOuts[i].delay = 0;
                moveInOuts[i].PlayReverse(); //动画反播
            }
            //从左边出现的特效
            if (moveInOuts.Count > 0)
            {
                // Old finish callbacks are cleared first, so earlier opens and closes do not
                // stack. moveEnd is added before ShowActor, so the caller is notified before the
                // actor coroutine starts.
                moveInOuts[0].onFinished.Clear();
                moveInOuts[0].AddOnFinished(moveEnd);
                moveInOuts[0].AddOnFinished(ShowActor); //动画完毕显示角色
            }
            // Started by name so that CloseUI(Action) can stop it if the panel closes within its
            // 0.3 second wait.
            StartCoroutine("_ShowLeftOpenEffect");
        }

        /// <summary>
        /// Destroys the inspected soldier's actor object, if there is one, before clearing the
        /// inspect info. After the clear, the other methods here can no longer reach that player.
        /// DestoryUI is called even when no player was being inspected.
        /// </summary>
        public void CloseUI()
        {
            if (PlayerManager.inspectedOtherPlayer != null)
            {
                if (PlayerManager.inspectedOtherPlayer.GetMainSoldier() != null && PlayerManager.inspectedOtherPlayer.GetMainSoldier().actorProxy != null)
                    UnityEngine.GameObject.Destroy(PlayerManager.inspectedOtherPlayer.GetMainSoldier().actorProxy.gameObject);
                PlayerManager.ClearInspectPlayerInfo();
            }
            DestoryUI();
        }

        /// <summary>
        /// 关闭ui移动动画
        /// moveEnd - 移动结束事件
        /// </summary>
        public void CloseUI(Action moveEnd)
        {
            //角色消失特效
            actorHideEffect.SetActive(false);
            // Clearing the selection before UpdateTip makes it hide the tip and return early.
            _currentSlot = null;
            UpdateTip();
            // Set to true when any tween is still enabled. Those tweens get no delay, and the
            // others wait 0.3 seconds. The actor is hidden only when every tween was disabled.
            bool noEnabled = false;
            for (int i = 0, max = moveInOuts.Count; i < max; i++)
            {
                if (moveInOuts[i].enabled)
                {
                    noEnabled = true;
                    moveInOuts[i].delay = 0;
                }
                else
                {
                    moveInOuts[i].delay = 0.3f;
                }
                moveInOuts[i].PlayForward(); //正放动画
            }
            if (moveInOuts.Count > 0)
            {
                // Replaces any ShowActor callback left by OpenUI, so the actor is not shown again
                // when the close move ends.
                moveInOuts[0].onFinished.Clear();
                moveInOuts[0].AddOnFinished(moveEnd);
            }
            if (!noEnabled)
            {
                StopCoroutine("_ShowActor");
                StartCoroutine("_HideActor");
            }
            StopCoroutine("_ShowLeftOpenEffect");
        }

        /// <summary>
        /// The index comes from the button's position in cachedButtonList and must be within
        /// actionTypeList.
        /// </summary>
        void ClickAction(int index)
        {
            confirmActionType = actionTypeList[index];
            ShowConfirmWindow();
        }

        /// <summary>
        /// Builds four localized keys from the action's prefix plus a fixed suffix. For actions
        /// without a prefix the prefix is empty, so the bare suffixes are looked up. For DelFriend,
        /// the content text is formatted with the inspected player's name.
        /// </summary>
        void ShowConfirmWindow()
        {
            string titleStr = string.Empty;
            string contentStr = string.Empty;
            string confirmStr = string.Empty;
            string cancelStr = string.Empty;
            string specKey = string.Empty;
            switch (confirmActionType)
            {
                case ActionType.DelFriend:
                    specKey = "@删除好友";
                    break;
                default:
                    break;
            }
            titleStr = StringProvider.LoadString("ui", "其他角色信息界面", specKey + "Title");
            contentStr = StringProvider.LoadString("ui", "其他角色信息界面", specKey + "正文");
            confirmStr = StringProvider.LoadString("ui", "其他角色信息界面", specKey + "确定");
            cancelStr = StringProvider.LoadString("ui", "其他角色信息界面", specKey + "取消");
            switch (confirmActionType)
            {
                case ActionType.DelFriend:
                    contentStr = string.Format(contentStr, PlayerManager.inspectedOtherPlayer.name);
                    break;
                default:
                    break;
            }
            confirmTitle.text = titleStr;
            confirmContent.text = contentStr;
            cancelBtnText.text = cancelStr;
            confirmBtnText.text = confirmStr;
            confirmWindow.SetActive(true);
        }

        /// <summary>
        /// Turning the effect off and then on restarts it even if it is still active. The coroutine
        /// waits 0.1 seconds before stopping the animation, turning off the proxy and hiding the
        /// board. It then waits 0.2 seconds more before turning the effect off.
        /// </summary>
        private IEnumerator _HideActor()
        {
            actorHideEffect.SetActive(false);
            actorHideEffect.SetActive(true);
            PlayerSoldier hero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();
            yield return new WaitForSeconds(0.1f);
            hero.StopAnim();
            if (hero.actorProxy != null)
            {
                hero.actorProxy.enabled = false;
            }
            boardGo.SetActive(false); //角色平台
            GameAudio.PlayByName("背包栏角色出现");
            yield return new WaitForSeconds(0.2f);
            actorHideEffect.SetActive(false);
        }

        /// <summary>
        /// Used as a tween finish callback, so it starts the coroutine by name, which _HideActor's
        /// caller can later stop.
        /// </summary>
        private void ShowActor()
        {
            StartCoroutine("_ShowActor");
        }

        /// <summary>
        /// Shows the board, then after 0.2 seconds restarts the effect, refreshes the animation,
        /// turns on the proxy and hides the cloak again.
        /// </summary>
        private IEnumerator _ShowActor()
        {
            boardGo.SetActive(true); //角色平台
            yield return new WaitForSeconds(0.2f);
            actorHideEffect.SetActive(false);
            actorHideEffect.SetActive(true);

            PlayerSoldier hero = PlayerManager.inspectedOtherPlayer.GetMainSoldier();
            hero.RefreshAnimation(false);
            if (hero.actorProxy != null)
            {
                hero.actorProxy.enabled = true;
                if (_actorCloak != null)
                {
                    _actorCloak.gameObject.SetActive(false);
                }
            }
            GameAudio.PlayByName("背包栏角色出现");
        }

        /// <summary>
        /// Hides every effect, waits 0.3 seconds, then turns each one on again and replays it from
        /// the start, so a reopen always begins from the left.
        /// </summary>
        private IEnumerator _ShowLeftOpenEffect()
        {
            //全部失效
            for (int i = 0; i < leftOpenEffects.Count; i++)
            {
                leftOpenEffects[i].gameObject.SetActive(false);
            }

            // If CloseUI(Action) stops the coroutine during this wait, the effects stay hidden.
            yield return new WaitForSeconds(0.3f);

            //从左边出现
            for (int i = 0; i < leftOpenEffects.Count; i++)
            {
                leftOpenEffects[i].gameObject.SetActive(true);
                leftOpenEffects[i].ResetToBeginning();
                leftOpenEffects[i].PlayForward();
            }
        }

        /// <summary>
        /// 计算装备战力
        /// </summary>
        void CaluEquipmentPoint()
        {
            // Reads the profession's equipment, while SetEquipments reads the main soldier's. The
            // hand item supplies both the weapon damage and the skill whose total time sets the
            // attack rate.
            PlayerProfession clazz = PlayerManager.inspectedOtherPlayer.profession;
            SkillData skill = null;
            PlayerEquip equip = clazz.GetEquipByPart(EEquipPart.Hand);
            if (equip != null)
            {
                var data = equip.data;
                if (data != null)
                {
                    skill = GameData.LoadSkillData(data.skill);
                }
            }
            // With nothing in the hand slot, or a weapon skill that fails to load, the soldier's
            // default attack skill supplies the attack interval; an empty slot's weapon damage stays 0.
            if (skill == null)
            {
                skill = PlayerManager.inspectedOtherPlayer.GetMainSoldier().data.GetDefaultSkill();   //默认攻击
            }
            float skillTotalTime = (float)skill.totalTime;
            // Zero when the hand slot is empty.
            float weaponPoint = GetWeaponPoint(equip);   //武器伤害
            float PhysicalDamageAbs = GetEquipmentRule(EPropertyRuleType.PhysicalDamageAbs); //物理伤害百分比
            float strAdd = GetEquipmentRule(EPropertyRuleType.StrAdd); //力量
            float agiAdd = GetEquipmentRule(EPropertyRuleType.AgiAdd); //敏
            // Values read as percentages are divided by 100. For example, a summed rule value of
            // 25 becomes 0.25.
            float PhysicalDamageRel = (float)GetEquipmentRule(EPropertyRuleType.PhysicalDamageRel) / 100f;  //物理伤害加成

            float MagicDamageAbs = GetEquipmentRule(EPropertyRuleType.MagicDamageAbs); //魔法伤害百分比
            float intAdd = GetEquipmentRule(EPropertyRuleType.IntAdd);
            float MagicDamageRel = (float)GetEquipmentRule(EPropertyRuleType.MagicDamageRel) / 100f;  //魔法伤害加成

            float CriticalProb = (float)GetEquipmentRule(EPropertyRuleType.CriticalProb) / 100f;//暴击几率
            float CriticalAdd = (float)GetEquipmentRule(EPropertyRuleType.CriticalAdd) / 100f;//暴击加成
            float WeaponSpeed = (float)GetEquipmentRule(EPropertyRuleType.WeaponSpeed) / 100f;  //武器速度
            float SpellOnStrike = (float)GetEquipmentRule(EPropertyRuleType.SpellOnStrike) / 100f;  //施法速度  每次攻击
            float EnergyRecoverAmp = (float)GetEquipmentRule(EPropertyRuleType.EnergyRecoverAmp) / 100f;  //能量增幅  每次攻击
            float MoveSpeedRel = (float)GetEquipmentRule(EPropertyRuleType.MoveSpeedRel) / 100f;  //行动速度  每次攻击
            float AmpAnySpellSpeed = (float)GetEquipmentRule(EPropertyRuleType.AmpAnySpellSpeed) / 100f;  //速度和施法速度  每次攻击
            float SpellOnStriken = (float)GetEquipmentRule(EPropertyRuleType.SpellOnStriken) / 100f;  //施法速度  受到伤害
            float WeaponBuff = (float)GetEquipmentRule(EPropertyRuleType.WeaponBuff) / 100f;  //属性增益   每次攻击
            float WeaponBuffSelf = (float)GetEquipmentRule(EPropertyRuleType.WeaponBuffSelf) / 100f;  //自身属性加成   每次攻击

            float ArmorAbs = GetEquipmentRule(EPropertyRuleType.ArmorAbs); //护甲数值
            float ArmorRel = (float)GetEquipmentRule(EPropertyRuleType.ArmorRel) / 100f;  //护甲百分比
            float MagicArmorAbs = GetEquipmentRule(EPropertyRuleType.MagicArmorAbs); //魔抗数值
            float MagicResist = (float)GetEquipmentRule(EPropertyRuleType.MagicResist) / 100f;  //魔抗百分比
            float PhysicalResist = (float)GetEquipmentRule(EPropertyRuleType.PhysicalResist) / 100f;  //物理减免百分比
            float MagicResistDef = (float)GetEquipmentRule(EPropertyRuleType.MagicResist) / 100f;  //魔法减免百分比

            float HitPointAbs = GetEquipmentRule(EPropertyRuleType.HitPointAbs); //生命值数值
            float StaAdd = GetEquipmentRule(EPropertyRuleType.StaAdd);//耐力
            float HitPointRel = (float)GetEquipmentRule(EPropertyRuleType.HitPointRel) / 100f;  //生命值百分比
            float DodgeRel = (float)GetEquipmentRule(EPropertyRuleType.DodgeRel) / 100f;  //闪避百分比
            float HpurAbs = GetEquipmentRule(EPropertyRuleType.Recover);  //恢复值
            float WeaponHitPointSteal = (float)GetEquipmentRule(EPropertyRuleType.WeaponHitPointSteal) / 100f;  //生命吸取值

            // Added to both the physical and the magic totals.
            float BasicPropertiesAbs = GetEquipmentRule(EPropertyRuleType.BasicPropertiesAbs);
            // For example, weapon 75, physical damage 10, strength 10, agility 5 and basic 0, with
            // 20 percent physical bonus, gives (75+10+10+5+0) * 1.2 = 120.
            float physicsTotal = (weaponPoint + PhysicalDamageAbs + strAdd + agiAdd + BasicPropertiesAbs) * (1 + PhysicalDamageRel);
            float magicTotal = (weaponPoint + MagicDamageAbs + intAdd + BasicPropertiesAbs) * (1 + MagicDamageRel);
            //面板攻击力
            float attackValueTotal = 0f;
            // Warriors and thieves use the physical total and mages use the magic total. Every
            // other profession adds the two together.
            switch (PlayerManager.inspectedOtherPlayer.professionType)
            {
                case Profession.enmProfession_Warrior:
                case Profession.enmProfession_Thieves:
                    attackValueTotal = physicsTotal;
                    break;
                case Profession.enmProfession_Mage:
                    attackValueTotal = magicTotal;
                    break;
                default:
                    attackValueTotal = physicsTotal + magicTotal;
                    break;
            }
            // Dividing by 1/(rate) is the same as multiplying by (1+WeaponSpeed)/totalTime. For
            // example, 100 attack, 0.2 crit chance, 0.5 crit bonus, 0.1 speed and totalTime 2 give
            // 100 * 1.1 * 1.1 / 2 = 60.5.
            float finalAttackValue = attackValueTotal * (1 + CriticalProb * CriticalAdd) / (1f / (1 / skillTotalTime * (1 + WeaponSpeed))); //技能间隔却的伤害输出

            //战斗力显示的
            float atkPoint = 1 + (SpellOnStrike + EnergyRecoverAmp + MoveSpeedRel + AmpAnySpellSpeed + WeaponBuff + SpellOnStriken + WeaponBuffSelf) * 0.2f;
            // Each multiplier adds a fifth of the summed fractions. For example, fractions summing
            // to 0.5 give 1 + 0.1 = 1.1.
            float hdAttackPoint = 1 + (EnergyRecoverAmp + MoveSpeedRel + AmpAnySpellSpeed + WeaponBuff + SpellOnStriken) * 0.2f;
            // Only the magic part is halved. For example, armour 300 and magic armour 100, with no
            // percentage bonus, give 300 + 50 = 350.
            float defence = ArmorAbs * (1 + ArmorRel) + MagicArmorAbs * (1 + MagicResist) / 2;
            // With defence 350 at level 10 this gives 350 / 1350, about 0.259, before the two
            // resist fractions are added.
            float defenceRealy = defence / (defence + PlayerManager.inspectedOtherPlayer.level * 100f) + PhysicalResist + MagicResistDef;
            // For example, 1000 hit points and 50 stamina give 2000, and divided by 1 - 0.259 that
            // is about 2699 when no other bonus applies.
            float hitpointReal = (HitPointAbs + StaAdd * 20) * (1 + HitPointRel) * (1 + DodgeRel) / (1 - defenceRealy);
            // 0.05 * 50 makes a factor of 2.5. The example value 60.5 with multiplier 1 shows 151.
            attactText.text = Mathf.RoundToInt(finalAttackValue * atkPoint * 0.05f * 50).ToString();
            // By precedence the bracketed recovery term is added after the hit-point product. For
            // example, 2699 * 0.05 + 10 * 1.2 is about 147.
            defentText.text = Mathf.RoundToInt(hitpointReal * hdAttackPoint * 0.05f * 1 + (HpurAbs + WeaponHitPointSteal * 400) * 1.2f).ToString();
        }

        /// <summary>
        /// Adds the physical or the magic power value, chosen by the item's damage type, then the
        /// any-power value. The sum is added to the level-0 power of the weapon's skill. For
        /// example, power 50, physical 20 and any 5 give 75. The result is 0 when the item is null
        /// or the skill or its level data cannot be loaded.
        /// </summary>
        private float GetWeaponPoint(PlayerEquip equip)
        {
            if (equip == null)
            {
                return 0f;
            }
            var data = equip.data;
            float point = 0f;
            if (equip.damageType == EDamageType.Physical)
            {
                point += equip.GetRuleValueX(EPropertyRuleType.WeaponPhysicalPowerValue);
            }
            else
            {
                point += equip.GetRuleValueX(EPropertyRuleType.WeaponMagicPowerValue);
            }
            point += equip.GetRuleValueX(EPropertyRuleType.WeaponAnyPowerValue);
            SkillData skill = GameData.LoadSkillData(data.skill);
            if (skill != null)
            {
                SkillLevelData levelData = skill.GetLevelData(0);
                return levelData != null ? levelData.power + point : 0f;
            }
            return 0f;
        }

        /// <summary>
        /// Adds up rule.x for the given rule type over every non-null equipment of the profession.
        /// Items without that rule add nothing, so no matching equipment gives 0.
        /// </summary>
        private float GetEquipmentRule(EPropertyRuleType _rule)
        {
            float value = 0f;
            PlayerProfession clazz = PlayerManager.inspectedOtherPlayer.profession;
            for (int i = 0, max = clazz.GetEquipCount(); i < max; i++)
            {
                PlayerEquip equip = clazz.GetEquipByIndex(i);
                if (equip == null)
                {
                    continue;
                }
                PropertyRuleData rule = equip.GetRuleByType(_rule);
                if (rule != null)
                {
                    value += rule.x;
                }
            }
            return value;
        }

        /// <summary>
        /// Sets the selected slot and refreshes the tip; choosing the same slot again just
        /// refreshes it.
        /// </summary>
        public void ShowBag(EquipmentUISlot slot)
        {
            if (_currentSlot != slot)
            {
                _currentSlot = slot;
            }

            UpdateTip();
        }

        /// <summary>
        /// Does nothing until the tip has been loaded. Resetting popTipFlag lets the next tip play
        /// its pop tween again.
        /// </summary>
        public void EquipTipClose()
        {
            if (tipUI != null)
            {
                tipUI.gameObject.SetActive(false);//避免拖动道具时ui出错
                popTipFlag = false;
                tipPlayTween.Play(false);
            }
        }

        /// <summary>
        /// Clears the selection, so UpdateTip hides the tip. The immediate argument does not change
        /// anything here.
        /// </summary>
        public void ShowInformation(bool immediate)
        {
            _currentSlot = null;
            UpdateTip();
        }

        /// <summary>
        /// Only DelFriend does anything; Nothing and any other value leave the confirm window as it
        /// is.
        /// </summary>
        public void ConfirmAction()
        {
            switch (confirmActionType)
            {
                case ActionType.DelFriend:
                    {
                        int playerID = PlayerManager.inspectedOtherPlayer.guid;
				        // The returned session ID ties the reply to this request.
				        int sessionID = PlayerManager.SendRemoveFriend(playerID);
                        GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, (msg) => {
                            MessageResponse res = msg as MessageResponse;
                            // The reply's error code is compared with a fixed constant parsed from
                            // hexadecimal. A match shows a localized message and leaves the friend
                            // and the panel as they are.
                            if ((long)res.error_code == Convert.ToInt64("8002101A", 16))
                            {
                                Messages.Show(StringProvider.LoadString("ui", "其他角色信息界面", "@删除好友冷却未到"));
                            }
                            else
                            {
                                // Every other error code removes the friend locally and then
                                // destroys the panel through the parameterless CloseUI.
                                PlayerManager.RemoveFriend(playerID);
                                CloseUI();
                            }
                        }, true);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Resets the pending action so a later ConfirmAction does nothing until a button is
        /// clicked again.
        /// </summary>
        public void CancelAction()
        {
            confirmActionType = ActionType.Nothing;
            confirmWindow.SetActive(false);
        }

        public enum ActionType
        {
            /// <summary>
            /// Nothing is -1, which makes DelFriend 0.
            /// </summary>
            Nothing = -1,
            DelFriend,
        }

        /// <summary>
        /// 展示界面来源类型
        /// </summary>
        public enum SourceType
        {
            /// <summary>
            /// Only Friend gets an action button in SetActionButton; Inspect and Chat show none.
            /// </summary>
            Friend,
            Inspect,
            Chat
        }
    }
}
