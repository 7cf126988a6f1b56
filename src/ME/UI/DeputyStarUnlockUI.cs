/*
 * Shows a star-unlock panel. SetStarInfo must run first: it fills the product items, the
 * description and the cost, and records in shared fields whether the player can pay, which
 * materials are short, and whether any cost exceeds the player's capacity. OnOpenStarClick reads
 * those fields to either warn, open a top-up screen carrying the shortfall list, or request the
 * unlock and close. ResourceItem renders one resource row, and DisconnectUI quits the application
 * on confirm.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ME.Scene;
using ME.Entity;
using ME.Localization;

using pelvavio;

namespace ME.UI
{
    /// <summary>
    /// 副导星零存点解锁界面.
    /// </summary>
    public class DeputyStarUnlockUI : Frame
    {
        #region UI Ctrl
        /// <summary>
        /// 东西实例化.
        /// </summary>
        public ResourceItem resourceItem;
        public Transform resourceItemParent;
        public Text deputyDes;
        public Image openMaterialImage;
        public Text openMaterialText;
        #endregion

        /// <summary>
        /// Set by SetStarInfo and sent with the unlock request in ConfirmOpenStar.
        /// </summary>
        private int _starId;
        /// <summary>
        /// True only when every entry of openMaterial is covered by what the player holds.
        /// </summary>
        private bool canOpen;
        private bool needResourceOverflow;  // 资源即将超出容量限制.

        /// <summary>
        /// Missing amounts per resource, handed to RichUI when the player cannot pay.
        /// </summary>
        private List<ClientKeyValue> _source;

        #region public
        public void SetStarInfo(int starId)
        {
            _starId = starId;

            var starData = GameData.LoadStarData(starId);
            if (starData == null) { return; }

            // Stars 2 and 3 each list one product. Star 4 lists every attribute type from the
            // first to the last named boss asset, inclusive. Any other id lists none.
            switch (_starId)
            {
                case 2: InstanceProductItem(301); break;
                case 3: InstanceProductItem(305); break;
                case 4:
                    for (var j = AttrType.enmAttrType_BossAssetKongJu; j <= AttrType.enmAttrType_BossAssetFuChou; ++j)
                    {
                        InstanceProductItem((int)j);
                    }
                    break;
            }

            deputyDes.text = Strings.GetStarVars(starData, "desc");

            canOpen = false;
            _source = new List<ClientKeyValue>();
            needResourceOverflow = false;
            // With several materials, the image and text end up showing the last one.
            foreach (var m in starData.openMaterial)
            {
                openMaterialImage.sprite = UIUtils.GetResourceSprite(m.Key);
                openMaterialText.text = string.Concat("x ", m.Value);

                var have = PlayerManager.mainPlayer.GetResource(m.Key);
                var need = m.Value;

                if (have >= need)
                {
                    // This only becomes true if no earlier material was short, so costs of [short,
                    // covered] leave it false.
                    canOpen = _source.Count == 0;
                }
                else
                {
                    // A shortfall sets canOpen false, and it stays false for the rest of
                    // openMaterial.
                    canOpen = false;
                    // Every shortfall is kept, as the missing amount; having 30
                    // against a need of 100 stores 70.
                    _source.Add(new ClientKeyValue { key = m.Key, value = need - have });
                }

                // Once any material's need exceeds the player's capacity for it, the flag stays
                // true for the rest of the loop.
                if (!needResourceOverflow)
                {
                    needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(m.Key) < need;
                }
            }
        }
        #endregion

        private void InstanceProductItem(int type)
        {
            var item = Instantiate(resourceItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(resourceItemParent);

            // Reset after parenting so the copy sits at the parent's origin with unit scale.
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetResourceInfo(type);
        }

        #region private
        /// <summary>
        /// Has the event-handler signature so RichUI's ConfirmHandle can call it after a top-up.
        /// OnOpenStarClick calls it directly with nulls.
        /// </summary>
        private void ConfirmOpenStar(object ob, EventArgs ar)
        {
            PlayerManager.mainPlayer.SC_OpenStar(_starId);
            Close();
        }
        #endregion

        #region mono
        public void OnOpenStarClick()
        {
            // Capacity is checked before cost, so an over-limit cost is refused even when the
            // player can pay.
            if (needResourceOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            if (!canOpen)// 资源不足，跳转到购买秒钻的界面去
            {
                var auto = UIManager.LoadProxy("秒钻界面");
                // The proxy may still be loading, so the setup runs now if it is instanced,
                // otherwise when AssetInstanced fires.
                if (auto.isInstanced) { SetRichUIInfo(auto, EventArgs.Empty); }
                else { auto.AssetInstanced += SetRichUIInfo; }

                return;
            }
            ConfirmOpenStar(null, null);
        }

        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            // Does nothing unless the sender is a UIProxy. The direct call above passes the loaded
            // proxy itself.
            var proxy = ob as UIProxy;
            if (proxy == null) { return; }

            var ui = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (ui != null)
            {
                ui.SetLackSourceInfo(_source);
                ui._content = StringProvider.LoadString("ui", "秒钻界面", "@秒解锁星球资源");
                ui.ConfirmHandle += ConfirmOpenStar;
            }
        }
        #endregion

        public override void Close()
        {
            base.Close();
            // Destroys the whole proxy object hosting this panel when there is one, otherwise only
            // this object.
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null) { DestroyImmediate(proxy.gameObject); }
            else { DestroyImmediate(this.gameObject); }
        }
    }

    public class ResourceItem : MonoBehaviour
    {
        public Image resourceType;
        public Text resourceName;
        public Text resourceValue;

        /// <summary>
        /// Sets the icon and localized name but leaves the value text as it was.
        /// </summary>
        public void SetResourceInfo(int type)
        {
            resourceType.sprite = UIUtils.GetResourceSprite(type);
            resourceName.text = StringProvider.LoadString("ui", UIUtils.GetResourceName(type));
        }
        public void SetResourceInfo(int type, int value)
        {
            resourceType.sprite = UIUtils.GetResourceSprite(type);
            resourceValue.text = value.ToString();
        }
        /// <summary>
        /// Shows held over maximum, so 30 and 100 give "30/100".
        /// </summary>
        public void SetResourceInfo(int type, int have, int max)
        {
            resourceType.sprite = UIUtils.GetResourceSprite(type);
            resourceValue.text = string.Concat(have, "/", max);
        }
    }

    public class DisconnectUI : Frame
    {
        public void Confirm()
        {
            Application.Quit();
        }
    }
}
