/*
 * Fills a frame with a soldier's level, name, description and monster info, and can close two
 * named frames along with itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
	public class SoldierInfoUI : Frame {
		public Text SoldierName;

		public Text descText;

		public CampMonsterInformation monster;

		public ME.Entity.SoldierData data {
			get;
			private set;
		}

		public int level {
			get;
			private set;
		}

		public void SetData(ME.Entity.SoldierData data, int level) {
			// Null data leaves the previous contents and stored values unchanged.
			if (data == null) return;
			this.data = data;
			this.level = level;
			// The level is stored zero-based and shown one-based: level 0 displays as "Lv1".
			SoldierName.text = "Lv" + (level + 1).ToString() + " " + Strings.GetSoldierVars(data, 0, "text");
			descText.text = Strings.GetSoldierVars(data, 0, "desc");

			monster.SetMonsterInfo(data.id, false);
		}

		public void CloseAll() {
			UIManager.Close("胶囊界面");
			UIManager.Close("怪物升级界面");
			DestoryUI();
		}
	}
}
