/*
 * Shows one furnace decompose slot in one of three states: locked, with the open button when
 * allowed; empty; or holding a piece with a countdown and a gem cost. SetEquipState picks the
 * state. When the slot holds a piece, it replaces the DecomposeItem child and counts the remaining
 * seconds down. The slot listens to the furnace's decomposeItemChange for its own record and
 * redraws itself. CompleteDecompose opens the gem purchase panel, and its confirm sends the finish
 * request for this slot's record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;
using ClientKeyValue = pelvavio.ClientKeyValue;

namespace ME.UI
{
    public class DecomposeSlot : MonoBehaviour
    {
        public GameObject lockGo;
        public GameObject equipGo;
        public Transform equipParent;
        public Text openText;
        public Text timeText;
        public Text genText;
        public Image genImage;
        public Button openButton;
        public DecomposeItem decomposeItem;

        private DecomposeItem nowDecomposeEquip;

        private int index;

        public PlayerEquipCooling equipCooling { get; set; }

        public void SetEquipState(PlayerEquipCooling equipCooling, bool showOpenGo, int index)
        {
            this.equipCooling = equipCooling;
            this.index = index;

            if (equipCooling == null)
            {
                equipGo.SetActive(false);
                lockGo.SetActive(true);
                // showOpenGo decides whether a locked slot offers the open button and its labels.
                if (showOpenGo)
                {
                    openButton.interactable = true;
                    genImage.gameObject.SetActive(true);
                    openText.gameObject.SetActive(true);
                }
                else
                {
                    openButton.interactable = false;
                    genImage.gameObject.SetActive(false);
                    openText.gameObject.SetActive(false);
                }
            }
            else
            {
                SetEquipCoolingInfo();
            }
        }
        private void Awake()
        {
            // The subscription is added in Awake and removed in OnDestroy, so a slot also follows
            // changes while it is inactive.
            PlayerManager.mainPlayer.furnace.decomposeItemChange += DecomposeItemChange;
        }

        private void OnDestroy()
        {
            PlayerManager.mainPlayer.furnace.decomposeItemChange -= DecomposeItemChange;
        }

        private void DecomposeItemChange(object ob, System.EventArgs ar)
        {
            var equipCooling = ob as PlayerEquipCooling;
            // Only an event for this slot's own record redraws it. Redraws pass showOpenGo false.
            if (equipCooling != this.equipCooling)
            {
                return;
            }
            SetEquipState(equipCooling, false, index);
        }

        private void SetEquipCoolingInfo()
        {
            //为空说明时间到了
            if (equipCooling.guid == 0)
            {
                lockGo.SetActive(false);
                equipGo.SetActive(false);
            }
            else
            {
                equipGo.SetActive(true);
                lockGo.SetActive(false);

                if (nowDecomposeEquip != null)
                {
                    // The previous item is destroyed at once, so only one piece sits under
                    // equipParent.
                    DestroyImmediate(nowDecomposeEquip.gameObject);
                }
                var itemPrefab = Instantiate(decomposeItem);
                itemPrefab.gameObject.SetActive(true);
                itemPrefab.transform.SetParent(equipParent);
                itemPrefab.transform.localPosition = Vector3.zero;
                // The item gets the same remaining seconds and runs its own fill coroutine
                // alongside this slot's countdown.
                itemPrefab.SetItemInfo(equipCooling.guid, equipCooling.id, equipCooling.remain);
                nowDecomposeEquip = itemPrefab;

                // Stops an earlier countdown so that two coroutines do not write the labels.
                StopAllCoroutines();
                StartCoroutine(TimeFly(equipCooling.remain));
            }
        }

        private IEnumerator TimeFly(int remain)
        {
            while (remain > 0)
            {
                timeText.text = GameTime.TimeToString(remain);
                // genText holds the gem cost for the current second. SetTwoConfirmUIInfo later
                // parses it back as the amount to request.
                genText.text = GameTime.TimeToGem(remain).ToString();
                remain--;
                yield return new WaitForSeconds(1);
            }
        }

        public void CompleteDecompose()
        {
            //跳出二次确认显示提示
            var proxy = UIManager.LoadProxy("秒钻界面");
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

            var twoConfirm = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (twoConfirm != null)
            {
                source.Clear();
                // The shortfall is the gem cost shown at this moment, parsed from genText, so that
                // text must be a plain integer.
                source.Add(new ClientKeyValue(){key = 303,value = Convert.ToInt32(genText.text)});
                twoConfirm.SetLackSourceInfo(source);
                // confirmOwner records which slot's handler sits on the shared panel. Detaching
                // both that handler and this slot's own leaves exactly one handler attached.
                if (!ReferenceEquals(confirmOwner, null))
                {
                    twoConfirm.ConfirmHandle -= confirmOwner.CompleteDecomposeHandle;
                }
                twoConfirm.ConfirmHandle -= CompleteDecomposeHandle;
                confirmOwner = this;
                twoConfirm.ConfirmHandle += CompleteDecomposeHandle;
            }
        }

        private static DecomposeSlot confirmOwner;

        List<ClientKeyValue> source = new List<ClientKeyValue>();
        
        /// <summary>
        /// Sends the finish request for whatever record equipCooling holds when the confirm fires.
        /// </summary>
        private void CompleteDecomposeHandle(object ob, System.EventArgs ev)
        {
            ME.Entity.PlayerManager.mainPlayer.furnace.SC_CompleteEquipDecompose(equipCooling);
        }
    }
}
