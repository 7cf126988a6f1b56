/*
 * Crafting section of an equipment tip. SetEquipTipCraft shows the idle state with the craft time.
 * SetEquipTipCrafting shows the in-progress state and starts a coroutine that polls the forge's
 * remaining time once a second. The poll updates the slider, the countdown and the material item's
 * gem cost. Both methods set the compare buttons from the item already equipped in the same part.
 */
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace ME.UI
{
    public class EquipTipCraft : MonoBehaviour
    {
        public GameObject canCraftRoot;
        public GameObject craftingRoot;
        public Slider craftingSlider;
        public Text curLeftTimeText;
        public Text costTimeText;
        public MaterialItem materialItem;
        public List<MaterialItem> materials;

        //对比部分
        public GameObject compareOpenBtn;
        public GameObject compareDisableBtn;
        void OnDisEnable()
        {
            // 让锻造的协程停下来
            StopAllCoroutines();
        }

        public void SetEquipTipCraft(List<pelvavio.ClientKeyValue> costs, int time)
        {
            canCraftRoot.gameObject.SetActive(true);
            craftingRoot.gameObject.SetActive(false);

            // Shows the full craft time, formatted by GameTime.TimeToString.
            costTimeText.text = GameTime.TimeToString(time);
            SetCompareBtn();
        }

        public void SetEquipTipCrafting(int time)
        {
            canCraftRoot.gameObject.SetActive(false);
            craftingRoot.gameObject.SetActive(true);
            SetCompareBtn();
            StartCoroutine(UpdateCraftingProcess(time));
        }

        /// <summary>
        /// Progress is the finished fraction, (totalTime - left) / totalTime: a total of 600 with
        /// 150 left gives 0.75. The loop ends once the forge reports no time left.
        /// </summary>
        private IEnumerator UpdateCraftingProcess(int totalTime)
        {
            int left = PlayerManager.mainPlayer.forge.craftEquipLeftTime;
            float process = (float)(totalTime - left) / totalTime;
            craftingSlider.value = (float)left / totalTime;
            while (process < 1)
            {
                left = PlayerManager.mainPlayer.forge.craftEquipLeftTime;
                process = (float)(totalTime - left) / totalTime;
                curLeftTimeText.text = GameTime.TimeToString(PlayerManager.mainPlayer.forge.craftEquipLeftTime);
                // The gem cost for finishing now follows the remaining time through
                // GameTime.TimeToGem, with 303 passed as the fixed id.
                materialItem.SetMaterialInfo(303, GameTime.TimeToGem(PlayerManager.mainPlayer.forge.craftEquipLeftTime), false, false);

                craftingSlider.value = process;
                // The forge is polled once a second rather than every frame.
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Shows compareOpenBtn when EquipTipsUI is on the same GameObject and the player has
        /// something equipped in that tip's part. Otherwise compareDisableBtn is shown.
        /// </summary>
        private void SetCompareBtn()
        {
            EquipTipsUI equipTipsUI = gameObject.GetComponent<EquipTipsUI>();
            bool dontHaveCompareEquip = false;
            if (equipTipsUI != null)
            {
                PlayerEquip equip = PlayerManager.mainPlayer.profession.GetEquipByPart(equipTipsUI.equip.part);
                if (equip != null)
                {
                    dontHaveCompareEquip = true;
                }
            }
            compareOpenBtn.SetActive(dontHaveCompareEquip);
            compareDisableBtn.SetActive(!dontHaveCompareEquip);
        }
    }
}
