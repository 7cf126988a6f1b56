/*
 * Confirmation panel for cancelling an upgrade: Init sets a localized title, and confirming asks
 * the prototype to stop the upgrade before closing.
 */
using UnityEngine;
using ME.Localization;
using ME.Entity;
using ME.UI;

namespace ME.UI
{
    public class BuildingCancleUI : BuildingUI
    {
        public UnityEngine.UI.Text title;

        public override void Init()
        {
            title.text = StringProvider.LoadString("ui", "家园.建筑", "@升级取消");
        }

        public void OnSureButton()
        {
            soldier.prototype.TryStopUpgrade();
            Close();
        }
    }
}
