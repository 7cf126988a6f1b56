/*
 * A red point badge for an item slot. It shows when the slot's item is new or, for equipment,
 * better, and it hides when the slot's button is clicked. The checks also write a save-state key
 * for the item.
 */
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// Awake reads the UIItemTemplate on the same object, so that component must be present.
    /// </summary>
    [RequireComponent(typeof(UIItemTemplate))]
    public class UIItemTemplateRedPoint : MonoBehaviour
    {
        public GameObject redpointGo;
        public Text countText;
        private UIItemTemplate _itemTemplate;

        void Awake()
        {
            _itemTemplate = GetComponent<UIItemTemplate>();
            _itemTemplate.button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            redpointGo.SetActive(false);
        }

        public void CheckIsNew()
        {
            if (_itemTemplate == null)
            {
                // Before Awake has run there is no template, so the check does nothing.
                return;
            }
            if (RedPointUtils.IsItemNew(_itemTemplate.item))
            {
                redpointGo.SetActive(true);
                // This key is written only when the item is shown as new.
                RedPointUtils.SetSaveState("Item" + _itemTemplate.item.id);
            }
            else
            {
                redpointGo.SetActive(false);
            }
        }

        public void CheckIsBetter()
        {
            if (_itemTemplate == null)
            {
                return;
            }
            if (RedPointUtils.IsEquipmentBetter(_itemTemplate.item as PlayerEquip))
            {
                redpointGo.SetActive(true);
            }
            else
            {
                redpointGo.SetActive(false);
            }
            // Unlike in CheckIsNew, the key uses the guid and is written whether or not the
            // equipment counts as better.
            RedPointUtils.SetSaveState("Equipment" + _itemTemplate.item.guid);
        }
    }
}
