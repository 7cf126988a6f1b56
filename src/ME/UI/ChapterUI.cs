/*
 * Fades a chapter panel in whenever it is enabled, fills its stage items and forwards any stage
 * click to whoever listens on clickHandle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using ME.Utils;
using ME.Localization;
using ME.Entity;

namespace ME.UI
{
	public class ChapterUI : MonoBehaviour
	{
		public EventHandler clickHandle;

		public int chapter;

		public Material open;
		public Material close;

		public List<PveItem> pveItems;

		private UguiTweenAlpha tween;

		void Awake()
		{
			tween = GetComponent<UguiTweenAlpha>();
		}

		void OnEnable()
		{
			if (tween != null)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		public void SetChapterInfo()
		{
			// Item i gets the chapter, stage index i and both materials, and its clicks reach
			// clickHandle with the item as sender.
			for (int i = 0, icount = pveItems.Count; i < icount; i++)
			{
				pveItems[i].SetInfo(chapter, i, open, close);
				pveItems[i].clickHandle += ClickPveButton;
			}
		}

		void ClickPveButton(object sender, EventArgs e)
		{
			if (clickHandle != null)
			{
				clickHandle(sender, e);
			}
		}
	}
}
