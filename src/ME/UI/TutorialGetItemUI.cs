/*
 * Fills and reveals one of a fixed set of item slots by index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
	public class TutorialGetItemUI : Frame {
		public TutorialGetItemUIItem[] items;

		public void SetInfos(int index, int id, int count) {
			// An index outside the items array is silently ignored.
			if (index < 0 || index >= items.Length) return;

			items[index].SetInfo(id, count);
			items[index].gameObject.SetActive(true);
		}
	}
}
