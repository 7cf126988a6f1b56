/*
 * Drives one skill button in the battle HUD. SetSkill binds either a live Skill or only a
 * SkillData. A live Skill brings icon, passive state, cooldown and caster events; a SkillData
 * alone is display-only, non-interactable and bound to the main soldier. Register subscribes to
 * the caster's resource event for the cost type and refreshes at once, and those handlers recolour
 * the icon through UpdateIconColor. UseSkill forwards a press to the caster and shows hints by
 * result, while StartCooldown runs a coroutine mirroring the remaining cooldown each frame.
 * OnDestroy removes the subscriptions made by SetSkill and Register.
 */
using UnityEngine;
using System.Collections;
using ME.Entity;
using static ME.Utils.RefProperties;

namespace ME.UI
{
    public class BattleUISkillItem : MonoBehaviour
    {
        /// <summary>
        /// Slot index passed to the caster's UseSpellWithUsage when the button is pressed.
        /// </summary>
        public int index;

        public UnityEngine.UI.Image iconImage;
        public UnityEngine.UI.Image usingImage;
        public UITweener usingTweener;

        public UnityEngine.UI.Image cdMaskImage;
        public Transform cdIndicatorTransform;
        public UnityEngine.UI.Text cdText;
        public UITweener[] cdTweeners;
        public GameObject cdEndEffect;

        public UnityEngine.UI.Button skillButton;

        public GameObject peanGo;
        public UnityEngine.UI.Image[] peanImages;
        public GameObject peanFullGo;
        public GameObject passiveGo;

        public UnityEngine.UI.Image iconFrameImage;

        /// <summary>
        /// Only the Skill overload of SetSkill sets _skill. After the SkillData overload it stays
        /// null, and the handlers that check _skill instead of _skillData then do nothing.
        /// </summary>
        private Skill _skill;      // 技能控制
        private SkillData _skillData;
        private PlanetSoldier _soldier; // 玩家英雄

        /// <summary>
        /// Detaches every handler this item attached, so the skill and soldier no longer call into
        /// a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            if (_skill != null)
            {
                _skill.CoolingStarted -= StartCooldown;
                _skill.Unregister2("OnBegin", OnSkillBegin);
                _skill.Unregister2("OnFinish", OnSkillFinish);
            }
            if (_soldier != null)
            {
                _soldier.Unregister1("RecvDamage", OnPlanetSoldierHPChange);
                _soldier.Unregister1("OnEnergyChanged", OnPlanetSoldierMPChange);
                _soldier.Unregister1("OnSpecialChanged", OnPlanetSoldierSPChange);
                _soldier.Unregister2("OnSkillStarted", OnPlanetSoldierSkillStarted);
                _soldier.Unregister1("AddBuff", OnPlanetSoldierAddBuff);
                _soldier.Unregister1("RemoveBuff", OnPlanetSoldierRemoveBuff);
                _soldier.Unregister1("OnPeanyChanged", OnPlanetSoldierPeanChange);
            }
        }

        //==================Pubilc Method==========================//

        public void SetSkill(Skill skill)
        {
            // A null skill leaves an empty, disabled slot and returns before any binding.
            if (null == skill)
            {
                iconImage.gameObject.SetActive(false);
                skillButton.interactable = false;
                cdMaskImage.fillAmount = 0;

                peanGo.SetActive(false);
                return;
            }

            _skill = skill;
            _skillData = _skill.data;
            _soldier = _skill.caster;

            // Removed first so that binding the same skill again does not attach StartCooldown
            // twice when it is re-added below.
            _skill.CoolingStarted -= StartCooldown;

            // Relies on _soldier having just been set from the skill's caster.
            Register(_skill.data.costType);

            iconImage.gameObject.SetActive(true);
            skillButton.interactable = true;
            iconImage.sprite = AtlasFinder.LoadSprite(_skill.data.icon);

            if (iconFrameImage != null)
            {
                // A negative costValue selects a different frame sprite from the non-negative
                // case.
                if (_skillData.costValue < 0)
                {
                    iconFrameImage.sprite = AtlasFinder.LoadSprite("技能边框_剑盾");
                }
                else
                {
                    iconFrameImage.sprite = AtlasFinder.LoadSprite("技能边框_1");
                }
            }

            // Passive skills get the usingImage overlay shown permanently, a passive marker and a
            // disabled button.
            usingImage.gameObject.SetActive(_skill.usage == ESkillUsage.Passive);
            usingImage.sprite = AtlasFinder.LoadSprite("战斗界面_被动技能压暗");
            // The mask reuses the icon sprite so the radial cooldown fill covers the icon's shape.
            cdMaskImage.sprite = iconImage.sprite;

            skillButton.interactable = (_skill.usage != ESkillUsage.Passive);
            passiveGo.SetActive(_skill.usage == ESkillUsage.Passive);

            // If the skill is already cooling, the countdown starts at once. Either way this call
            // subscribes to CoolingStarted.
            if (_skill.isCooling)
            {
                StartCooldown(null, null);
            }
            _skill.CoolingStarted += StartCooldown;

            _skill.Register2("OnBegin", OnSkillBegin);
            _skill.Register2("OnFinish", OnSkillFinish);

            // Passive skills skip the caster's skill-start and buff events, so their icon
            // recolours only from resource events.
            if (_skill.usage != ESkillUsage.Passive)
            {
                _soldier.Register2("OnSkillStarted", OnPlanetSoldierSkillStarted);
                _soldier.Register1("AddBuff", OnPlanetSoldierAddBuff);
                _soldier.Register1("RemoveBuff", OnPlanetSoldierRemoveBuff);
            }

            // The pip row is shown only for Pean-cost skills.
            if (null != peanGo)
            {
                peanGo.SetActive(skill.data.costType == ESkillCostType.Pean);
            }
        }

