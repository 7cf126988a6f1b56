/*
 * Renders one skill card and tracks its state. SetSkillInfo fills the icon, name and description,
 * plus either range, cost and cooldown or a passive label. SetSkillState then picks unopen,
 * equipped or normal from the player's level and equipped spell slots, and each state sets the
 * frame sprite, badge, button and click sound. A click raises EquipSkillHandle with the skill for
 * a listener to act on, while EquipSkill and UnEquipSkill animate the badge after short delays. A
 * level-up message matching the skill's required level flags the next state refresh to play the
 * open effect.
 */
using UnityEngine;
using System.Collections;
using ME.Entity;
using System;
using UnityEngine.UI;
using ME.Messages;
using ME.Localization;

namespace ME.UI
{
    public class SkillItem : MonoBehaviour
    {

        public event Action<SkillData> EquipSkillHandle;
        public Image icon;
        public Button iconbutton;
        public Image iconFrame;
        public GameObject lockGo;
        public GameObject[] easyIntruductionGo;
        public Text skillname;
        public Text easyIntruduction;
        public Text castRange;
        public Text cost;
        public Text cooldown;
        public Text passive;
        public GameObject stateGo;
        public TweenScale stateTween;
        public Text state;
        public GameObject complexIntruductionGo;
        public Text complexIntruduction;
        public Button checkButton;
        public TweenScale changeAni;
        public GameObject openEffect;
        public GameObject unequipEffect;
        public PlaySound playSound;
        public TweenScale equipTweenScale;
        public RawImage m_image;
        public Material m_material;
        public MeshRenderer m_plane;
        /// <summary>
        /// Set only by SetSkillInfo and read by the state methods and the click handler, so
        /// SetSkillInfo must run before them.
        /// </summary>
        public SkillData skilldata { get; private set; }
        public SkillState SkillState { get; private set; }
        /// <summary>
        /// Set by ClickInfoButton and consumed by ChangeIntruductionState, so one accepted click
        /// allows one swap.
        /// </summary>
        bool changestate;
        /// <summary>
        /// Raised by PlaySkillOpenEffect and consumed by the next SetSkillState.
        /// </summary>
        bool isplayopeneffect;
        void Awake()
        {
            // Subscribed for the object's whole life, so level-up messages are seen even while the
            // card is inactive.
            GameMessages.MessageReceived += PlaySkillOpenEffect;
        }
        void OnDestroy()
        {

            GameMessages.MessageReceived -= PlaySkillOpenEffect;
        }
        public void SetSkillInfo(SkillData skilldata)
        {
            var mainSoldier = PlayerManager.mainSoldier;
            this.skilldata = skilldata;
            icon.sprite = AtlasFinder.LoadSprite(skilldata.icon);
            skillname.text = skilldata.GetTextName();
            // The short and long descriptions get the same GetSkillVars result; only which panel
            // is shown differs.
            easyIntruduction.text = Strings.GetSkillVars(mainSoldier, null, 1, skilldata, 0, "desc");
            complexIntruduction.text = Strings.GetSkillVars(mainSoldier, null, 1, skilldata, 0, "desc");
            if (skilldata.usage == ESkillUsage.Passive)
            {
                castRange.gameObject.SetActive(false);
                cost.gameObject.SetActive(false);
                cooldown.gameObject.SetActive(false);
                passive.gameObject.SetActive(true);
            }
            else
            {
                // Range, cost and cooldown come from the first level entry. If that entry is
                // missing, they keep whatever visibility and text they had before.
                SkillLevelData levelData = skilldata.GetLevelData(0);
                if (levelData != null)
                {
                    castRange.gameObject.SetActive(true);
                    // Self-targeting skills show no range. Otherwise the CloseSpell flag chooses
                    // between the maximum-range text and the melee text.
                    if ((skilldata.select.relation & ERelationType.Self) != 0)
                    {
                        castRange.gameObject.SetActive(false);
                    }
                    else if ((skilldata.showMode & ESkillShowMode.CloseSpell) == 0)
                    {
                        castRange.gameObject.SetActive(true);
                        castRange.text = string.Format(StringProvider.LoadString("ui", "家园.技能", "@技能范围"), levelData.maxRange);
                    }
                    else if ((skilldata.showMode & ESkillShowMode.CloseSpell) != 0)
                    {
                        castRange.gameObject.SetActive(true);
                        castRange.text = string.Format(StringProvider.LoadString("ui", "家园.技能", "@近战技能"));
                    }
                    // Cost is shown only when it is positive; cooldown is shown whenever it is not
                    // zero.
                    if (skilldata.costValue > 0)
                    {
                        cost.gameObject.SetActive(true);
                        cost.text = string.Format(StringProvider.LoadString("ui", "家园.技能", "@技能消耗"), skilldata.costValue);
                    }
                    else
                    {
                        cost.gameObject.SetActive(false);
                    }
                    if (levelData.cooldown != 0)
                    {
                        cooldown.gameObject.SetActive(true);
                        cooldown.text = string.Format(StringProvider.LoadString("ui", "家园.技能", "@技能冷却"), levelData.cooldown);
                    }
                    else
                    {
                        cooldown.gameObject.SetActive(false);
                    }

                }
                passive.gameObject.SetActive(false);
            }
            openEffect.SetActive(false);
            unequipEffect.SetActive(false);
            SetSkillState();
        }
        ///设置技能未开启，未装备，已装备
        void SetSkillState()
        {
            // Checked in this order: a pending open effect wins, then the level requirement, then
            // whether any spell slot holds this skill. For example, at level 5 a skill needing
            // level 10 is unopen. The open-effect path leaves the state normal and clears the
            // flag, so the effect plays once.
            if (isplayopeneffect)
            {
                SetSkillUnactive();
                openEffect.SetActive(false);
                openEffect.SetActive(true);
                isplayopeneffect = false;
                return;
            }
            if (PlayerManager.mainPlayer.level < skilldata.reqLevel)
            {
                SetSkillUnopen();
                return;

            }
            var profession = PlayerManager.mainPlayer.profession;
            // Null slots and slots without data are skipped. The first slot whose data id matches
            // marks the skill as equipped.
            for (int i = 0, count = profession.SpellCount; i < count; i++)
            {
                var spell = profession.GetSpellSlot(i);
                if (spell != null && spell.data != null && spell.data.id == skilldata.id)
                {
                    SetSkillEquiped();
                    return;
                }
            }
            SetSkillNormal();
        }
        void SetSkillUnopen()
        {
            SkillState = SkillState.unopen;
            icon.color = new Color(0, 255, 255, 255);
            lockGo.SetActive(false);
            iconbutton.interactable = false;
            // A negative costValue picks the alternate frame set, here and in the equipped and
            // normal states.
            if (skilldata.costValue < 0)
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_剑盾_灰态");
            }
            else
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_灰态");
            }
            stateGo.SetActive(true);
            // For example, reqLevel 12 gives the loaded prefix followed by Lv12.
            state.text = StringProvider.LoadString("ui", "家园.技能", "Requires:") + "Lv" + skilldata.reqLevel;
            state.color = new Color32(236, 65, 19, 255);
            // Unopen and equipped cards both set the negative feedback sound. ClickEquipSkill
            // chooses the sound only for normal cards.
            playSound.soundID = GameData.GetSoundID("负面反馈");

        }

        void SetSkillEquiped()
        {
            SkillState = SkillState.equip;
            icon.color = Color.white;
            lockGo.SetActive(true);
            iconbutton.interactable = true;
            if (skilldata.costValue < 0)
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_剑盾_装备");
            }
            else
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_装备");
            }
            stateGo.SetActive(true);
            state.text = StringProvider.LoadString("ui", "家园.技能", "Active");
            state.color = new Color32(202, 249, 30, 255);
            playSound.soundID = GameData.GetSoundID("负面反馈");
        }
        void SetSkillNormal()
        {
            SkillState = SkillState.normal;
            icon.color = Color.white;
            iconbutton.interactable = true;
            if (skilldata.costValue < 0)
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_剑盾");
            }
            else
            {
                iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_1");
            }
            lockGo.SetActive(true);
            stateGo.SetActive(false);
        }




        public void InitSkillItem()
        {
            for (int i = 0; i < easyIntruductionGo.Length; i++)
            {
                easyIntruductionGo[i].SetActive(true);
            }
            complexIntruductionGo.SetActive(false);
            SetSkillState();
        }




        /// <summary>
        /// Clicks are ignored while changeAni is enabled. The tween is reset and played from its
        /// start, and changestate lets the next ChangeIntruductionState call swap the panels once.
        /// </summary>
        public void ClickInfoButton()
        {
            if (changeAni.enabled)
            {
                return;
            }
            changestate = true;
            changeAni.PlayForward();
            changeAni.ResetToBeginning();
            changeAni.PlayForward();

        }
        /// <summary>
        /// Flips each panel based on its current activeInHierarchy value, so a panel under an
        /// inactive parent reads as hidden and is switched on.
        /// </summary>
        public void ChangeIntruductionState()
        {
            if (changestate)
            {
                for (int i = 0, count = easyIntruductionGo.Length; i < count; i++)
                {
                    easyIntruductionGo[i].SetActive(!easyIntruductionGo[i].activeInHierarchy);
                }
                complexIntruductionGo.SetActive(!complexIntruductionGo.activeInHierarchy);
                changestate = false;
            }
        }


        /// <summary>
        /// The badge grows along x from zero to full width.
        /// </summary>
        public void SetSkillActive()
        {
            SetSkillEquiped();
            stateTween.from = new Vector3(0, 1, 1);
            stateTween.to = new Vector3(1, 1, 1);
            stateTween.ResetToBeginning();
            stateTween.PlayForward();

        }
        /// <summary>
        /// Sets the state to normal and shrinks the badge along x to zero, without changing the
        /// frame or text. AfterOpenOrCloseSkillStateGo can then reapply the normal visuals if the
        /// state is still normal.
        /// </summary>
        void SetSkillUnactive()
        {
            SkillState = SkillState.normal;
            stateTween.from = new Vector3(1, 1, 1);
            stateTween.to = new Vector3(0, 1, 1);
            stateTween.ResetToBeginning();
            stateTween.PlayForward();
        }

        /// <summary>
        /// The button is disabled at once so it cannot be clicked during the 0.5 second wait.
        /// SetSkillEquiped enables it again when the equipped visuals appear.
        /// </summary>
        public void EquipSkill()
        {
            iconbutton.interactable = false;
            StartCoroutine(_EquipSkill());
        }
        IEnumerator _EquipSkill()
        {
            yield return new WaitForSeconds(0.5f);
            SetSkillActive();
        }
        /// <summary>
        /// Unmarking waits 0.4 seconds, 0.1 less than EquipSkill.
        /// </summary>
        public void UnEquipSkill()
        {

            StartCoroutine(_UnEquipSkill());
        }
        IEnumerator _UnEquipSkill()
        {
            yield return new WaitForSeconds(0.4f);
            SetSkillUnactive();
        }


        /// <summary>
        /// Started by name so the string form of StopCoroutine can cancel a running effect. Each
        /// call restarts the 0.4 second effect from the beginning.
        /// </summary>
        public void CantEquipSkill()
        {
            StopCoroutine("_CantEquipSkill");
            StartCoroutine("_CantEquipSkill");
        }
        IEnumerator _CantEquipSkill()
        {
            unequipEffect.SetActive(false);
            unequipEffect.SetActive(true);
            yield return new WaitForSeconds(0.4f);
            unequipEffect.SetActive(false);
        }

        public void AfterOpenOrCloseSkillStateGo()
        {
            if (SkillState == SkillState.normal)
            {
                SetSkillNormal();
            }
        }
        /// <summary>
        /// For a normal card, the equip sound is chosen if any slot has id -1, which this code
        /// treats as empty; otherwise the negative sound is used. An equipped card pulses instead.
        /// The handler is raised in every state, leaving the decision to the listener.
        /// </summary>
        public void ClickEquipSkill()
        {
            if (SkillState == SkillState.normal)
            {
                bool isplay = false;
                var profession = PlayerManager.mainPlayer.profession;
                for (int i = 0; i < profession.SpellCount; i++)
                {
                    var slot = profession.GetSpellSlot(i);
                    if (slot.id == -1)
                    {
                        playSound.soundID = GameData.GetSoundID("装备技能");
                        isplay = true;
                        break;
                    }
                }
                if (!isplay)
                {
                    playSound.soundID = GameData.GetSoundID("负面反馈");
                }
            }
            if (SkillState == SkillState.equip)
            {
                equipTweenScale.ResetToBeginning();
                equipTweenScale.PlayForward();
            }
            if (EquipSkillHandle != null)
            {
                EquipSkillHandle(skilldata);//装备技能
            }
        }
        /// <summary>
        /// Runs for every game message. It flags the open effect only when a LevelUp message is
        /// present and the main soldier's level equals the required level, and the effect then
        /// plays on the next SetSkillState, for example from InitSkillItem.
        /// </summary>
        void PlaySkillOpenEffect(object sender, EventArgs e)
        {
            var levelup = GameMessages.Get<LevelUp>();
            if (levelup != null && PlayerManager.mainPlayer.GetMainSoldier().level == skilldata.reqLevel)
            {
                isplayopeneffect = true;
            }
        }

        public void PlayMovie()
        {

        }
    }
}
