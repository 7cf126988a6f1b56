/*
 * Fills a reward slot's icon, quality frame and count label for an id by trying three lookups in
 * turn: equipment data, then a resource sprite, then panoply data.
 */
namespace ME.UI {
	using UnityEngine;
	using ME.Entity;
	using UnityEngine.UI;

	public class CommonRewardItem : MonoBehaviour {

		public Image iconImage;
		public Image qualityImage;
		public Text count;

		public void DrawItem(int id, int amount) {
			var equipData = GameData.LoadEquipData(id);
			if (equipData != null) {
				iconImage.sprite = AtlasFinder.LoadSprite(equipData.icon);
				qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(equipData.quality));
			} else {
				var resourceIcon = UIUtils.GetResourceSprite(id);
				if (resourceIcon != null) {
					iconImage.sprite = UIUtils.GetResourceSprite(id);
					qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(EQuality.Common));
				} else {
					var panoplyData = GameData.LoadPanoplyData(id);
					// If none of the three lookups match, both sprites keep whatever they showed
					// before.
					if (panoplyData != null) {
						iconImage.sprite = AtlasFinder.LoadSprite(panoplyData.icon);
						qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(EQuality.Panoply));
					}
				}
			}
			// A count of 1 or less shows a blank label: amount 1 gives "", amount 5 gives "5".
			count.text = amount > 1 ? amount.ToString() : string.Empty;
		}
	}
}
