/*
 * Shows one reward entry's icon, quality frame, count and name. It uses item data when the id has
 * any, and otherwise treats the id as a resource.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
	public class TutorialGetItemUIItem : MonoBehaviour {
		public Image iconImage;

		public Image qualityImage;

		public Text countText;

		public Text nameText;

		public void SetInfo(int id, int count) {
			var baseData = GameData.LoadItemBaseData(id);
			if (baseData != null) {
				ME.Entity.PlayerItemBase playerItem = null;
				string name = string.Empty;
				// Each item type gets its own player-item wrapper, which supplies the icon and
				// quality, and its own name lookup.
				switch (baseData.GetItemType()) {
					case ME.Entity.EItemType.Equip:
						var data = baseData as ME.Entity.EquipData;
						playerItem = ME.Entity.PlayerEquip.Create(data);
						name = Strings.GetEquipName(data, 0);
						break;
					case ME.Entity.EItemType.Rune:
						var rdata = baseData as ME.Entity.RuneData;
						playerItem = ME.Entity.PlayerRune.Create(rdata);
						name = Strings.GetRuneVars(rdata, "text");
						break;
					case ME.Entity.EItemType.NSource:
					case ME.Entity.EItemType.SSource:
					case ME.Entity.EItemType.Material:
					case ME.Entity.EItemType.Stuff:
						var csdata = baseData as ME.Entity.CardData;
						playerItem = ME.Entity.PlayerCard.Create(csdata);
						name = Strings.GetCardVars(csdata, "text");
						break;
				}

				iconImage.sprite = AtlasFinder.LoadSprite(playerItem.icon);
				qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(playerItem.quality));
				// The count appears only above 1: 3 shows "x3", while 1 or 0 shows nothing.
				countText.text = count > 1 ? "x" + count : string.Empty;
				nameText.text = name;
			} else {
				// Ids without item data use the resource icon, the common quality frame and a
				// localized resource name.
				iconImage.sprite = UIUtils.GetResourceSprite(id);
				qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(ME.Entity.EQuality.Common));
				countText.text = count > 1 ? "x" + count : string.Empty;
				nameText.text = ME.Localization.StringProvider.LoadString("ui", UIUtils.GetResourceName(id));
			}
		}
	}
}
