/*
 * Gives every tweener of one award the same start delay.
 */
using UnityEngine;

namespace ME.UI
{
	public class BattleSettlementUIAward : MonoBehaviour
	{
		public UITweener[] tweeners;

		public void SetDelay(float delay) {
			for (int i = 0, cnt = tweeners.Length; i < cnt; i++) {
				tweeners[i].delay = delay;
			}
		}
	}
}
