/*
 * Runs an inlay screen variant that uses RuneInlayUIEffect for its animations. OnEnable lists
 * runes. OnItemSelected either puts the chosen rune in its slot and lists equipment of its part,
 * or opens a detail panel for the chosen equipment. EquipmentDetailChoose moves the detailed piece
 * into the equipment slot, and EquipmentDetailBack just closes the panel; both set the inlay
 * button's visibility through the effect's move-out callback. Inlay asks for confirmation when the
 * equipment already has a rune rule. ConfirmInlay starts a fly effect whose end calls InlayRune,
 * and the "Inlay" event clears the slots and schedules Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class RuneInlayUI : SubUI
    {
		public UIItemTemplate itemTemplate;
		public Text runeNameText, runeDescriptionText;
		public RectTransform runeParent;
		public EquipTipsUI equipmentDetail;
        public Text equipmentNameText, equipmentDescriptionText;
        public RectTransform equipmentParent;
        public GameObject equipmentHideGo;
        public Button inlayButton;
        public Image inlayCostImage;
        public Text inlayCostText;

        public RuneInlayUIBag bag;
        public RuneInlayUIEffect effect;
        /// <summary>
        /// Awake caches entries 0 and 1 as the left and right panels, so the list needs at least
        /// two entries. Open and close tween every entry.
        /// </summary>
        public List<UITweener> moveInOuts;

        RectTransform leftTrs;
        RectTransform rightTrs;
        
        /// <summary>
        /// These slots are created on first use and reused; null means that slot has never been
        /// filled.
        /// </summary>
        UIItemTemplate _runeItem, _equipmentItem;

        void Awake()
        {
            leftTrs = moveInOuts [0].GetComponent<RectTransform> ();
            rightTrs = moveInOuts [1].GetComponent<RectTransform> ();
        }

        void OnEnable()
        {
            // Each enable starts at the rune step, with the equipment area and the inlay button
            // hidden. The subscriptions are paired with OnDisable.
            bag.InitItems (EItemType.Rune, EEquipPart.Count, null);
            equipmentHideGo.SetActive (false);
            inlayButton.gameObject.SetActive (false);
            bag.SelectItemHandler += OnItemSelected;
            PlayerManager.mainPlayer.Register0 ("Inlay", OnInlay, false);
        }

        void OnDisable()
        {
            bag.SelectItemHandler -= OnItemSelected;
            PlayerManager.mainPlayer.Unregister0 ("Inlay", OnInlay);
        }

        /// <summary>
        /// Snaps the panels to fixed start positions and clears the selection. It then closes the
        /// detail panel, whose callback decides whether the inlay button is visible.
        /// </summary>
        public override void InitUI ()
        {
            leftTrs.anchoredPosition3D = new Vector3 (-296.0f, 0.0f, 0.0f);
            rightTrs.anchoredPosition3D = new Vector3 (193.0f, 0.0f, 0.0f);
            Reset ();
            EquipmentDetailBack ();
        }

        /// <summary>
        /// Also runs by name through Invoke after a successful inlay, so renaming it would break
        /// that delayed call. It hides all effects, clears both slots, restores the prompt texts
        /// and relists runes.
        /// </summary>
        void Reset()
        {            
            effect.HideAllEffect ();
            equipmentHideGo.SetActive (false);
            inlayButton.gameObject.SetActive (false);

            if (_runeItem != null) {
                _runeItem.SetItem (null);
                _runeItem.button.interactable = true;
            }

            if (_equipmentItem != null) {
                _equipmentItem.SetItem (null);
                _equipmentItem.button.interactable = true;
            }

            inlayButton.interactable = true;

            runeNameText.text = StringProvider.LoadString("ui", "镶嵌界面", "@选择雕像");
            runeDescriptionText.text = string.Empty;
            equipmentNameText.text = StringProvider.LoadString("ui", "镶嵌界面", "@选择装备");
            equipmentDescriptionText.text = string.Empty;
            bag.InitItems (EItemType.Rune, EEquipPart.Count, _runeItem == null ? null : _runeItem.item);
        }

        public override void OpenUI(System.Action moveEnd)
        {
            // PlayReverse slides every panel in, and CloseUI plays every panel forward to slide it
            // out. The callback comes from the fixed 0.3 second wait, not from the tweens.
            for (int i = 0, max = moveInOuts.Count; i < max; ++i) {
                moveInOuts [i].PlayReverse ();
            }
            StartCoroutine ("_moveEndUI", moveEnd);
        }

        public override void CloseUI(System.Action moveEnd)
        {
            for (int i = 0, max = moveInOuts.Count; i < max; ++i) {
                moveInOuts [i].PlayForward ();
            }
            StartCoroutine ("_moveEndUI", moveEnd);
        }

        IEnumerator _moveEndUI(System.Action moveEnd)
        {
            yield return new WaitForSeconds (0.3f);
            moveEnd ();
        }

        /// <summary>
        /// A rune fills its slot, reveals the equipment area, lists equipment of the rune's part
        /// and resets the equipment texts to the prompt. An equipment piece opens the detail panel,
        /// and the rune slot is locked until EquipmentDetailBack or EquipmentDetailChoose runs.
        /// </summary>
        void OnItemSelected(UIItemTemplate selectedItem)
        {
            if (selectedItem == null)
                return;
            var item = selectedItem.item;
            if (selectedItem.item == null)
                return;

            switch (item.itemType) {
                case EItemType.Rune:
                    if (_runeItem == null) {
                        _runeItem = Instantiate<UIItemTemplate> (itemTemplate);
                        _runeItem.isShowBackground = false;
                        _runeItem.transform.SetParent (runeParent, false);
                        _runeItem.clickHandler += ClickRuneItem;
                    }
                    var rune = item as PlayerRune;
                    if (rune == null)
                        return;
                    _runeItem.canvasGroup.alpha = 1.0f;
                    _runeItem.SetItem (item);
                    _runeItem.SetCountVisible (false);
                    // Changing the rune drops the earlier equipment choice, which may not match
                    // the new rune's part. The inlay button hides until a new piece is chosen.
                    if (_equipmentItem != null) {
                        _equipmentItem.SetItem (null);
                    }                    
                    equipmentHideGo.SetActive (true);
                    inlayButton.gameObject.SetActive (false);
                    bag.InitItems (EItemType.Equip, rune.part, _equipmentItem == null ? null : _equipmentItem.item);

                    runeNameText.text = Strings.GetRuneVars (rune.data, "text");
                    // The rune's escaped rule text takes priority over the data's "desc" entry. A
                    // single leading '#' is removed either way.
                    if (rune.rule != null) {
                        var s = Strings.Escape (rune.rule, false);
                        if (s [0] == '#') {
                            s = s.Remove (0, 1);
                        }
                        runeDescriptionText.text = s;
                    } else {
                        var desc = Strings.GetRuneVars (rune.data, "desc");
                        if (desc [0] == '#') {
                            desc = desc.Remove (0, 1);
                        }
                        runeDescriptionText.text = desc;
                    }
                    equipmentNameText.text = StringProvider.LoadString("ui", "镶嵌界面", "@选择装备");
                    equipmentDescriptionText.text = string.Empty;
                    break;
                case EItemType.Equip:
                    inlayButton.gameObject.SetActive (false);
                    equipmentDetail.SetEquipInfo (item as PlayerEquip, false);
                    effect.EquipmentDetailMoveIn ();
                    if (_runeItem != null) {
                        // This stops the player from changing the rune while the equipment detail
                        // panel is open.
                        _runeItem.button.interactable = false;
                    }
                    break;
            }
        }

        private void OnInlay()
        {
            // The slots are cleared right away so the finished pair no longer shows. The full
            // Reset follows 0.8 seconds later, after the end effect.
            if (_runeItem != null) {
                _runeItem.SetItem (null);
            }
            if (_equipmentItem != null) {
                _equipmentItem.SetItem (null);
            }
            effect.ShowInlayEndEffect ();
            Messages.Show (StringProvider.LoadString ("ui", "镶嵌界面", "@镶嵌成功"));
            Invoke ("Reset", 0.8f);
        }

        public void ClickRuneItem(UIItemTemplate runeItem)
        {
            // Relists runes without the clicked slot's item so another rune can be chosen.
            bag.InitItems (EItemType.Rune, EEquipPart.Count, runeItem.item);
        }

        public void ClickEquipmentItem(UIItemTemplate equipmentItem)
        {
            // The equipment list depends on the rune's part, so nothing happens until a rune is
            // slotted.
            if (_runeItem == null)
                return;
            if (_runeItem.item == null)
                return;
            bag.InitItems (EItemType.Equip, (_runeItem.item as PlayerRune).part, equipmentItem.item);
        }

        /// <summary>
        /// The move-out callback shows the inlay button only when an equipment slot exists and
        /// holds an item; otherwise it hides the button. The rune slot becomes clickable again.
        /// </summary>
        public void EquipmentDetailBack()
        {
            if (_equipmentItem == null || _equipmentItem.item == null) {
                effect.EquipmentDetailMoveOut (HideInlayButton);
            } else {
                effect.EquipmentDetailMoveOut (ShowInlayButton);
            }

            if (_runeItem != null) {
                _runeItem.button.interactable = true;
            }
        }

        /// <summary>
        /// Commits the detailed equipment. It fills the slot, shows the equipment's name and its
        /// existing rune rule text (empty when it has none), unlocks the rune slot and relists
        /// equipment of the rune's part without the chosen piece. It reads the rune slot's part, so
        /// a rune must already be chosen.
        /// </summary>
        public void EquipmentDetailChoose()
        {
            effect.EquipmentDetailMoveOut (ShowInlayButton);
            if (_equipmentItem == null) {
                _equipmentItem = Instantiate<UIItemTemplate> (itemTemplate);
                _equipmentItem.isShowBackground = false;
                _equipmentItem.transform.SetParent (equipmentParent, false);
                _equipmentItem.clickHandler += ClickEquipmentItem;
            }
            _equipmentItem.SetItem (equipmentDetail.equip);

            equipmentNameText.text = Strings.GetEquipName (equipmentDetail.equip.data, 0);
            var rule = equipmentDetail.equip.GetRuleByMode (ERuleMode.Rune);
            equipmentDescriptionText.text = rule != null ? Strings.Escape (equipmentDetail.equip.GetRuleByMode (ERuleMode.Rune), false) : string.Empty;

            if (_runeItem != null) {
                _runeItem.button.interactable = true;
            }
            bag.InitItems (EItemType.Equip, (_runeItem.item as PlayerRune).part, _equipmentItem.item);
        }

        void ShowInlayButton()
        {
            inlayButton.gameObject.SetActive (true);
        }

        void HideInlayButton()
        {
            inlayButton.gameObject.SetActive (false);
        }

        public void Inlay()
        {
            if (_equipmentItem == null || _equipmentItem.item == null)
                return;
            if (_runeItem == null || _runeItem.item == null)
                return;

            var equip = _equipmentItem.item as PlayerEquip;
            if (equip == null)
                return;
            var rune = _runeItem.item as PlayerRune;
            if (rune == null)
                return;
            // An existing rune rule needs a second confirmation. The dialog is set up at once if
            // its proxy is loaded, or on AssetInstanced otherwise.
            if (equip.GetRuleByMode (ERuleMode.Rune) != null) {
                var ui = UIManager.LoadProxy ("二级确认界面");
                if (ui.isInstanced) {
                    SetTwoConfirmUIInfo (ui, System.EventArgs.Empty);
                } else {
                    ui.AssetInstanced += SetTwoConfirmUIInfo;
                }
            } else {
                ConfirmInlay (null, null);
            }
        }

        void ConfirmInlay(object sender, System.EventArgs e)
        {
            // The state is checked again because this can run from the confirmation dialog after
            // the selection changed.
            if (_equipmentItem == null || _equipmentItem.item == null)
                return;
            if (_runeItem == null || _runeItem.item == null)
                return;

            var equip = _equipmentItem.item as PlayerEquip;
            if (equip == null)
                return;
            var rune = _runeItem.item as PlayerRune;
            if (rune == null)
                return;

            _runeItem.button.interactable = false;
            _equipmentItem.button.interactable = false;
            inlayButton.interactable = false;
            // The effect flies from the rune slot's world position to the equipment slot's.
            // InlayRune waits for the effect's end event.
            effect.ShowFlyEffect (_runeItem.transform.position, _equipmentItem.transform.position);
            // Removing the handler before adding it keeps repeated confirms from subscribing
            // InlayEnd twice.
            effect.InlayingEffectEndHandler -= InlayEnd;
            effect.InlayingEffectEndHandler += InlayEnd;

            bag.ClearAllItems ();
        }

        void InlayEnd()
        {
            // Unsubscribing first makes each confirm produce at most one InlayRune call.
            effect.InlayingEffectEndHandler -= InlayEnd;
            var equip = _equipmentItem.item as PlayerEquip;
            if (equip == null)
                return;
            var rune = _runeItem.item as PlayerRune;
            if (rune == null)
                return;
            PlayerManager.mainPlayer.InlayRune (rune, equip);
        }

        /// <summary>
        /// sender must be the UIProxy. Its TwoConfirmUI gets a localized title, and its confirm
        /// handler is routed to ConfirmInlay.
        /// </summary>
        void SetTwoConfirmUIInfo(object sender, System.EventArgs args)
        {
            var ui = sender as UIProxy;
            if (ui == null)
                return;
            var twoConfirm = ui.gameObject.GetComponentInChildren<TwoConfirmUI> ();
            if (twoConfirm != null) {
                twoConfirm._title = StringProvider.LoadString ("ui", "镶嵌界面", "@已有镶嵌属性提示");
                twoConfirm.ConfirmHandle += ConfirmInlay;
            }
        }        
    }
}
