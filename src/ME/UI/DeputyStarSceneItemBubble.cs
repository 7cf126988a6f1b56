/*
 * Tooltip for a scene's cost item: SetInfo fills the item name and description, and pointer enter
 * and exit show and hide the bubble.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.UI
{
    public class DeputyStarSceneItemBubble : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject bubble;
        public Text nameText;
        public Text desText;
        public void SetInfo(ME.Entity.ItemBaseData data)
        {
            nameText.text = Strings.GetItemVars(data, "text");
            desText.text = Strings.GetItemVars(data, "desc");
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            bubble.gameObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            bubble.gameObject.SetActive(false);
        }
    }
}
