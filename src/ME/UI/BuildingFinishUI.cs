/*
 * Confirmation panel whose button asks the prototype to end the upgrade, then closes.
 */
using ME.Entity;

namespace ME.UI
{
    public class BuildingFinishUI : BuildingUI
    {
        public void OnSureButton()
        {
            soldier.prototype.TryEndUpgrade();

            Close();
        }
    }
}
