/*
 * Shows a resource icon with an own/all text and a slider filled to the own-to-all ratio.
 */
using ME;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class ResourceSlider : MonoBehaviour
    {
        public Image resoureType;

        public Text resourceValue;

        public Slider resourceSlider;

        public void SetResourceInfo(int type, long own, long all)
        {
            ItemBaseData itemData = GameData.LoadItemBaseData(type);
            resoureType.sprite = itemData != null ? AtlasFinder.LoadSprite(itemData.icon) : UIUtils.GetResourceSprite(type);
            SetSliderValue(own, all);
        }

        public void SetSliderValue(long own, long all)
        {
            resourceValue.text = own.ToString() + "/" + all.ToString();
            // A zero total gives an empty bar instead of dividing by zero; for example, 30 of 120
            // gives 0.25.
            resourceSlider.value = all == 0 ? 0 : (float)own / ((float)all);
        }
    }
}
