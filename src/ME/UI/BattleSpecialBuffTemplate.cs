/*
 * Shows one buff icon with a hover bubble holding its description; leaving the pointer hides the
 * bubble after 2 s unless it re-enters first.
 */
using ME.Entity;
using pelvavio;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ME.UI
{
	public class BattleSpecialBuffTemplate : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public BossSkillItem skillItem;
		public GameObject effect;
        public GameObject bubble;
        public Text buffDescription;
		public Image buffBubbleImage;
		private int _buffId;

		public int buffId {get { return _buffId; }}

		public void SetBuff(int id)
		{
			_buffId = id;
			BuffData data = GameData.LoadBuffData(id);
			if (data == null) {
				return;
			}
			Sprite sprite = AtlasFinder.LoadSprite(data.icon);
			// A missing icon sprite hides the whole template, while missing buff data only records
			// the id.
			if (sprite == null) {
				gameObject.SetActive(false);
				return;
			}
			skillItem.SetInfo(data);
			buffDescription.text = Strings.GetBuffVars(_buffId, "desc");

			// Switching off then on restarts the effect each time a buff is set.
			effect.SetActive(false);
			effect.SetActive(true);
		}


		public void OnPointerEnter(PointerEventData eventData) {
			StopCoroutine("_CloseBubble");
            bubble.SetActive(true);
			StartCoroutine(_SetBuffBubbleImageSize());
		}

		private IEnumerator _SetBuffBubbleImageSize()
		{
			// Waits one frame so the description's size is current, then sizes the bubble to it
			// plus 26 by 64 padding.
			yield return 1;
			buffBubbleImage.rectTransform.sizeDelta = buffDescription.rectTransform.sizeDelta + new Vector2(26f, 64f);
		}

		public void OnPointerExit(PointerEventData eventData) {
			StartCoroutine("_CloseBubble");
		}

        private IEnumerator _CloseBubble() {
			yield return new WaitForSeconds(2f);
            bubble.SetActive(false);
        }
	}
}
