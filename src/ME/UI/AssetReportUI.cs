/*
 * A report frame whose Close also destroys a GameObject at once. That is the object holding the
 * nearest UIProxy, which GetComponentInParent may find on this object or above it, or else this
 * object itself.
 */
using UnityEngine;
using ME;

namespace ME.UI
{
    public class AssetReportUI : Frame
    {
        public ResourceSlider[] resources;

        protected override void Start()
        {
            base.Start();
        }

        public override void Close()
        {
            base.Close();
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                GameObject.DestroyImmediate(proxy.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }
        }
    }
}
