/*
 * Shows one resource entry: takes a resource type number, sets its icon sprite and shows its
 * localized name, both looked up through UIUtils.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Localization;

namespace ME.UI
{
    public class DialogResourceItem : MonoBehaviour
    {
        public Text resourceName;
        public Image resourceIcon;

        public void SetResourceItem(int type)
        {
            resourceIcon.sprite = UIUtils.GetResourceSprite(type);
            resourceName.text = StringProvider.LoadString("ui", UIUtils.GetResourceName(type));
        }
    }
}
