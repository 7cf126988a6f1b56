/*
 * Runs a two-step inlay screen. The player picks a rune from the shared bag, then a piece of
 * equipment whose part matches the rune, then confirms. The bag's SelectItemHandler feeds
 * OnItemSelected: a rune fills the rune slot and refills the bag with matching equipment, while an
 * equipment piece is only previewed in equipTip until SelectEquip copies it into the equipment
 * slot. Inlay either asks for a second confirmation through a proxy dialog or goes straight to
 * ConfirmInlay, which locks input and calls mainPlayer.InlayRune. The player's "Inlay" event,
 * registered in OnEnable, then drives LateSetEmptyState, which resets the screen and shows the
 * inlaid equipment again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class InlayUI : SubUI
    {
        /// <summary>
        /// These tweens slide the two side panels. Awake caches their RectTransforms so InitUI can
        /// snap the panels to fixed start positions.
        /// </summary>
        public UguiTweenPosition leftTween, rightTween;

        public UIItemTemplate itemTemplate;
        public RectTransform runeParent;
        public GameObject runeGo;
        public Text runeNameText, runeDescriptionText;
        public EquipTipsUI equipTip;
        public RectTransform equipmentParent;

        public UguiTweenPosition inlayButtonTween;
        public Button inlayButton, selectEquip;
        public UguiTweenPosition[] runeTweenPosition, equipTweenPosition;

        public RuneInlayUIBag bag;

        RectTransform leftTrs;
        RectTransform rightTrs;

        /// <summary>
        /// These slot widgets are created on first use and reused afterward, so null means that
        /// slot has never been filled since this component was created.
        /// </summary>
        UIItemTemplate _runeItem, _equipmentItem;

        void Awake()
        {
            leftTrs = leftTween.GetComponent<RectTransform> ();
            rightTrs = rightTween.GetComponent<RectTransform> ();
        }

        public override void InitUI()
        {
            // Stopping coroutines first keeps a pending open or close callback, or a delayed
            // post-inlay reset, from firing after the panels have been reset.
            StopAllCoroutines ();

            leftTrs.anchoredPosition3D = new Vector3 (-191.0f, 0.0f, 0.0f);
            rightTrs.anchoredPosition3D = new Vector3 (290.0f, 0.0f, 0.0f);
        }

        public override void OpenUI(System.Action moveEnd)
        {
            // PlayReverse slides the panels in, and CloseUI plays forward to slide them out. In
            // both cases the callback comes from a fixed wait in _moveEndUI, not from the tween
            // itself.
            leftTween.PlayReverse ();
            rightTween.PlayReverse ();

            StartCoroutine ("_moveEndUI", moveEnd);
        }

        public override void CloseUI(System.Action moveEnd)
        {
            leftTween.PlayForward ();
            rightTween.PlayForward ();

            StartCoroutine ("_moveEndUI", moveEnd);
        }

        IEnumerator _moveEndUI(System.Action moveEnd)
        {
            // moveEnd runs 0.3 seconds after the call, whatever the tweens' own durations are.
            yield return new WaitForSeconds (0.3f);
            moveEnd ();
        }

        void OnEnable()
        {
            // These subscriptions are paired with the removals in OnDisable, so a hidden screen
            // gets no bag clicks or inlay events. Every enable also returns the screen to its
            // first step.
            bag.SelectItemHandler += OnItemSelected;
            PlayerManager.mainPlayer.Register0 ("Inlay", OnInlay, false);

            SetEmptyState ();
        }

        void OnDisable()
        {
            bag.SelectItemHandler -= OnItemSelected;
            PlayerManager.mainPlayer.Unregister0 ("Inlay", OnInlay);
        }

        /// <summary>
        /// Shows the rune list with EEquipPart.Count as the part and nothing excluded. Clears both
        /// slots and makes them clickable again, hides the rune info and the inlay button, rewinds
        /// the rune tweens and closes the tips.
        /// </summary>
        void SetEmptyState()
        {
            bag.InitItems (EItemType.Rune, EEquipPart.Count, null);

            if (_runeItem != null) {
                _runeItem.SetItem (null);
                _runeItem.button.interactable = true;
            }

            if (_equipmentItem != null) {
                _equipmentItem.SetItem (null);
                _equipmentItem.button.interactable = true;
            }

            runeGo.SetActive (false);

            inlayButton.interactable = true;
            inlayButtonTween.gameObject.SetActive (false);

            for (int i = 0, max = runeTweenPosition.Length; i < max; ++i) {
                runeTweenPosition [i].ResetToBeginning ();
            }

            SetTipsActive (false);
        }

        /// <summary>
        /// A selected rune fills the rune slot and switches the bag to equipment of rune.part. A
        /// selected equipment piece is only shown in equipTip; nothing is committed until
        /// SelectEquip.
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
				// The rune slot is built once from the template and reparented without keeping
				// world position. Clicking it reopens the rune list through ClickRuneItem.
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
				// A new rune drops any earlier equipment choice, because that equipment may belong
				// to a different part than the new rune.
				if (_equipmentItem != null) {
					_equipmentItem.SetItem (null);
				}
				bag.InitItems (EItemType.Equip, rune.part, _equipmentItem == null ? null : _equipmentItem.item);

				runeGo.SetActive (true);
				runeNameText.text = Strings.GetRuneVars (rune.data, "text");
				// The rune's own rule text, escaped, takes priority over the data's "desc" entry.
				// Both paths strip a single leading '#'.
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

				// The inlay button stays hidden until SelectEquip fills the equipment slot. The
				// forward rune tweens reveal the rune info.
				inlayButtonTween.gameObject.SetActive (false);
				for (int i = 0, max = runeTweenPosition.Length; i < max; ++i) {
					runeTweenPosition [i].PlayForward ();
				}
                    
				break;
			case EItemType.Equip:
				// Turning the tips on also shows the previous, next and select buttons, so the
				// player can browse the bag's equipment from the tip.
				SetTipsActive (true);
				equipTip.SetEquipInfo (item as ME.Entity.PlayerEquip, false);
				break;
			}
        }

        /// <summary>
        /// Takes whatever equipment equipTip is showing. It reads the rune slot's part, so a rune
        /// must already be selected. The bag is refilled without the chosen piece, and the inlay
        /// button tween restarts from its beginning.
        /// </summary>
        public void SelectEquip()
        {
            if (_equipmentItem == null) {
                _equipmentItem = Instantiate<UIItemTemplate> (itemTemplate);
                _equipmentItem.isShowBackground = false;
                _equipmentItem.transform.SetParent (equipmentParent, false);
                _equipmentItem.clickHandler += ClickEquipmentItem;
            }
            _equipmentItem.SetItem (equipTip.equip);
            _equipmentItem.button.interactable = true;

            bag.InitItems (EItemType.Equip, (_runeItem.item as PlayerRune).part, _equipmentItem.item);

            inlayButtonTween.gameObject.SetActive (true);
            inlayButtonTween.ResetToBeginning ();
            inlayButtonTween.PlayForward ();

            SetTipsActive (false);
        }

        /// <summary>
        /// Reopens the rune list without the rune that is currently slotted, so the player can
        /// switch runes.
        /// </summary>
        void ClickRuneItem(UIItemTemplate runeItem)
        {
            SetTipsActive (false);
            bag.InitItems (EItemType.Rune, EEquipPart.Count, _runeItem == null ? null : _runeItem.item);
        }

        /// <summary>
        /// Lists equipment of the clicked slot's part without the slotted piece, which lets the
        /// player swap it for another.
        /// </summary>
        void ClickEquipmentItem(UIItemTemplate equipItem)
        {
            var equip = equipItem.item as PlayerEquip;
            if (equip == null)
                return;
            bag.InitItems (EItemType.Equip, equip.part, _equipmentItem == null ? null : _equipmentItem.item);
        }

        /// <summary>
        /// This runs when the player raises "Inlay", after InlayRune. The reset is deferred so the
        /// effects and tweens can play first.
        /// </summary>
        void OnInlay()
        {
            StartCoroutine (LateSetEmptyState ());
        }

        IEnumerator LateSetEmptyState()
        {
            // The guid is read before the wait because SetEmptyState later clears the slot. After
            // the inlay the equipment is looked up again by guid to get its current state.
            long equipGuid = _equipmentItem.item.guid;            
            yield return new WaitForSeconds (1.0f);
            int index = 0, max = equipTweenPosition.Length;
            while (index < max) {
                equipTweenPosition [index].PlayReverse ();
                ++index;
            }
            Messages.Show (StringProvider.LoadString ("ui", "镶嵌界面", "@镶嵌成功"));
            SetEmptyState ();
            var equip = PlayerManager.mainPlayer.GetEquipByGuid (equipGuid);
            if (equip == null) {                
                yield break;
            }
            // The inlaid piece is shown read-only: its slot is not clickable, and
            // SetTipsDetails(false) hides the browse and select buttons that SetTipsActive(true)
            // has just turned on.
            _equipmentItem.SetItem (equip);
            _equipmentItem.button.interactable = false;
            SetTipsActive (true);
            equipTip.SetEquipInfo (equip, false);
            SetTipsDetails (false);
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
            // If the equipment already has a rune rule, the player must confirm before it is
            // replaced. The proxy dialog may still be loading, so its setup runs either now or on
            // AssetInstanced.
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

        void ConfirmInlay(object sender, System.EventArgs e)
        {
            // The slots are checked again because this can run later from the confirmation dialog,
            // after the selection may have changed.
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

            // Locking the slots and the button blocks a second inlay while the first one is still
            // animating.
            _runeItem.button.interactable = false;
            _equipmentItem.button.interactable = false;
            inlayButton.interactable = false;
            for (int i = 0, max = equipTweenPosition.Length; i < max; ++i) {
                equipTweenPosition [i].PlayForward ();
            }
            _runeItem.ShowEffect (false);
            InlayEnd ();

            bag.ClearAllItems ();
        }

        /// <summary>
        /// Sends the rune and equipment to mainPlayer.InlayRune. The success message and the reset
        /// come later through the "Inlay" event.
        /// </summary>
        void InlayEnd()
        {
            var equip = _equipmentItem.item as PlayerEquip;
            if (equip == null)
                return;
            var rune = _runeItem.item as PlayerRune;
            if (rune == null)
                return;
            PlayerManager.mainPlayer.InlayRune (rune, equip);
        }

        /// <summary>
        /// Hiding the tips leaves the detail buttons as they are, while showing the tips always
        /// turns them on.
        /// </summary>
        void SetTipsActive(bool isactive)
        {
            equipTip.gameObject.SetActive (isactive);
            if (isactive) {
                SetTipsDetails (isactive);
            }
        }

        void SetTipsDetails(bool isactive)
        {
            equipTip.PreviousEquipmentButton.gameObject.SetActive(isactive);
            equipTip.NextEquipmentButton.gameObject.SetActive(isactive);
            selectEquip.gameObject.SetActive (isactive);
        }
    }
}
