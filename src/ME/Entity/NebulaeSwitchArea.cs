/*
 * Shows one nebula area marker in one of three states. SetInfo loads the area data by name, and
 * UpdataInfo, which also runs on every OnEnable, positions the marker and picks the state. With no
 * data, or with the area's open condition unmet, the image and label are hidden. Below the
 * required hero level, only a level label shows. Otherwise the image and a cost label show, white
 * if the player holds enough of every material and red if not.
 */
using UnityEngine;

namespace ME.Entity
{
    public class NebulaeSwitchArea : MonoBehaviour
    {
        public TextMesh text;
        public TextMesh shadowtext;
        public SpriteRenderer image;

        /// <summary>
        /// Stays null until SetInfo runs, so an OnEnable before that hides the image and label.
        /// </summary>
        private ME.Scene.AreaData _data = null;

        private void OnEnable()
        {
            UpdataInfo();
        }

        public void SetInfo(string s)
        {
            _data = GameData.LoadAreaDataByName(s);
            UpdataInfo();
        }

        public void UpdataInfo()
        {
            if (_data == null)
            {
                image.gameObject.SetActive(false);
                text.gameObject.SetActive(false);
                return;
            }
            // The position is applied before the condition checks, so a hidden marker still moves
            // to its area.
            transform.localPosition = _data.position;
            if (!PlayerManager.mainPlayer.CheckAraeOpen(_data.condition))
            {
                image.gameObject.SetActive(false);
                text.gameObject.SetActive(false);
                return;
            }
            if (PlayerManager.mainPlayer.level < _data.level)
            {
                image.gameObject.SetActive(false);
                text.gameObject.SetActive(true);
                shadowtext.text =
                text.text = string.Format(ME.Localization.StringProvider.LoadString("ui", "@需要英雄多少级"), _data.level);
                return;
            }
            image.gameObject.SetActive(true);
            text.gameObject.SetActive(true);
            bool flag = true;
            // Each entry overwrites both labels, so the amount shown is that of the last entry
            // enumerated. The colour covers every entry: holding 3 of a material that costs 5
            // turns flag false and the label red.
            foreach (var item in _data.openMaterial)
            {
                shadowtext.text = text.text = "x" + item.Value.ToString();
                int i = PlayerManager.mainPlayer.GetResource(item.Key);
                if (i < item.Value) flag = false;
            }
            text.color = flag ? Color.white : Color.red;
        }
    }
}
