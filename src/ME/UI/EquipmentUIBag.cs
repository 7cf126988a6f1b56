/*
 * Shows the main soldier's equipment for one part as a list of reusable item templates, with a
 * checkmark on the selected one and a tip panel that can step through the list. InitEquipmentItems
 * fetches the sorted equipment, grows the template pool as needed, fills it and blanks the
 * surplus, then fades the filled items in one per frame. A click moves the checkmark, loads the
 * tip panel the first time and shows the selected item in it. The tip's next and previous buttons
 * invoke a neighbouring item's click. Put-on and take-off events rebuild the list with the part
 * and callback stored by the last InitEquipmentItems call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Collections;
using ME.Entity;

namespace ME.UI
{
    public class EquipmentUIBag : MonoBehaviour
    {
        public UIItemTemplate itemTemplate;
        public RectTransform attachParent;
        public GameObject checkmark;
        public RectTransform tipParent;
        public MoveInOutPosition switchEquipmentItemMove;

        Button nextEquipmentItemButton;
        Button previousEquipmentItemButton;
        public Text currentIndexText;
        /// <summary>
        /// Pool of templates that only grows. For i below _equipments.Count, _items[i] shows
        /// _equipments[i]. Later entries are cleared with SetItem(null).
        /// </summary>
        List<UIItemTemplate> _items = new List<UIItemTemplate>();
        EquipTipsUI _tip;
        UIItemTemplate _selectedItem;
        List<PlayerEquip> _equipments;
        /// <summary>
        /// Holds EEquipPart.Count until the first InitEquipmentItems call stores a real part. The
        /// event handlers rebuild using this field.
        /// </summary>
        EEquipPart _currentPartType = EEquipPart.Count;

        void OnEnable()
        {
            PlayerSoldier player = PlayerManager.mainSoldier;
            // Each registration here is undone in OnDisable with the same name and handler, so the
            // panel only listens while it is enabled.
            player.Register0("PutonEquipemnt", OnPutonEquipemnt, false);
            player.Register0("TakeoffEquipment", OnTakeoffEquipment, false);

            UIManager.RegisterEvt("OnClose", OnUIClose);
        }


        void OnDisable()
        {
            PlayerSoldier player = PlayerManager.mainSoldier;
            player.Unregister0("PutonEquipemnt", OnPutonEquipemnt);
            player.Unregister0("TakeoffEquipment", OnTakeoffEquipment);

            UIManager.UnregisterEvt("OnClose", OnUIClose);

            // Clears the selection, checkmark and tip, so re-enabling starts with nothing
            // selected.
            Reset();
        }


        void OnDestroy()
        {
            // _tip only exists after the first item click has loaded the tip panel, so a panel
            // that was never clicked has nothing to close.
            if (_tip != null)
            {
                _tip.Close();
            }
        }


        void Reset()
        {
            checkmark.SetActive(false);
            _selectedItem = null;
            HideTip();
        }

        void OnPutonEquipemnt()
        {
            InitEquipmentItems(_currentPartType, equipmentAction);
        }

        void OnTakeoffEquipment()
        {
            InitEquipmentItems(_currentPartType, equipmentAction);
        }


        public void HideTip()
        {
            if (_tip != null)
                _tip.gameObject.SetActive(false);
            if (switchEquipmentItemMove != null)
                switchEquipmentItemMove.MoveOut();
        }


        void OnUIClose(object name, object frame)
        {
            // Reacts only when the closed frame is this bag's own tip panel, compared by
            // reference.
            if (frame == _tip && switchEquipmentItemMove != null)
            {
                switchEquipmentItemMove.MoveOut();
            }
        }


        /// <summary>
        /// Stored so that rebuilds triggered by equipment events can pass the same callback again.
        /// </summary>
        private Action<UIItemTemplate> equipmentAction;

        public void InitEquipmentItems(EEquipPart partType, Action<UIItemTemplate> openSlotTip)
        {
            _currentPartType = partType;
            equipmentAction = openSlotTip;
            // Resets before refilling so the checkmark is not left on a pooled item whose content
            // is about to change.
            Reset();

            _equipments = UIUtils.GetEquipmentsAndSort(partType);
            int i = 0;
            for (int c = _equipments.Count; i < c; ++i)
            {
                // Creates a template only when the pool is short. With a pool of 3 and 5 items,
                // templates are made at i = 3 and 4. With a pool of 5 and 3 items, none are made
                // and the second loop blanks items 3 and 4.
                if (i >= _items.Count)
                {
                    // openSlotTip is subscribed only on newly created templates. Pooled ones keep
                    // the handler they got when they were created.
                    CreateEquipmentItem(openSlotTip);
                }

                _items[i].SetItem(_equipments[i]);

                UIItemTemplateRedPoint redPoint = _items[i].GetComponent<UIItemTemplateRedPoint>();
                if (redPoint)
                {
                    redPoint.CheckIsBetter();
                }
            }
            // i carries on from the first loop, so only the unused tail of the pool is cleared.
            for (int end = _items.Count; i < end; ++i)
            {
                _items[i].SetItem(null);
            }

            StartCoroutine(_ShowItemEffect());
        }


        IEnumerator _ShowItemEffect()
        {
            // Hides every filled item first, then reveals them one per frame. Yielding any value
            // from a Unity coroutine waits until the next frame.
            for (int index = 0, count = _equipments.Count; index < count; ++index)
            {
                _items[index].canvasGroup.alpha = 0;
            }
            for (int index = 0, count = _equipments.Count; index < count; ++index)
            {
                _items[index].ShowEffect(true);
                yield return 1;
            }
        }


        void CreateEquipmentItem(Action<ME.UI.UIItemTemplate> openSlotTip)
        {
            UIItemTemplate item = Instantiate<UIItemTemplate>(itemTemplate);
            item.name = "装备" + _items.Count;
            item.transform.SetParent(attachParent, false);
            // Handlers run in subscription order, so the bag's own selection logic runs before the
            // external tip callback.
            item.clickHandler += OnItemClick;
            item.clickHandler += openSlotTip;
            _items.Add(item);
        }


        void OnItemClick(UIItemTemplate item)
        {
            if (item == null)
                return;
            _selectedItem = item;
            // The checkmark is reparented to the clicked item and centred on it, so it moves with
            // that item.
            checkmark.transform.SetParent(item.transform);
            checkmark.transform.localPosition = Vector3.zero;
            checkmark.SetActive(true);

            // The first click loads the tip panel. If it is not instanced yet,
            // OnEquipmentTipUIInstanced runs later through the event and shows whichever item is
            // selected at that moment.
            if (_tip == null)
            {
                UIProxy proxy = UIManager.LoadProxy("装备提示界面");
                if (proxy.isInstanced)
                {
                    OnEquipmentTipUIInstanced(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += OnEquipmentTipUIInstanced;
                }
            }
            else
            {
                SetEquipmentTip(_selectedItem);
            }

            int index = _items.IndexOf(_selectedItem);
            if (currentIndexText != null)
            {
                // One-based position, e.g. the third of five equipments shows "3/5".
                currentIndexText.text = (index + 1) + "/" + _equipments.Count;
            }
        }

        public void NextEquipmentItem()
        {
            // IndexOf returns -1 when nothing is selected, and then the method does nothing.
            int index = _items.IndexOf(_selectedItem);

            if (index < 0)
            {
                return;
            }

            // Stops at the last real equipment, index Count - 1, so blank pooled templates past it
            // are never reached.
            if (index >= _equipments.Count - 1)
            {
                return;
            }

            int nextIndex = index + 1;

            // Invokes the neighbour's button onClick, as a tap would, so stepping uses the same
            // path as clicking.
            _items[nextIndex].button.onClick.Invoke();
        }

        public void PreviousEquipmentItem()
        {
            int index = _items.IndexOf(_selectedItem);

            if (index < 0)
            {
                return;
            }

            // Stops at the first item. Negative indexes were already rejected above.
            if (index <= 0)
            {
                return;
            }

            int nextIndex = index - 1;

            _items[nextIndex].button.onClick.Invoke();
        }

        void OnEquipmentTipUIInstanced(System.Object sender, EventArgs args)
        {
            UIProxy proxy = sender as UIProxy;
            if (proxy == null)
                return;
            _tip = proxy.gameObject.GetComponentInChildren<EquipTipsUI>();

            // Places the tip at tipParent and keeps it hidden until SetEquipmentTip shows it.
            _tip.transform.position = tipParent.position;
            _tip.gameObject.SetActive(false);

            _tip.PreviousEquipmentButton.gameObject.SetActive(true);
            previousEquipmentItemButton = _tip.PreviousEquipmentButton;
            // The tip's navigation buttons are wired here, once per loaded tip, to the bag's
            // Previous and Next methods.
            previousEquipmentItemButton.onClick.AddListener(PreviousEquipmentItem);

            _tip.NextEquipmentButton.gameObject.SetActive(true);
            nextEquipmentItemButton = _tip.NextEquipmentButton;
            nextEquipmentItemButton.onClick.AddListener(NextEquipmentItem);

            SetEquipmentTip(_selectedItem);
        }


        void SetEquipmentTip(UIItemTemplate item)
        {
            // Enables the buttons with the same bounds that PreviousEquipmentItem and
            // NextEquipmentItem check, so a button is disabled exactly when pressing it would do
            // nothing.
            previousEquipmentItemButton.interactable = _items.IndexOf(_selectedItem) > 0;
            nextEquipmentItemButton.interactable = _items.IndexOf(_selectedItem) < _equipments.Count - 1;
            if (item != null)
            {
                // A hidden tip is filled using the item's screen position and then shown. An
                // already visible tip is refilled through the other overload and not shown again.
                if (!_tip.gameObject.activeInHierarchy)
                {
                    _tip.SetEquipInfo(item.item as PlayerEquip, item.transform.position);
                    _tip.gameObject.SetActive(true);
                }
                else
                {
                    _tip.SetEquipInfo(item.item as PlayerEquip, false);
                }

                if (switchEquipmentItemMove != null)
                    switchEquipmentItemMove.MoveIn();
            }
            else
            {
                // With no item, hides the tip and moves the switch panel out.
                HideTip();
            }
        }
    }
}
