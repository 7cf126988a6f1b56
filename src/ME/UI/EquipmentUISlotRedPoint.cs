/*
 * Shows a red marker on an equipment slot when RedPointUtils counts at least one better item for
 * the slot's part. It checks on enable and whenever EquipmentUISlot.SetEquipment runs.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;

namespace ME.UI
{
    [RequireComponent(typeof(EquipmentUISlot))]
    public class EquipmentUISlotRedPoint : MonoBehaviour
    {
        public GameObject redpointGo;
        public Text countText;

        EquipmentUISlot _slot;

        // Use this for initialization
        void Awake()
        {
            _slot = GetComponent<EquipmentUISlot>();
        }

        void OnEnable()
        {
            CheckBetterThanSelf();
        }


        public void CheckBetterThanSelf()
        {
            // _slot is set in Awake from the required EquipmentUISlot. Without it there is no part
            // to check.
            if (_slot == null)
                return;

            // Only the marker's visibility follows the count. countText is not updated here.
            int count = RedPointUtils.GetEquipmentBetterCount(_slot.equipPartType);
            redpointGo.SetActive(count > 0);
        }
    }
}