		/// <summary>
		/// Display-only binding: no Skill, so no cooldown, begin/finish events or cast. Resource
		/// tracking attaches to the controller's main soldier when a BattleController exists;
		/// without one, nothing is registered.
		/// </summary>
		public void SetSkill(ME.Entity.SkillData skillData)
		{
			if (null == skillData)
			{
                if (null != peanGo)
                {
                    peanGo.SetActive(false);
                }
				return;
			}
			_skillData = skillData;

			iconImage.gameObject.SetActive(true);
			iconImage.sprite = AtlasFinder.LoadSprite(skillData.icon);
            if (iconFrameImage != null)
            {
                if (_skillData.costValue < 0)
                {
                    iconFrameImage.sprite = AtlasFinder.LoadSprite("技能边框_剑盾");
                }
                else
                {
                    iconFrameImage.sprite = AtlasFinder.LoadSprite("技能边框_1");
                }
            }
            cdMaskImage.sprite = iconImage.sprite;
            skillButton.interactable = false;

            BattleController bc = GameStory.GetController<BattleController>();
            if ( bc != null)
            {
                _soldier = bc.GetMainSoldier();
                Register(_skillData.costType);
            }

            if (null != peanGo)
            {
                peanGo.SetActive(skillData.costType == ESkillCostType.Pean);
            }
        }

        /// <summary>
        /// Unregistering before registering makes repeat calls harmless, with at most one handler
        /// per event. The direct handler call paints the current state at once. Energy and
        /// AllEnergy share a handler, as do Special and AllSpecial. Other cost types subscribe
        /// nothing.
        /// </summary>
        private void Register(ME.Entity.ESkillCostType costType)
        {
            if (null == _soldier)
            {
                return;
            }

            switch (costType)
            {
                case ME.Entity.ESkillCostType.HitPoint:
                    _soldier.Unregister1("RecvDamage", OnPlanetSoldierHPChange);
                    _soldier.Register1("RecvDamage", OnPlanetSoldierHPChange);
                    OnPlanetSoldierHPChange(_soldier);
                    break;
                case ME.Entity.ESkillCostType.AllEnergy:
                case ME.Entity.ESkillCostType.Energy:
                    _soldier.Unregister1("OnEnergyChanged", OnPlanetSoldierMPChange);
                    _soldier.Register1("OnEnergyChanged", OnPlanetSoldierMPChange);
                    OnPlanetSoldierMPChange(_soldier);
                    break;
                case ME.Entity.ESkillCostType.AllSpecial:
                case ME.Entity.ESkillCostType.Special:
                    _soldier.Unregister1("OnSpecialChanged", OnPlanetSoldierSPChange);
                    _soldier.Register1("OnSpecialChanged", OnPlanetSoldierSPChange);
                    OnPlanetSoldierSPChange(_soldier);
                    break;
                case ME.Entity.ESkillCostType.Pean:
                    _soldier.Unregister1("OnPeanyChanged", OnPlanetSoldierPeanChange);
                    _soldier.Register1("OnPeanyChanged", OnPlanetSoldierPeanChange);
                    OnPlanetSoldierPeanChange(_soldier);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A press passes the slot index to the caster unless the caster is silenced or absent. If
        /// a range-targeted skill is open, it is closed first.
        /// </summary>
        public void UseSkill()
        {
            if (_skill != null)
            {
                var soldier = _soldier;

                if (soldier.isSilent)
                {
                    Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.Silent));
                    GameAudio.PlayByName("负面反馈");
                    return;
                }

                ESkillUseResult result = ESkillUseResult.Pass;

                if (soldier == null)
                {
                    Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.NoControl));
                    GameAudio.PlayByName("负面反馈");
                    return;
                }

