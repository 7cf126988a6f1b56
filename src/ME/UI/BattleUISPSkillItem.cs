/*
 * Special-point variant of the skill slot. OnSPChange takes a FloatRef sender and treats its value
 * as a percentage. It fills spImage with value/100, recolours the icon and mask through the base
 * class, and switches the cooldown mask, end effect and tween effects on whether the fill has
 * reached 1.
 */
using UnityEngine;
using System.Collections.Generic;
using static ME.Utils.RefProperties;

namespace ME.UI
{
    public class BattleUISPSkillItem : BattleUISkillItem
    {
        public UnityEngine.UI.Image spImage;

        public RectTransform cdeffectTransfrom;

        public UguiTweenAlpha[] tweenEffect;

        /// <summary>
        /// Parallel to tweenEffect: entry i is the CanvasGroup on tweenEffect[i].
        /// </summary>
        private List<CanvasGroup> canvasgroupList;

        void Awake()
        {
            InitCanvasgroupList();
        }

        void InitCanvasgroupList()
        {
            int count = tweenEffect.Length;
            canvasgroupList = new List<CanvasGroup>(count);
            for (int i = 0; i < count; i++)
            {
                canvasgroupList.Add(tweenEffect[i].GetComponent<CanvasGroup>());
            }
        }

        public void OnSPChange(object sender, System.EventArgs e)
        {
            var fv = sender as FloatRef;

            UpdateIconColor(iconImage);
            UpdateIconColor(cdMaskImage);

            float cdMaskValue = fv.value / 100;
            spImage.fillAmount = cdMaskValue;
            cdMaskImage.gameObject.SetActive(cdMaskValue < 1);
            cdEndEffect.SetActive(cdMaskValue >= 1);

            // Built lazily here in case an SP change arrives before Awake has run.
            if (null == canvasgroupList)
            {
                InitCanvasgroupList();
            }
            for (int i = 0, count = tweenEffect.Length; i < count; i++)
            {
                // Tweens run only at exactly full (value 100 gives 1). Otherwise they stop, and
                // alpha is reset to 1 so a stopped fade does not leave the effect
                // half-transparent.
                tweenEffect[i].enabled = (cdMaskValue == 1);
                if (cdMaskValue != 1)
                {
                    canvasgroupList[i].alpha = 1;
                }
            }
        }
    }
}
