/*
 * Shows one equipment piece in a decompose slot, with a fill that rises as its decompose time runs
 * down, and lets the player cancel it. SetItemInfo loads the piece's icons. When a remaining time
 * is given, it starts a once-per-second coroutine over the total time, which the furnace level
 * shortens. CancelButton cancels at once for pieces still in the furnace's ready list and asks for
 * confirmation otherwise. Both paths end in the furnace's delete request.
 */
using System;
using System.Collections;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class DecomposeItem : MonoBehaviour
    {
        public Image backIcon;
        public Image icon;
        public Image frame;
        public RectTransform iconPanel;

        public GameObject lightGo;

        private int remain;
        /// <summary>
        /// Full height, in UI units, of the fill and of the light's travel.
        /// </summary>
        private int size = 87;

        /// <summary>
        /// Shared across items: the item whose handler is currently attached to the confirm panel,
        /// so the next item can detach it.
        /// </summary>
        private static DecomposeItem confirmTarget;

        public long guid { get; set; }
        public int id { get; set; }

        //分解时间
        public void SetItemInfo(long guid, int id, int time)
        {
            this.guid = guid;
            this.id = id;
            var eqData = GameData.LoadEquipData(id);
            if (eqData == null)
            {
                Debug.Log("没有装备配置");
                return;
            }
            icon.sprite = AtlasFinder.LoadSprite(eqData.icon);
            backIcon.sprite = AtlasFinder.LoadSprite(eqData.icon);
            frame.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(eqData.quality));

            // A time of -1 shows no progress: the fill is empty and the light is hidden at the
            // origin.
            if (time == -1)
            {
                lightGo.SetActive(false);
                iconPanel.sizeDelta = Vector2.zero;
                lightGo.transform.localPosition = Vector3.zero;
            }
            else
            {
                lightGo.SetActive(true);
                remain = time;
                var furnace = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Furnace);
                if (furnace != null)
                {
                    // The total time is cut by the furnace level's furnaceCD percent. Example:
                    // decomposeTime 100 and furnaceCD 20 give (int)(100*80/100f) = 80 s. Without a
                    // furnace no coroutine starts.
                    StartCoroutine("TimeFly", (int) (eqData.decomposeTime*(100 - furnace.levelData.furnaceCD) / 100f));
                }
            }
        }

        private IEnumerator TimeFly(int time)
        {
            //单位为1秒
            while (remain > 0)
            {
                // The fill fraction is elapsed time over total time. Example: total 80 and remain
                // 20 give 60/80 of 87, which is 65.25.
                iconPanel.sizeDelta = new Vector2(size, (float)(time - remain) / time * size);
                lightGo.transform.localPosition = new Vector3(0, (float)(time - remain) / time * size, -50f);
                remain--;
                yield return new WaitForSeconds(1);
            }
        }

        //取消分解
        public void CancelButton()
        {
            //（没有分解）直接取消，显示二次确认
            var furnace = PlayerManager.mainPlayer.furnace;
            for (int i = 0, length = furnace.readyDecomposeList.Count; i < length; i++)
            {
                // A piece is matched by guid against the ready list and cancelled without
                // confirmation.
                if (guid == furnace.readyDecomposeList[i].guid)
                {
                    CancleDecompose(null, null);
                    return;
                }
            }

            var proxy = UIManager.LoadProxy("二级确认界面");
            if (proxy.isInstanced)
            {
                SetTwoConfirmUIInfo(proxy, System.EventArgs.Empty);
            }
            else
            {
                proxy.AssetInstanced += SetTwoConfirmUIInfo;    
            }
        }

        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            var proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }
            var twoConfirm = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (twoConfirm != null)
            {
                twoConfirm._title = ME.Localization.StringProvider.LoadString("ui", "家园.熔炉", "@取消分解");
                // Replaces the handler left by the previous call, so an instance reused across calls
                // holds only one handler.
                if (!ReferenceEquals(confirmTarget, null))
                {
                    twoConfirm.ConfirmHandle -= confirmTarget.CancleDecompose;
                }
                twoConfirm.ConfirmHandle += CancleDecompose;
                confirmTarget = this;
            }
        }

        private void CancleDecompose(object item, System.EventArgs args)
        {
            if (ME.Entity.PlayerManager.mainPlayer.isBagFull)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui", "@背包已满"));
                return;
            }

            var furnace = PlayerManager.mainPlayer.furnace;
            // Reached either directly or from the confirm panel, in both cases only after the bag
            // check.
            furnace.SC_DeleteEquipDecompose(guid, id);
        }
    }
}
