/*
 * Drives a panel that lists the current profession's special skills. It builds one item per
 * special spell plus empty fillers, slides two panel parts in and out with tweens, fills an energy
 * bar on open, and animates the equipped-skill icon. Clicking an item calls EquipSkill, which asks
 * the profession's special slot to switch skills. The visual change then arrives through the main
 * player's SpellSlotChanged event in EquipedSkillChange, which marks items, flies the icon into
 * place and starts the burst and shake coroutines. Profession changes, heard from Awake until
 * destruction, rebuild the whole list.
 */
using UnityEngine;
using System.Collections;
using ME.Entity;
using System.Collections.Generic;
using System;
using UnityEngine.UI;


namespace ME.UI
{
    public class ExSkillUI : SubUI
    {
        public RectTransform upTrs;
        public RectTransform downTrs;
        public ExSkillItem skillItem;
        public Transform grid;



        public Image equipExIcon;
        public Transform equipExIconTransform;
        public TweenScale equipTweenScale;

        public GameObject equipExLightEffect;
        public GameObject equipExEffect;
        public TweenPosition[] leftAnimationTweenPosition;
        public TweenScale leftAnimationTweenScale;

        public TweenPosition[] rightAnimationTweenPosition;
        public TweenScale rightAnimationTweenScale;

        public Image energyBar;

        
        public Media.Fx.TextureSheetAnimation sheetAni;



        TweenScale iconTweenScale;
        TweenPosition iconTweenPosition;
        TweenRotation iconTweenRotation;

        RectTransform leftAnimationTweenScaleRectTransform;
        RectTransform rightAnimationTweenScaleRectTransform;
        /// <summary>
        /// Shaken by PlayShakeEffect. GetComponentInChildren checks the found object itself before
        /// its children, so this is that object's own RectTransform if it has one.
        /// </summary>
        RectTransform characteruiGo;
        /// <summary>
        /// Holds only the items built from real special spells. The empty fillers are left out, so
        /// EquipedSkillChange never reads their skill data.
        /// </summary>
        private List<ExSkillItem> exSkillList = new List<ExSkillItem>();
        /// <summary>
        /// Parallel by index to leftAnimationTweenPosition and rightAnimationTweenPosition. Filled
        /// once in Awake so the open routines can set positions without repeated GetComponent
        /// calls.
        /// </summary>
        private List<RectTransform> leftAnimationTweenPositonRectTransform = new List<RectTransform>();
        private List<RectTransform> rightAnimationTweenPositionRectTransform = new List<RectTransform>();
        UguiTweenPosition upTween;
        UguiTweenPosition dowmTween;
        /// <summary>
        /// Re-read from the profession on each use, so it follows the slot after a profession
        /// change.
        /// </summary>
        PlayerSpellSlot exSkillSlot;





        void Awake()
        {
            // Puts both parts at the same coordinates that DisappearDirect uses before anything is
            // shown. OpenUI later tweens away from them through upTween and dowmTween.
            upTrs.anchoredPosition3D = new Vector3(0, 800, 0);
            downTrs.anchoredPosition3D = new Vector3(0, -226, 0);
            upTween = upTrs.GetComponent<UguiTweenPosition>();
            dowmTween = downTrs.GetComponent<UguiTweenPosition>();



            iconTweenScale = equipExIcon.GetComponent<TweenScale>();
            iconTweenPosition = equipExIcon.GetComponent<TweenPosition>();
            iconTweenRotation = equipExIcon.GetComponent<TweenRotation>();
            // The right array is indexed with the left array's length, so
            // rightAnimationTweenPosition must have at least as many entries as the left one.
            for (int i = 0, count = leftAnimationTweenPosition.Length; i < count; i++)
            {
                leftAnimationTweenPositonRectTransform.Add(leftAnimationTweenPosition[i].GetComponent<RectTransform>());
                rightAnimationTweenPositionRectTransform.Add(rightAnimationTweenPosition[i].GetComponent<RectTransform>());
            }
            leftAnimationTweenScaleRectTransform = leftAnimationTweenScale.GetComponent<RectTransform>();
            rightAnimationTweenScaleRectTransform = rightAnimationTweenScale.GetComponent<RectTransform>();
            characteruiGo = UIManager.Find("角色信息界面").gameObject.GetComponentInChildren<RectTransform>();
            // Registered here and removed only in OnDestroy, unlike SpellSlotChanged, so the list
            // is rebuilt on a profession change even while the panel is disabled.
            PlayerManager.mainSoldier.Register0("ChangeProfession", OnChangeProfession, false);
            InstanceAllExSkill();

        }
        void OnEnable()
        {
            // Subscribed only while enabled, so slot changes made while the panel is disabled are
            // not animated.
            PlayerManager.mainPlayer.SpellSlotChanged += EquipedSkillChange;
            // Brings the equipped icon back to its local origin after EquipedSkillChange's
            // world-space tween has moved it.
            equipExIcon.transform.localPosition = Vector3.zero;
        }
        void OnDisable()
        {
            PlayerManager.mainPlayer.SpellSlotChanged -= EquipedSkillChange;
        }
        void OnDestroy()
        {
            PlayerManager.mainSoldier.Unregister0("ChangeProfession", OnChangeProfession);
        }

