/*
 * Fills an item tooltip. Any item gets its icon, quality frame and name colour. Runes and cards
 * also get a name, type label, description and sell price, and every item sets a sellable or
 * unsellable indicator. The shown item is kept so the custom button can pass it to customHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class ItemTipsUI : MonoBehaviour
    {
        public Action<PlayerItemBase> customHandler;

        public Image icon;
        public Image iconFrame;

        public Text itemName;
        public Text itemType;
        public Text des;
        public Text sellPrice;

        public GameObject canSellGo;
        public GameObject cantSellGo;

        private PlayerItemBase item;

        public void SetItemInfo(PlayerItemBase item)
        {
            this.item = item;
            icon.sprite = AtlasFinder.LoadSprite(item.icon);
            iconFrame.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(item.quality));
            itemName.color = UIUtils.GetColorByQuality(item.quality);

            var rune = item as PlayerRune;
            if (rune != null)
            {
                itemName.text = Strings.GetItemVars(rune.data, "text");
                itemType.text = StringProvider.LoadString("ui", "@Rune");
                des.text = Strings.GetItemVars(rune.data, "desc");
                // Text fields are written only for runes and cards; for any other item type they
                // keep whatever the previous item left.
                sellPrice.text = rune.data.price_t.ToString();
            }

            var card = item as PlayerCard;
            if (card != null)
            {
                itemName.text = Strings.GetItemVars(card.data, "text");
                itemType.text = StringProvider.LoadString("ui", "@Statue");
                des.text = Strings.GetItemVars(card.data, "desc");
                sellPrice.text = card.data.price_t.ToString();
            }

            var canSell = item.IsSellable();
            // Exactly one of the two indicators is active after this.
            canSellGo.SetActive(canSell);
            cantSellGo.SetActive(!canSell);
        }

        public void OnCostomClick()
        {
            if (customHandler != null)
            {
                // Before any SetItemInfo call, the handler receives null.
                customHandler(item);
            }
        }
    }
}
