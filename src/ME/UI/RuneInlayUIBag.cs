/*
 * Keeps a growing pool of item slots for the inlay screens. InitItems fills the slots in order
 * with the player's items of one type, skipping the item already in use, then clears the leftover
 * slots and fades them in one per frame. Slot clicks go through OnItemClick, which records the
 * selection, sets the equipTip previous and next buttons, and forwards the click to
 * SelectItemHandler. Those two buttons move by invoking a neighbouring slot's button, so browsing
 * follows the same path as a tap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class RuneInlayUIBag : MonoBehaviour
    {
        /// <summary>
        /// Owners subscribe to this in OnEnable and unsubscribe in OnDisable; a null value means
        /// clicks are only recorded.
        /// </summary>
        public System.Action<UIItemTemplate> SelectItemHandler;
        
        public UIItemTemplate itemTemplate;
        public RectTransform attachParent;
        public Text titleText;
        public EquipTipsUI equipTip;

        private UIItemTemplate _selectedItem;

        /// <summary>
        /// The pool only grows. Surplus slots are emptied with SetItem(null) rather than destroyed.
        /// </summary>
        private List<UIItemTemplate> _items = new List<UIItemTemplate>();

        void Start()
        {
            // equipTip is optional. Without it, clicks still reach SelectItemHandler, but no
            // browse buttons are wired.
            if (equipTip != null) {
                equipTip.PreviousEquipmentButton.onClick.AddListener (PreviousEquipmentItem);
                equipTip.NextEquipmentButton.onClick.AddListener (NextEquipmentItem);
            }
        }

        /// <summary>
        /// currentIndex counts the filled slots, and CreateItem extends the pool whenever it runs
        /// short. For example, with 5 pooled slots and 3 matching items, slots 0 to 2 are filled
        /// and slots 3 and 4 are cleared.
        /// </summary>
        public void InitItems(EItemType itemType, EEquipPart partType, PlayerItemBase usingItem)
        {
            titleText.text = StringProvider.LoadString ("ui", "@" + itemType);

            int currentIndex = 0;

            switch (itemType) {
                case EItemType.Equip:
                    // playerprofession.equip
                    var profEquip = PlayerManager.mainPlayer.profession.GetEquipByPart (partType);
                    // The profession's equipped piece comes first and is marked with
                    // SetEquipState. usingItem is excluded by reference.
                    if (profEquip != null && profEquip != usingItem) {
                        if (currentIndex >= _items.Count) {
                            CreateItem ();
                        }
                        _items [currentIndex].SetItem (profEquip);
                        _items [currentIndex++].SetEquipState ();
                    }
                    // playerequipment
                    var equipments = PlayerManager.mainPlayer.GetEquipmentsByPart (partType);
                    // The list is sorted in place with UIUtils.CompareEquipment before the loose
                    // equipment is listed.
                    equipments.Sort(UIUtils.CompareEquipment);
                    for (int i = 0, max = equipments.Count; i < max; ++i) {
                        var equip = equipments [i];
                        if (equip == usingItem)
                            continue;
                        if (currentIndex >= _items.Count) {
                            CreateItem ();
                        }
                        _items [currentIndex++].SetItem (equip);
                    }
                    break;
                case EItemType.Rune:
                    List<PlayerRune> runes = PlayerManager.mainPlayer.GetAllRunes (false);
                    for (int i = 0, max = runes.Count; i < max; ++i) {
                        var rune = runes [i];
                        if (rune == usingItem)
                            continue;
                        if (currentIndex >= _items.Count) {
                            CreateItem ();
                        }
                        _items [currentIndex++].SetItem (rune);
                    }
                    break;
                case EItemType.Count:
                    var allItems = PlayerManager.mainPlayer.GetAllItems(false);
                    for (int i = 0, max = allItems.Count; i < max; ++i) {
                        var item = allItems [i];
                        if (item == usingItem)
                            continue;
                        if (currentIndex >= _items.Count) {
                            CreateItem ();
                        }
                        _items [currentIndex++].SetItem (item);
                    }
                    break;
            }
            // i holds the pool size, and the loop empties every slot from currentIndex up to it.
            for (int i = _items.Count; currentIndex < i; ++currentIndex) {
                _items [currentIndex].SetItem (null);
            }
            // Every refill starts a new fade coroutine.
            StartCoroutine (_ShowItemEffect ());
        }

        public void ClearAllItems()
        {
            for (int i = 0, max = _items.Count; i < max; ++i) {
                _items [i].SetItem (null);
            }
        }

        void CreateItem()
        {
            UIItemTemplate temp = Instantiate (itemTemplate);
            temp.name = "Item" + _items.Count;

            temp.transform.SetParent (attachParent, false);
            temp.clickHandler += OnItemClick;
            _items.Add (temp);
        }

        IEnumerator _ShowItemEffect()
        {
            // All slots, empty ones included, become transparent first. ShowEffect then runs on
            // one slot per frame, because yield return 1 waits a single frame.
            for (int index = 0, count = _items.Count; index < count; ++index) {
                _items [index].canvasGroup.alpha = 0.0f;
            }
            for (int index = 0, count = _items.Count; index < count; ++index) {
                _items [index].ShowEffect (true);
                yield return 1;
            }
        }

        /// <summary>
        /// Sets Next to be interactable only below the highest active slot index. For example, with
        /// 8 pooled slots of which 0 to 4 are active, maxIndex is 4, so selecting slot 4 disables
        /// Next and selecting slot 0 disables Previous.
        /// </summary>
        void OnItemClick(UIItemTemplate item)
        {
            if (item == null)
                return;
            
            _selectedItem = item;

            // get active max index
            var maxIndex = 0;
            for(int i = _items.Count - 1; i >= 0;--i)
            {
                if (_items [i].gameObject.activeInHierarchy) {
                    maxIndex = i;
                    break;
                }
            }
            if (equipTip != null) {
				equipTip.PreviousEquipmentButton.interactable = _items.IndexOf (_selectedItem) > 0;
				equipTip.NextEquipmentButton.interactable = _items.IndexOf (_selectedItem) < maxIndex;
			}
			if (SelectItemHandler != null) {
				SelectItemHandler (item);
			}
		}

        public void PreviousEquipmentItem()
        {            
            // IndexOf returns -1 when nothing is selected, so browsing does nothing until a slot
            // has been clicked.
            var currentIndex = _items.IndexOf(_selectedItem);
            if (currentIndex < 0)
                return;
            if (currentIndex <= 0)
                return;

            var previousIndex = currentIndex - 1;
            var previousItem = _items [previousIndex];
            // Invoking the neighbour's onClick runs OnItemClick and SelectItemHandler just as a
            // tap would.
            previousItem.button.onClick.Invoke ();
        }

        public void NextEquipmentItem()
        {            
            var currentIndex = _items.IndexOf(_selectedItem);
            if (currentIndex < 0)
                return;
            // This bound is the pool size, not the active count; whether stepping forward is
            // allowed comes from the Next button's interactable state set in OnItemClick.
            if (currentIndex >= _items.Count - 1)
                return;

            var nextIndex = currentIndex + 1;
            var nextItem = _items [nextIndex];
            nextItem.button.onClick.Invoke ();
        }
    }
}
