/*
 * Fills one boss slot with the soldier's icon and level; when cleared it tints the back red, shows
 * the clear mark and reveals the clear effect 0.2 s later.
 */
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ME.UI
{
	public class BattleSettlementUIBoss : MonoBehaviour
	{
		public Image iconImage;
		public Image backImage;
		public Text levelText;
		public Image clearImage;
		public GameObject clearGo;

		public void SetInfo(int id, int level, bool clear)
		{
			SoldierData data = GameData.LoadSoldierData(id);
			if (data == null) {
				iconImage.gameObject.SetActive(false);
				levelText.text = string.Empty;
			} else {
				iconImage.gameObject.SetActive(true);
				iconImage.sprite = AtlasFinder.LoadSprite(data.icon);
				levelText.text = level.ToString();
			}
			// A cleared flag has no effect without soldier data for the id; the slot keeps the
			// dark tint with icon and level blank.
			backImage.color = clear && data != null ? new Color32(255, 40, 10, 255) : new Color32(45, 62, 72, 255);
			clearImage.gameObject.SetActive(clear && data != null);
			if (clear && data != null) {
				StartCoroutine("_ShowEffect");
			}
		}

		IEnumerator _ShowEffect() {
			yield return new WaitForSeconds(0.2f);
			clearGo.SetActive(true);
		}
	}
}
