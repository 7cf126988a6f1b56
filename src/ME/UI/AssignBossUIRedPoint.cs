/*
 * Shows a red dot on a boss item while its boss key or slot key has not been marked seen.
 */
using UnityEngine;
using System;

namespace ME.UI
{
    [RequireComponent(typeof(AssignBossItem))]
    public class AssignBossUIRedPoint : MonoBehaviour
    {
        public GameObject redPointGo;

        private AssignBossItem _assignBossItem;

        private void Awake()
        {
            _assignBossItem = gameObject.GetComponent<AssignBossItem>();
			_assignBossItem.clickHandle += RefreshNewSlotRedPoint;
			redPointGo.SetActive (false);
        }

		private void OnDestroy()
		{
			_assignBossItem.clickHandle -= RefreshNewSlotRedPoint;
		}

		public void RefreshNewSlotRedPoint (object ob, EventArgs ar)
		{
			// A boss id above 0 checks its "OwnBoss" key. Otherwise an unlocked slot with planetId
			// above 0 checks its "BossSlot" key, and anything else hides the dot. ClickItem marks
			// the key before raising clickHandle, so a click clears the dot.
			bool isNew = false;
			if (_assignBossItem.bossId > 0) {
				isNew = !RedPointUtils.GetSaveState("OwnBoss" + _assignBossItem.bossId);
			} else if (_assignBossItem.planetId > 0) {
				isNew = !_assignBossItem.islock && !RedPointUtils.GetSaveState("BossSlot"+ _assignBossItem.planetId + "_" + _assignBossItem.index);
			}
			redPointGo.SetActive (isNew);
		}
    }
}
