/*
 * Shows a material icon and a count, using the item data icon when it exists and the resource
 * sprite otherwise. SetNeedMaterialInfo colours the count against what the main player holds. The
 * SetMaterialInfo overloads colour only by the sign of the count, and only when asked.
 */
using ME;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class MaterialItem : MonoBehaviour
    {
        public int id { get; set; }

        public int count { get; set; }

        public Image materialType;

        public Text materialCount;

        public void SetMaterialInfo(int id, int count)
        {
            // This is shorthand for an x prefix with no colour change.
            SetMaterialInfo(id, count, true, false);
        }

        public void SetNeedMaterialInfo(int id, int count, bool hasX = false)
        {
            this.id = id;
            this.count = count;
            materialCount.text = (hasX ? "x" : string.Empty) + count.ToString();

            ItemBaseData itemData = GameData.LoadItemBaseData(id);
            materialType.sprite = itemData != null ? AtlasFinder.LoadSprite(itemData.icon) : UIUtils.GetResourceSprite(id);
            // The AttackPower resource always shows in the satisfied colours, whatever the player
            // holds.
            bool fuckingflag = id == (int)ResourceType.AttackPower;
            var itemHave = PlayerManager.mainPlayer.GetResource(id);
            // The count is white when the player holds at least the needed amount, for example 5
            // held against 3 needed. It is red when the player holds 2 against 3.
            materialCount.color = itemHave >= count || fuckingflag ? new Color32(255, 255, 255, 255) : new Color32(255, 40, 10, 255);
            Outline8 outline = materialCount.GetComponent<Outline8>();
            if (outline != null)
            {
                // The outline, when an Outline8 is present, follows the same test.
                outline.effectColor = itemHave >= count || fuckingflag ? new Color32(98, 105, 1, 255) : new Color32(26, 26, 26, 255);
            }
        }

        public void SetMaterialInfo(int id, int count, bool hasX, bool colorFlag)
        {
            this.id = id;
            this.count = count;
            materialCount.text = (hasX ? "x" : string.Empty) + count.ToString();

            ItemBaseData itemData = GameData.LoadItemBaseData(id);
            materialType.sprite = itemData != null ? AtlasFinder.LoadSprite(itemData.icon) : UIUtils.GetResourceSprite(id);
            // Without colorFlag the text keeps its current colour; with it, a negative count turns
            // red.
            if (colorFlag)
            {
                materialCount.color = count >= 0 ? new Color32(255, 255, 255, 255) : new Color32(255, 40, 10, 255);
            }
        }
    }
}
