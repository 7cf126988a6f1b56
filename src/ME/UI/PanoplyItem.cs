/*
 * Grid cell for one panoply. Init draws its icon, and if the player does not own it, darkens the
 * icon and shows the lock overlay; it also marks the cell when equipped. A click passes the stored
 * data back through clickItemHandler, so clicking before Init passes null.
 */
namespace ME.UI
{
    using ME.Entity;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class PanoplyItem : MonoBehaviour
    {
        public Image image;
        public Image equiped;
        public GameObject lockedObj;
        private PanoplyData _data;

        public event Action<PanoplyData> clickItemHandler;

        public void Init(PanoplyData data)
        {
            this._data = data;
            this.image.sprite = AtlasFinder.LoadSprite(data.icon);
            bool flag = PlayerManager.HasPanoply(data.id);
            this.lockedObj.gameObject.SetActive(!flag);
            this.image.color = !flag ? ((Color) new Color32(0x1a, 0x1a, 0x1a, 0xff)) : ((Color) new Color32(0xff, 0xff, 0xff, 0xff));
            this.equiped.gameObject.SetActive(PlayerManager.IsPanoplyEquiped(data.id));
        }

        public void OnClickItem()
        {
            if (this.clickItemHandler != null)
            {
                this.clickItemHandler(this._data);
            }
        }
    }
}
