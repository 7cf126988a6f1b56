/*
 * Shows one monster in the camp list, locked or unlocked by the camp level, and forwards clicks on
 * unlocked items to onItemClick listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Entity;

namespace ME.UI
{
	/// <summary>
	/// 营地小兵item
	/// </summary>
	public class CampMonsterItem : MonoBehaviour
	{
		public Image icon;

		public Button clickButton;

		public GameObject lockGo;

		public Text lockText;

		public Text level;

		public GameObject checkMark;

		public GameObject levelGo;

		public SoldierData monsterData { get; set; }

		private PlayerMonster monster;

		private bool islock;

		public event EventHandler onItemClick;

		public void SetMonsterInfo(SoldierData data, int campLv)
		{
			if(data == null)
				return;

			name = "小兵" + data.id;
			monsterData = data;

			// Locked while the camp level is below the level-0 needMainLv minus 1; for example
			// needMainLv 3 unlocks at camp level 2.
			islock = campLv < monsterData.GetLevelData(0).needMainLv - 1;		// 营地是否达到等级

			icon.sprite = AtlasFinder.LoadSprite(monsterData.icon);

			// 设置小兵信息
			monster = PlayerManager.mainPlayer.roster.GetMonster(monsterData.id);

			lockText.text = string.Format(Localization.StringProvider.LoadString("ui", "家园.营地", "@需要营地多少级"), monsterData.GetLevelData(0).needMainLv);

			if (!islock)
			{
				lockGo.gameObject.SetActive(false);
				icon.color = Color.white;
				// Roster levels are zero-based, so an owned level 0 shows Lv1, the same as an
				// unowned monster.
				level.text = monster == null ? "Lv1" : "Lv" + (monster.level + 1);
			}
			else
			{
				lockGo.gameObject.SetActive(true);
				icon.color = new Color32(0, 255, 255, 255);
				levelGo.SetActive(false);
			}
		}

		public void OnItemClick()
		{
			// Locked items only show the requirement message and never raise onItemClick.
			if (islock)
			{
				Messages.Show(string.Format(Localization.StringProvider.LoadString("ui", "家园.营地", "@需要营地多少级"), monsterData.GetLevelData(0).needMainLv));
				return;
			}

			if (onItemClick != null)
				onItemClick(this, null);
		}
	}
}