        /// <summary>
        /// 替换了职业，重新加载所有技能
        /// </summary>
        void InstanceAllExSkill()
        {
            // Destroy is deferred to the end of the frame, so every child stays in place during
            // this loop and GetChild(i) with the cached count reaches each one.
            for (int i = 0, count = grid.childCount; i < count; i++)
            {
                Destroy(grid.GetChild(i).gameObject);
            }
            exSkillList.Clear();
            var profession = PlayerManager.mainPlayer.professionType;
            // Builds one item per special spell of the current profession and wires its click to
            // EquipSkill. The callback returns true every time.
            GameData.ForEachSpecialSpell(profession, (skilldata) =>
            {
                ExSkillItem obj = Instantiate(skillItem) as ExSkillItem;
                obj.transform.SetParent(grid, false);
                obj.gameObject.SetActive(true);
                obj.SetExSkillInfo(skilldata);
                obj.EquipSkillHandle += EquipSkill;
                exSkillList.Add(obj);
                return true;
            }
            );
            // Pads the grid to at least three cells with empty items. With one special spell two
            // fillers are added; with three or more, none are.
            for (int i = exSkillList.Count; i < 3; i++)
            {
                ExSkillItem obj = Instantiate(skillItem) as ExSkillItem;
                obj.transform.SetParent(grid, false);
                obj.gameObject.SetActive(true);
                obj.SetExSkillInfo(null);
            }
            SetEquipedExSkillInfo();
        }




        /// <summary>
        /// Full open: cancels running coroutines and places the panel parts at their open
        /// coordinates directly, with no tween. It then restarts the staggered side animations and
        /// the energy fill.
        /// </summary>
        public override void InitUI()
        {
            StopAllCoroutines();
            equipExEffect.SetActive(false);
            upTrs.anchoredPosition3D = new Vector3(0, 331, 0);
            downTrs.anchoredPosition3D = new Vector3(0, -6, 0);
            for (int i = 0, count = leftAnimationTweenPosition.Length; i < count; i++)
            {
                leftAnimationTweenPositonRectTransform[i].anchoredPosition3D = leftAnimationTweenPosition[i].to;
                rightAnimationTweenPositionRectTransform[i].anchoredPosition3D = rightAnimationTweenPosition[i].to;

            }
            leftAnimationTweenScaleRectTransform.localScale = leftAnimationTweenScale.to;
            rightAnimationTweenScaleRectTransform.localScale = rightAnimationTweenScale.to;
            gameObject.SetActive(true);
            StartCoroutine("_openExSkillUI");
            StartCoroutine("_openExSkillEnergyUI");
        }
        /// <summary>
        /// Hides the panel instantly at the Awake coordinates, with no tween and no callback,
        /// unlike CloseUI.
        /// </summary>
        public void DisappearDirect()
        {
            upTrs.anchoredPosition3D = new Vector3(0, 800, 0); ;
            downTrs.anchoredPosition3D = new Vector3(0, -226, 0);
            gameObject.SetActive(false);
        }





