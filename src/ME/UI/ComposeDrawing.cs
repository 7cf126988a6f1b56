/*
 * Binds one recipe toggle to the equipment compose recipe for its index at the furnace's level.
 * When the toggle turns on, it raises selectHandle with that recipe. SetDrawingInfo must run
 * first. Without a furnace it does nothing, and the toggle keeps its previous state.
 */
using System;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class ComposeDrawing : MonoBehaviour
    {
        public EventHandler selectHandle;

        public Image frame;
        public Text drawingName;
        public Toggle toggle;

        private EquipComposeData _data;

        public void SetDrawingInfo(int index)
        {
            var furnace = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Furnace);
            if (furnace == null)
            {
                return;
            }
            // Drawing i is the recipe of equipment part i at the furnace's level.
            _data = GameData.LoadEquipComposeData(index, furnace.level);
            toggle.interactable = _data != null;
            if (_data != null)
            {
                drawingName.text = _data.series;
            }
        }

        public void OnToggleValueChange(Toggle toggle)
        {
            // Only the switch to on reports, so a toggle group fires once for each choice.
            if (!toggle.isOn)
            {
                return;
            }
            if (selectHandle != null)
            {
                selectHandle(_data, null);
            }
        }
    }
}