                Skill rangeSkill = soldier.rangeSkill;

                if (rangeSkill == null)
                {
                    result = soldier.UseSpellWithUsage(index);
                }
                else
                {
                    soldier.CloseRange(rangeSkill);

                    // Pressing the button of the open range skill itself cancels it: the hint
                    // hides and nothing is cast, unless the skill is Instant. Another skill's
                    // button casts normally. A passive open range skill falls through with result
                    // Pass.
                    if (_skill.usage == ESkillUsage.Instant || _skill != rangeSkill)
                    {
                        result = soldier.UseSpellWithUsage(index);
                    }
                    else if (_skill.usage != ESkillUsage.Passive)
                    {
                        usingImage.gameObject.SetActive(false);
                        return;
                    }
                }

                // Pass shows the static circle hint only when the caster has no skill in use.
                // OpenRange shows the second-cast hint and plays its tween. _NoPrompt plays only
                // the negative sound. Any other result plays the sound and shows its message.
                switch (result)
                {
                    case ESkillUseResult.Pass:
                    {
                        if (soldier.shapes.GetUsingSkill() == null)
                        {
                            _ShowUsingImage();
                            usingImage.sprite = AtlasFinder.LoadSprite("战斗界面_提示圈");
                            usingTweener.enabled = false;
                        }
                    }
                        break;
                    case ESkillUseResult.OpenRange:
                    {
                        _ShowUsingImage();
                        usingImage.sprite = AtlasFinder.LoadSprite("战斗界面_二段施法提示");
                        usingTweener.PlayForward();
                    }
                        break;
                    case ESkillUseResult._NoPrompt:
                    {
                        GameAudio.PlayByName("负面反馈");
                    }
                        break;
                    default:
                        {
                            GameAudio.PlayByName("负面反馈");
                            Messages.Show(Strings.GetSkillUseResult(result));
                        }
                        break;
                }
            }
            else
            {
                GameLog.Info(ELogCat.GUI, "没有实例化技能");
                Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.NoControl));
                GameAudio.PlayByName("负面反馈");
            }
        }

        //------------------------------------------------------------------------------
        // 显示使用提示框
        private void _ShowUsingImage()
        {
            usingImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Starting and stopping by name lets a restart cancel the running countdown instead of
        /// running two at once.
        /// </summary>
        public void StartCooldown(object sender, System.EventArgs args)
        {
            StopCoroutine("_StartCooldown");
            StartCoroutine("_StartCooldown");
        }

        //------------------------------------------------------------------------------
        // 冷却计时
        IEnumerator _StartCooldown()
        {
			cdMaskImage.gameObject.SetActive(true);
			cdText.gameObject.SetActive(true);

			// Each tweener is rewound before playing so every cooldown restarts them from the
			// start.
			int idx = 0;
			int count = cdTweeners.Length;
			while (idx < count)
			{
				cdTweeners[idx].ResetToBeginning();
				cdTweeners[idx].PlayForward();
				idx++;
			}


            while (true)
            {
                float time = _skill.cooldown;

                if (time <= 0)
                {
                    break;
                }

                cdMaskImage.fillAmount = time / _skill.cooldownTime;

                if (cdIndicatorTransform != null)
                {
                    cdIndicatorTransform.localRotation = Quaternion.Euler(0, 0, (cdMaskImage.fillAmount * 360));
                }
                cdText.text = Mathf.CeilToInt(time).ToString();

                // Any non-null value that is not a yield instruction resumes the coroutine on the
                // next frame.
                yield return 1;
            }

			cdMaskImage.gameObject.SetActive(false);
			cdText.gameObject.SetActive(false);
			// Disabling then enabling gives the end effect a fresh activation even if it was still
			// active from the previous cooldown.
			cdEndEffect.SetActive(false);
			cdEndEffect.SetActive(true);
        }

        /// <summary>
        /// White means affordable and cyan not; silence always gives cyan. HitPoint, Energy and
        /// Special compare costValue with the current amount using &lt;=. AllEnergy needs energy at
        /// energyMax, and AllSpecial needs special of at least 100. Pean needs pean strictly above
        /// costValue: cost 2 with 2 pean is cyan, with 3 it is white.
        /// </summary>
        protected void UpdateIconColor(UnityEngine.UI.Image image)
        {
            if (_soldier.isSilent)
            {
                image.color = Color.cyan;
                return;
            }

            switch (_skillData.costType)
            {
                case ME.Entity.ESkillCostType.HitPoint:
                    image.color = (_skill.data.costValue <= _soldier.hitPoint ? Color.white : Color.cyan);
                    break;
                case ME.Entity.ESkillCostType.Energy:
                    image.color = (_skill.data.costValue <= _soldier.energy ? Color.white : Color.cyan);
                    break;
                case ME.Entity.ESkillCostType.AllEnergy:
                    {
                        image.color = _skill.caster.energyMax <= _soldier.energy ? Color.white : Color.cyan;
                    }
                    break;
                case ME.Entity.ESkillCostType.Special:
                    image.color = (_skillData.costValue <= _soldier.special ? Color.white : Color.cyan);
                    break;
                case ME.Entity.ESkillCostType.AllSpecial:
                    image.color = 100 <= _soldier.special ? Color.white : Color.cyan;
                    break;
                case ME.Entity.ESkillCostType.Pean:
                    image.color = _skillData.costValue < _soldier.pean ? Color.white : Color.cyan;
                    break;
                default:
                    break;
           }
        }

        /// <summary>
        /// Resource handlers ignore events whose sender is not the bound soldier.
        /// </summary>
        private void OnPlanetSoldierHPChange(object obj)
        {
            if (_skill == null)
            {
                return;
            }
            if (_soldier != obj)
            {
                return;
            }
            UpdateIconColor(iconImage);
        }

        private void OnPlanetSoldierMPChange(object obj)
        {
            if (_skill == null)
            {
                return;
            }
            if (_soldier != obj)
            {
                return;
            }
            UpdateIconColor(iconImage);
        }

        /// <summary>
        /// Checks _skillData rather than _skill, so SP and Pean updates still apply after the
        /// SkillData-only binding.
        /// </summary>
        private void OnPlanetSoldierSPChange(object obj)
        {
            if (_skillData == null)
            {
                return;
            }
            if (_soldier != obj)
            {
                return;
            }
            UpdateIconColor(iconImage);
        }

        private void OnPlanetSoldierPeanChange(object obj)
        {
            if (_skillData == null)
            {
                return;
            }
            if (_soldier != obj)
            {
                return;
            }

            UpdateIconColor(iconImage);

            int pean = _soldier.pean;
            int peanMax = _soldier.peanMax;
            // The first pean images are shown and the rest up to peanMax hidden. With pean 2 and
            // max 5, images 0–1 are on and 2–4 off; the full marker shows only when pean equals
            // max.
            for (int i = 0; i < pean; i++)
            {
                peanImages[i].gameObject.SetActive(true);
            }
            for (int i = pean; i < peanMax; i++)
            {
                peanImages[i].gameObject.SetActive(false);
            }

            peanFullGo.SetActive(pean == peanMax);
        }

		/// <summary>
		/// When the caster starts any other skill, this slot's using hint is hidden.
		/// </summary>
		private void OnPlanetSoldierSkillStarted(object obj1, object obj2)
		{
            var skill = obj2 as Skill;

            if (skill != this._skill)
            {
                usingImage.gameObject.SetActive(false);
            }
		}

        /// <summary>
        /// Buff changes only trigger a recolour; the buff object itself is not read.
        /// </summary>
        private void OnPlanetSoldierAddBuff(object obj)
        {
            UpdateIconColor(iconImage);
        }

        private void OnPlanetSoldierRemoveBuff(object obj)
        {
            UpdateIconColor(iconImage);
        }

        /// <summary>
        /// Skill begin shows the static circle hint with its tween disabled; finish hides it.
        /// </summary>
        private void OnSkillBegin(object obj1, object obj2)
        {
			_ShowUsingImage();
			usingImage.sprite = AtlasFinder.LoadSprite("战斗界面_提示圈");
			usingTweener.enabled = false;
        }

        private void OnSkillFinish(object obj1, object obj2)
        {
            usingImage.gameObject.SetActive(false);
        }
   }
}