        /// <summary>
        /// Lighter open than InitUI: the two parts tween forward from wherever they are, and only
        /// the energy bar animation restarts.
        /// </summary>
        public override void OpenUI(Action moveEnd)
        {
            StopAllCoroutines();

            equipExEffect.SetActive(false);
            upTween.PlayForward();
            dowmTween.PlayForward();
            gameObject.SetActive(true);
            StartCoroutine("_openExSkillEnergyUI");

        }


        /// <summary>
        /// Snaps every side element to its start value and starts both scale tweens at once. Each
        /// pair of position tweens then starts 0.2 seconds after the previous pair, so with three
        /// pairs the last starts 0.4 seconds after the first.
        /// </summary>
        IEnumerator _openExSkillUI()
        {
            for (int i = 0, count = leftAnimationTweenPosition.Length; i < count; i++)
            {
                leftAnimationTweenPositonRectTransform[i].anchoredPosition3D = leftAnimationTweenPosition[i].from;
                rightAnimationTweenPositionRectTransform[i].anchoredPosition3D = rightAnimationTweenPosition[i].from;
            }
            leftAnimationTweenScaleRectTransform.localScale = leftAnimationTweenScale.from;
            rightAnimationTweenScaleRectTransform.localScale = rightAnimationTweenScale.from;
            leftAnimationTweenScale.ResetToBeginning();
            leftAnimationTweenScale.PlayForward();
            rightAnimationTweenScale.ResetToBeginning();
            rightAnimationTweenScale.PlayForward();
            for (int i = 0, count = leftAnimationTweenPosition.Length; i < count; i++)
            {
                leftAnimationTweenPosition[i].ResetToBeginning();
                leftAnimationTweenPosition[i].PlayForward();
                rightAnimationTweenPosition[i].ResetToBeginning();
                rightAnimationTweenPosition[i].PlayForward();
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Waits one frame, then every 0.02 seconds sets the fill to twice the elapsed time,
        /// clamped by Lerp. At time 0.25 the bar is half full, and it reaches full at 0.5. The loop
        /// stops once time passes 0.5, about half a second in all.
        /// </summary>
        IEnumerator _openExSkillEnergyUI()
        {
            yield return null;
            energyBar.fillAmount = 0;
            var time = 0f;
            while (true)
            {
                time += 0.02f;
                yield return new WaitForSeconds(0.02f);
                energyBar.fillAmount = Mathf.Lerp(0, 1, time * 2f);
                if (time > 0.5)
                {
                    break;
                }

            }
        }

        /// <summary>
        /// Tweens both parts back. After 0.3 seconds, _closeExSkillUI hides the object and then
        /// calls moveEnd, so moveEnd must not be null.
        /// </summary>
        public override void CloseUI(Action moveEnd)
        {
            equipExEffect.SetActive(false);
            upTween.PlayReverse();
            dowmTween.PlayReverse();
            StartCoroutine("_closeExSkillUI", moveEnd);
        }

        IEnumerator _closeExSkillUI(Action moveEnd)
        {
            yield return new WaitForSeconds(0.3f);
            gameObject.SetActive(false);
            moveEnd();
        }






        /// <summary>
        /// Shows the special slot's icon with no animation. A null slot or an id of -1 counts as no
        /// skill and hides the icon.
        /// </summary>
        void SetEquipedExSkillInfo()
        {
            exSkillSlot = PlayerManager.mainPlayer.profession.specialSlot;
            if (exSkillSlot == null || exSkillSlot.id == -1)
            {
                Debug.Log("ex技能为空！！");
                equipExIcon.gameObject.SetActive(false);
                return;
            }
            equipExIcon.gameObject.SetActive(true);
            equipExIcon.sprite = AtlasFinder.LoadSprite(exSkillSlot.data.icon);
            equipExEffect.SetActive(false);
        }



        /// <summary>
        /// A click on the skill that is already equipped only pulses equipTweenScale. Any other
        /// skill is passed to ReplaceEx on the slot, and nothing visual changes here. The animation
        /// runs in EquipedSkillChange when SpellSlotChanged fires while the panel is enabled.
        /// </summary>
        void EquipSkill(SkillData skilldata)
        {
            exSkillSlot = PlayerManager.mainPlayer.profession.specialSlot;
            if (exSkillSlot != null && skilldata.id == exSkillSlot.id)
            {
                equipTweenScale.ResetToBeginning();
                equipTweenScale.PlayForward();
                return;
            }
            exSkillSlot.ReplaceEx(skilldata.id);

        }
        /// <summary>
        /// ob is the slot after the change and old is the previous id. Items matching the new id
        /// are marked equipped and give the start point for the icon flight; items matching old are
        /// unmarked. If no item matches the new id, iconPosition stays at the world origin.
        /// </summary>
        void EquipedSkillChange(object ob, int old)
        {
            var newSpellSlot = ob as PlayerSpellSlot;
            Vector3 iconPosition = new Vector3();
            for (int i = 0, count = exSkillList.Count; i < count; i++)
            {
                if (exSkillList[i].skilldata.id == newSpellSlot.id)
                {
                    exSkillList[i].EquipSkill();
                    iconPosition = exSkillList[i].icon.transform.position;
                }
                if (exSkillList[i].skilldata.id == old)
                {
                    exSkillList[i].UnEquipSkill();
                }
            }
            equipExIcon.gameObject.SetActive(true);
            equipExIcon.sprite = AtlasFinder.LoadSprite(newSpellSlot.data.icon);
            // World space is used because both endpoints are read as world positions from
            // different transforms.
            iconTweenPosition.worldSpace = true;
            iconTweenPosition.from = iconPosition;
            iconTweenPosition.to = equipExIconTransform.position;
            iconTweenPosition.ResetToBeginning();
            iconTweenPosition.PlayForward();
            iconTweenScale.ResetToBeginning();
            iconTweenScale.PlayForward();
            iconTweenRotation.ResetToBeginning();
            iconTweenRotation.PlayForward();
            // These coroutines are started by name because StopCoroutine with a string stops only
            // coroutines started that way. Stopping first lets a quick second change restart the
            // effects instead of overlapping them.
            StopCoroutine("PlayEquipedExSkillEffect");
            StopCoroutine("PlayShakeEffect");
            StartCoroutine("PlayEquipedExSkillEffect");
            StartCoroutine("PlayShakeEffect");
        }


        /// <summary>
        /// Timeline after the change: at 0.5 seconds the burst and light appear, at 1.2 the light
        /// and sheet animation stop, and at 1.5 the burst hides. Switching the objects and the
        /// animation component off and then on forces their disable and enable callbacks to run
        /// again.
        /// </summary>
        IEnumerator PlayEquipedExSkillEffect()
        {
            yield return new WaitForSeconds(0.5f);
            equipExEffect.SetActive(false);
            equipExEffect.SetActive(true);
            sheetAni.enabled = false;
            sheetAni.enabled = true;
            equipExLightEffect.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            equipExLightEffect.SetActive(false);
            sheetAni.enabled = false;
            yield return new WaitForSeconds(0.3f);
            equipExEffect.SetActive(false);
        }
        /// <summary>
        /// After 0.5 seconds, offsets the other UI every 0.02 seconds for about 0.1 seconds, then
        /// puts it back at zero. The int overload of Random.Range excludes its maximum, so each
        /// offset is -3 or 0 on x and -2 or 0 on y.
        /// </summary>
        IEnumerator PlayShakeEffect()
        {
            yield return new WaitForSeconds(0.5f);
            var lasttime = 0.1f;
            while (true)
            {
                if (lasttime <= 0)
                {
                    characteruiGo.anchoredPosition3D = Vector3.zero;
                    break;
                }
                else
                {
                    characteruiGo.anchoredPosition3D = new Vector3(3f * UnityEngine.Random.Range(-1, 1), 2f * UnityEngine.Random.Range(-1, 1), 0);
                }
                lasttime -= 0.02f;
                yield return new WaitForSeconds(0.02f);
            }
        }

        void OnChangeProfession()
        {
            InstanceAllExSkill();
        }

    }
}
