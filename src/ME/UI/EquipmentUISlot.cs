/*
 * Shows one equipped item in a fixed slot. On first use it creates a non-interactive,
 * background-less template, replays a scale tween when the content changes and refreshes the
 * slot's red point on every call.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;

namespace ME.UI
{
    public class EquipmentUISlot : MonoBehaviour
    {
        public UIItemTemplate itemTemplate;
        public EEquipPart equipPartType;

        public TweenScale itemParent;
        public UIItemTemplate item { get; private set; }

        public void SetEquipment(PlayerEquip equipment)
        {
            if (item == null)
            {
                item = Instantiate<UIItemTemplate>(itemTemplate);
                item.transform.SetParent(itemParent.transform, false);
                item.isInteractable = false;
                item.isShowBackground = false;
            }
            // The tween replays and the template is refilled whenever the equipment differs from
            // the one shown, and on every null call. Setting the same object again skips both.
            if (equipment == null || equipment != item.item)
            {
                itemParent.ResetToBeginning();
                itemParent.PlayForward();
                item.SetItem(equipment);
                if (equipment != null)
                {
                    // Records a save state keyed by the equipment's guid through RedPointUtils.
                    RedPointUtils.SetSaveState("Equipment" + equipment.guid);
                }
            }

            // Runs whether or not the content changed, so the marker always reflects the current
            // comparison.
            var slotRedPoint = GetComponent<EquipmentUISlotRedPoint>();
            if (slotRedPoint != null)
            {
                slotRedPoint.CheckBetterThanSelf();
            }
        }
    }
}
