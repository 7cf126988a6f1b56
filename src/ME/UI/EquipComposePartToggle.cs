/*
 * Represents one equipment part as a toggle and shows hints about whether the player's equipment
 * meets that part's compose requirements. UpdataInfo looks up compose data for the part at the
 * player's level and picks a hint from the equipped and owned items. OnToggleValueChange forwards
 * selection to clickHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using pelvavio;
using pelvavio.game;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
	public class EquipComposePartToggle : MonoBehaviour
	{
		public 		EventHandler	clickHandler;
		public 		Toggle	 		toggle;
		public 		Image			partImage;
		public 		GameObject		groupGo;
		public 		GameObject		qualityGo;
		public 		Image			selectImage;
		private 	EEquipPart		_part;

		public EEquipPart part
		{
			get { return _part; }
		}

		public void SetInfo(EEquipPart part)
		{
			_part				= part;
			partImage.sprite	= UIUtils.GetEquipPartSprite(_part);
			UpdataInfo();
		}

		/// <summary>
		/// Without compose data for this part and level, the part is tinted cyan, the selection
		/// image is disabled and both hints are hidden.
		/// </summary>
		public void UpdataInfo()
		{
			var composeData				= GameData.LoadEquipComposeData((int)_part, PlayerManager.mainPlayer.level);
			if (composeData != null) {
				partImage.color			= Color.white;
				selectImage.enabled		= true;
				
				// isLow1 stays true unless some item reaches composeData.group in level, and
				// isLow2 stays true unless such an item also reaches maxQuality. The equipped item
				// counts, as does each listed item whose reqClass matches the player's profession.
				// Example: with group 40, maxQuality 3 and a best match at level 45, quality 2,
				// isLow1 becomes false and isLow2 stays true.
				bool isLow1 = true;
				bool isLow2 = true;
				var target = PlayerManager.mainPlayer.profession.GetEquipByPart(_part);
				if (target != null && target.data.level >= composeData.group) {
					isLow1 = false;
					if ((int)target.data.quality >= composeData.maxQuality) {
						isLow2 = false;
					}
				}
				var pType			= PlayerManager.mainPlayer.professionType;
				var idList			= UIUtils.GetEquipmentsAndSort (_part);
				for (int i = 0, imax = idList.Count; i < imax; i++) {
					target 			= idList[i];
					if (target.data.reqClass != pType) {
						continue;
					}
					if (target.data.level >= composeData.group) {
						isLow1 = false;
						if ((int)target.data.quality >= composeData.maxQuality) {
							isLow2 = false;
						}
					}
				}
				// groupGo takes priority and shows when no item reaches the level; qualityGo shows
				// only when the level is met but the quality is not.
				if (isLow1) {
					groupGo.SetActive(true);
					qualityGo.SetActive(false);
				} else if (isLow2) {
					groupGo.SetActive(false);
					qualityGo.SetActive(true);
				} else {
					groupGo.SetActive(false);
					qualityGo.SetActive(false);
				}
			} else {
				partImage.color				= Color.cyan;
				selectImage.enabled			= false;
				groupGo.SetActive(false);
				qualityGo.SetActive(false);
			}

		}

		/// <summary>
		/// Turning the toggle off is ignored, so only selecting a part raises clickHandler, with
		/// null event args.
		/// </summary>
		public void OnToggleValueChange(Toggle toggle)
		{
			if (!toggle.isOn) {
				return;
			}
			if (clickHandler != null) {
				clickHandler(this, null);
			}
		}
	}
}
