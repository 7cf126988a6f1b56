/*
 * Frame listing every recharge offer together with the player's gem count. Start builds the item
 * list once and subscribes to the gem property so the count label follows the balance, and
 * OnDestroy removes that subscription. Close removes the whole UIProxy wrapper when one exists
 * above the frame, otherwise only this frame.
 */
using ME.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixnelix;

namespace ME.UI
{
    public class ReChargeUI : Frame
    {
        public ReChargeItem item;
        public Transform itemParent;
        public Text labelGemCount;

        private List<ReChargeItem> rechargeItems;

        protected override void Start()
        {
            base.Start();

            // The list has to exist before redraw, which indexes into it.
            rechargeItems = new List<ReChargeItem>();

            redraw();

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += handleOnGemChanged;
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribing keeps the player property from calling into a destroyed frame.
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= handleOnGemChanged;
        }

        public override void Close()
        {
            base.Close();

            // GetComponentInParent checks this object itself before its parents.
            UIProxy proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                DestroyImmediate(proxy.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        private void redraw()
        {
            redrawRechangeItems();

            redrawGemCount();
        }

        private void redrawRechangeItems()
        {
            int index = 0;
            // Items are reused by position: the nth data entry fills the nth cached item, and a
            // new copy of the template is made only when the data outruns the cache. Each item is
            // reactivated, put under itemParent and reset to unit scale, because Instantiate
            // creates it outside that parent.
            GameData.ForEachRechargeData((data) =>
            {
                ReChargeItem inst = null;
                if (index >= rechargeItems.Count)
                {
                    inst = Instantiate(item);
                    rechargeItems.Add(inst);
                }
                else
                {
                    inst = rechargeItems[index];
                }
                inst.gameObject.SetActive(true);
                inst.transform.SetParent(itemParent);
                inst.transform.localScale = Vector3.one;

                inst.SetInfo(data);

                index++;
            });
        }

        private void redrawGemCount()
        {
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            labelGemCount.text = gem.ToString();
        }

        private void handleOnGemChanged(object sender, EventArgs e)
        {
            redrawGemCount();
        }
    }
}
