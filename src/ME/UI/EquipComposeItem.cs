/*
 * Shows one result entry for equipment composition by cloning an item template under itemParent.
 * While composing, the entry is a non-clickable placeholder: its frame comes from the target
 * equipment's quality and its icon from the forge's current part. Otherwise a PlayerEquip is built
 * from the item info, displayed, and clicking it opens the equipment tips.
 */
using UnityEngine;
using UnityEngine.UI;
using pelvavio.game;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
	public class EquipComposeItem : MonoBehaviour
	{
		public UIItemTemplate 		itemTemplate;
		public Transform 			itemParent;
		public EquipTipsUI 			equipTips;
		public GameObject 			effectGo;

		/// <summary>
		/// Each call adds a new clone and does not remove earlier ones. When the item data or the
		/// built equip is null, the clone stays active but unfilled.
		/// </summary>
		public void SetInfo(bool isComposing, ClientItemInfo info)
		{
			var item 				= Instantiate(itemTemplate);
			item.transform.SetParent(itemParent);
			item.transform.localPosition		= Vector3.zero;
			item.transform.localScale 			= Vector3.one;
			item.gameObject.SetActive(true);
			if (isComposing) {
				item.backgroundImage.gameObject.SetActive(false);
				item.specularImage.gameObject.SetActive(false);
				item.button.interactable 							= false;
				item.qualityImage.sprite							= AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(GameData.LoadEquipData((int)info.item_id).quality));
				item.iconImage.sprite								= AtlasFinder.LoadSprite(GameData.GetStrPref(PlayerManager.mainPlayer.forge.part.ToString()));
			} else {
                var data = GameData.LoadItemBaseData((int)info.item_id);
                if (data == null)
                    return;

                PlayerEquip equip       = PlayerEquip.Create(info, data as EquipData);

                if (equip == null)
                    return;

                item.backgroundImage.gameObject.SetActive(false);
				item.SetItem(equip);
				item.clickHandler +=ClickEquip;
				item.SetProfessionImage();
				// Turning effectGo off and then on runs its enable again each time a finished item
				// is shown.
				effectGo.SetActive(false);
				effectGo.SetActive(true);
			}
		}

		private void ClickEquip(UIItemTemplate item)
		{
			var equip		= item.item as PlayerEquip;
			if (equip == null) {
				return;
			}
			equipTips.gameObject.SetActive(true);
			equipTips.SetEquipInfo(equip, false);
		}
	}
}
