/*
 * Drives a panel for breaking equipment down in the player's furnace: a grid of decomposable
 * equipment, the furnace slots, a queue of items waiting to be decomposed, and the materials
 * collected so far. Furnace events keep the queue, slots and materials in step. An "AddItem"
 * registration, live only while the panel is enabled, rebuilds the equipment grid. Clicking an
 * equipment either opens a tips panel, whose custom handler confirms decomposition, or decomposes
 * at once when the quick toggle is on; on success that entry is removed from the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using pelvavio;
using pelvavio.game;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
	public class DecomposeUI : SubUI   
	{
		public UguiTweenPosition 	leftTween;
		public UguiTweenPosition 	rightTween;
		public UIItemTemplate 		equipItem;
		public Transform 			grid;
		public GameObject 			checkMark;
		public DecomposeItem 		decomposeItem;
		public Transform 			readyParent;
		public MaterialItem 		materialItem;
		public Transform 			materialParent;
		public GameObject 			nomaterialTipGo;
		public Image 				getImage;
		public Outline 				getText;
		public DecomposeSlot[] 		slots;
		public Toggle 				quickButton;
		public UguiTweenPosition 	quickTween;
		public EquipTipsUI 			equipTips;
		private RectTransform 		leftTrs;
		private RectTransform 		rightTrs;

		private UIItemTemplate 		nowSelect 	= null;
		private List<PlayerEquip> 	allEquipList= new List<PlayerEquip>();
		private List<UIItemTemplate> allItemList= new List<UIItemTemplate>();
		private List<DecomposeItem> readyEquipList	= new List<DecomposeItem>();
		private List<MaterialItem> 	materialList	= new List<MaterialItem>();
		private List<ClientKeyValue> source 		= new List<ClientKeyValue>();
		private PlayerFurnace 		furnace 		= null;
		/// <summary>
		/// Subscribes to the furnace events once for the object's lifetime. OnDestroy removes the
		/// same four handlers plus the tips handler, so the two lists must be changed together.
		/// </summary>
		private void Awake()
		{
			leftTrs 			= leftTween.			GetComponent<RectTransform>();
			rightTrs 			= rightTween.	 		GetComponent<RectTransform>();

			PlayerManager.mainPlayer.furnace.addReadyItemChange			+= AddItemToReady;
			PlayerManager.mainPlayer.furnace.deleteReadyItemChange		+= DeleteItemInReady;
			PlayerManager.mainPlayer.furnace.openSlotChange				+= InitSlot;
			PlayerManager.mainPlayer.furnace.materialChange				+= MaterialChange;
			equipTips.customHandler += SureDecomposeItem;
			furnace = PlayerManager.mainPlayer.furnace;
		}

		/// <summary>
		/// Rebuilds every list each time the panel becomes active, so the grid reflects the
		/// inventory at that moment.
		/// </summary>
		private void OnEnable()
		{
			PlayerManager.mainPlayer.Register1("AddItem", UpdateAllEquip, false);
			InitEquipItem();
		}

		private void OnDisable()
		{
			PlayerManager.mainPlayer.Unregister1("AddItem", UpdateAllEquip);
		}

		private void OnDestroy()
		{
			PlayerManager.mainPlayer.furnace.addReadyItemChange		-= AddItemToReady;
			PlayerManager.mainPlayer.furnace.deleteReadyItemChange	-= DeleteItemInReady;
			PlayerManager.mainPlayer.furnace.openSlotChange				-= InitSlot;
			PlayerManager.mainPlayer.furnace.materialChange				-= MaterialChange;
			equipTips.customHandler -= SureDecomposeItem;
		}

		public override void InitUI()
		{
			leftTrs.anchoredPosition3D			= new Vector3(-191f, 0f, 0f);                 
			rightTrs.anchoredPosition3D			= new Vector3( 290f, 0f, 0f);
			InitEquipItem();
		}

		public override void OpenUI(System.Action moveEnd)
		{
			leftTween.PlayReverse();
			rightTween.PlayReverse();
			InitEquipItem();
			// moveEnd is called 0.3 seconds later whatever the tweens' durations are. A later
			// ClearAllItemList stops this coroutine with StopAllCoroutines, and moveEnd is then
			// never called.
			StartCoroutine("_moveEndUI", moveEnd);
		}

		public override void CloseUI(System.Action moveEnd)
		{
			leftTween.PlayForward();
			rightTween.PlayForward();
			StartCoroutine("_moveEndUI", moveEnd);
		}

		IEnumerator _moveEndUI(System.Action moveEnd)
		{
			yield return new WaitForSeconds(0.3f);
			moveEnd();
		}

		/// <summary>
		/// Each part is cleared before it is rebuilt, so repeat calls from OnEnable, InitUI and
		/// OpenUI don't stack duplicate entries. InitSlot takes nulls because it ignores its event
		/// arguments.
		/// </summary>
		void InitEquipItem()
		{
			ClearAllItemList();
			StartCoroutine(	InstantiateItem());
			InitSlot(null, null);
			ClearDecomposeItem();
			InitDecomposeItem();
			ClearMaterialList();
			InitMaterialItem();
		}

		void ClearAllItemList()
		{
			// Stops a running InstantiateItem, so a half-built grid is not extended after its
			// entries are destroyed; any other coroutine on this component stops too.
			StopAllCoroutines();
			// The check mark is moved out of the grid before entries are destroyed, so it is not
			// destroyed along with an entry it may be parented under.
			checkMark.transform.SetParent(grid.parent);
			checkMark.SetActive(false);
			for (int i = 0, imax = allItemList.Count; i < imax; i++) {
				Destroy(allItemList[i].gameObject);
			}
			allItemList.Clear();
		}

		/// <summary>
		/// Creates one grid entry per frame, yielding after each, which spreads the instantiation
		/// cost of a large inventory. Each entry starts at alpha 0 with ShowEffect(true) called on
		/// it.
		/// </summary>
		IEnumerator InstantiateItem()
		{
			// The list is reread on each run, so allItemList index i matches allEquipList index i
			// as entries are built.
			allEquipList 		= UIUtils.GetCanDecomposeEquipmentsAndSort();
			var count 			= allEquipList.Count;
			for (var i = 0; i < count; i++) {
				var item 		= Instantiate(equipItem);
				item.SetItem(allEquipList[i]);
				item.backgroundImage.sprite = AtlasFinder.LoadSprite("详细信息底板");
				item.clickHandler +=OnEquipClick;
				item.transform.SetParent(grid);
				item.canvasGroup.alpha = 0;
				item.ShowEffect(true);
				allItemList.Add(item);
				yield return null;
			}
		}

		/// <summary>
		/// Only a PlayerEquip payload triggers a full grid rebuild; other item types are ignored.
		/// </summary>
		void UpdateAllEquip(object item)
		{
			var equip = item as PlayerEquip;
			if (equip != null) {
				ClearAllItemList();
				StartCoroutine(	InstantiateItem());
			}
		}

		/// <summary>
		/// Slots holding a decomposeList entry show it. The first slot after the last entry gets
		/// true as its second argument, and later ones get false. Example: maxSlotCount 4 with 2
		/// entries fills slots 0 and 1, flags slot 2 true and slot 3 false. The slots array needs
		/// at least maxSlotCount elements.
		/// </summary>
		void InitSlot(object ob, System.EventArgs ar)
		{
			for (int i = 0; i < furnace.maxSlotCount; i++) {
				if (furnace.decomposeList.Count > i) {
					slots[i].SetEquipState (furnace.decomposeList [i], false, i);
				} else {
					slots[i].SetEquipState (null, furnace.decomposeList.Count == i, i);
				}
			}
		}

		void InitDecomposeItem()
		{
			// Passes -1 as time for every queued item, the same value AddItemToReady uses.
			for (int i = 0, imax = furnace.readyDecomposeList.Count; i < imax; i++) {
				readyEquipList.Add(InstanceDecomposeItem(furnace.readyDecomposeList[i].guid, furnace.readyDecomposeList[i].id, -1));
			}
		}

		void ClearDecomposeItem()
		{
			for (int i = 0, imax = readyEquipList.Count; i < imax; i++) {
				// DestroyImmediate removes the objects within this call, so newly built items
				// don't sit beside the old ones under readyParent for the rest of the frame.
				DestroyImmediate(readyEquipList[i].gameObject);
			}
			readyEquipList.Clear();
		}

		void InitMaterialItem()
		{
			// The no-material tip is shown only when empty; the collect button colours also
			// change between empty and non-empty.
			if (furnace.materialList.Count == 0) {
				nomaterialTipGo.SetActive(true);
				getImage.color			= new Color32(0, 255, 255, 255);
				getText.effectColor		= new Color32(26, 26, 26, 255);
			} else { 
				nomaterialTipGo.SetActive(false);
				getImage.color			= Color.white;
				getText.effectColor		= new Color32(220, 129, 5, 255);
			}
			// Each key and value is cast to int and passed to SetMaterialInfo in that order.
			for (int i = 0, imax = furnace.materialList.Count; i < imax; i++) {
				var item = Instantiate(materialItem);
				item.gameObject.SetActive(true);
				item.transform.SetParent(materialParent);
				item.SetMaterialInfo((int)furnace.materialList[i].key, (int)furnace.materialList[i].value);
				materialList.Add(item);
			}
		}

		void ClearMaterialList()
		{
			for (int i = 0, imax = materialList.Count; i < imax; i++) {
				DestroyImmediate(materialList[i].gameObject);
			}
			materialList.Clear();
		}

		/// <summary>
		/// The furnace passes the queued PlayerEquip itself as the sender.
		/// </summary>
		void AddItemToReady(object ob, System.EventArgs ar)
		{
			var equip = ob as PlayerEquip;
			readyEquipList.Add(InstanceDecomposeItem(equip.guid, equip.id, -1));
		}

		/// <summary>
		/// Removes only the first queued item with a matching guid, then stops.
		/// </summary>
		void DeleteItemInReady(object ob, System.EventArgs ar)
		{
			var equip = ob as PlayerEquip;
			for (int i = 0, imax = readyEquipList.Count; i < imax; i++) {
				if (readyEquipList[i].guid == equip.guid) {
					DestroyImmediate(readyEquipList[i].gameObject);
					readyEquipList.RemoveAt(i);
					break;
				}
			}
		}

		void MaterialChange(object ob, System.EventArgs ar)
		{
			ClearMaterialList();
			InitMaterialItem();
		}

		/// <summary>
		/// Scales the copy to 0.8 and parents it with worldPositionStays false, so it keeps its
		/// local layout values rather than its world position.
		/// </summary>
		private DecomposeItem InstanceDecomposeItem(long guid, int id, int time)
		{
			var item = Instantiate(decomposeItem);
			item.gameObject.SetActive(true);
			item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			item.transform.SetParent(readyParent, false);
			item.SetItemInfo(guid, id, time);
			return item;
		}

		void OnEquipClick(UIItemTemplate item)
		{
			var equip = item.item as PlayerEquip;
			if (equip == null) {
				return;
			}
			// With quick mode off, a click only selects the entry and opens the tips; the tips'
			// custom handler later calls SureDecomposeItem.
			if (!quickButton.isOn) {
				nowSelect = item;
				OpenEquipTips(equip);
				SetEquipmentTip(item);
			}
            else
            {
                SureDecomposeItem(equip);
            }
		}

		/// <summary>
		/// Checks run in order. furnace.empty() must be true and the equipment must allow
		/// decomposition, or a localized message is shown and nothing happens. DecomposeEquip must
		/// then return true before the grid entry is removed and the tips closed.
		/// </summary>
		private void SureDecomposeItem(PlayerEquip equip)
		{
			if (!furnace.empty()) {
				Messages.Show(StringProvider.LoadString ("ui", "家园.熔炉", "@熔炉满"));
				return;
			}
			if (!equip.data.canDecompose) {
				Messages.Show(StringProvider.LoadString ("ui", "家园.熔炉", "@不能分解"));
				return;
			}
			if(PlayerManager.mainPlayer.DecomposeEquip(equip)){
				SellItemSuccess(equip);
				CloseTips();
			}
		}

		void OpenEquipTips(PlayerEquip equip)
		{
			equipTips.gameObject.SetActive(true);
			equipTips.SetEquipInfo(equip, false);
			quickTween.PlayForward();
		}

		public void CloseTips()
		{
			equipTips.gameObject.SetActive(false);
			quickTween.PlayReverse();
		}

		/// <summary>
		/// Hides the check mark and moves it out of the grid first, as in ClearAllItemList. It then
		/// removes only the grid entry whose guid matches.
		/// </summary>
		void SellItemSuccess(PlayerItemBase item)
		{
			checkMark.transform.SetParent(grid.parent);
			checkMark.SetActive(false);

			for (int i = 0, imax = allItemList.Count; i < imax; i++) {
				var itemTemplate = allItemList[i];
				if (itemTemplate != null && itemTemplate.item.guid == item.guid) {
					DestroyImmediate(allItemList[i].gameObject);
					allItemList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Invokes the next entry's onClick, which runs the same path as a user click. Nothing
		/// happens when nowSelect is not in the grid or is the last entry; for example, with 5
		/// entries and index 4 it returns.
		/// </summary>
		public void NextEquipmentItem()
		{
			int equipIndex 				= allItemList.IndexOf(nowSelect);
			if (equipIndex < 0) {
				return;
			}
			if (equipIndex >= allItemList.Count - 1) {
				return;
			}
			int nextIndex 				= equipIndex + 1;
			allItemList[nextIndex].button.onClick.Invoke();
		}

		/// <summary>
		/// Mirrors NextEquipmentItem and does nothing at index 0.
		/// </summary>
		public void PreviousEquipmentItem()
		{
			int equipIndex 				= allItemList.IndexOf(nowSelect);
			if (equipIndex < 0) {
				return;
			}
			if(equipIndex <= 0){
				return;
			}
			int prevIndex 				= equipIndex - 1;
			allItemList[prevIndex].button.onClick.Invoke();
		}

		private void SetEquipmentTip(UIItemTemplate item)
		{
			// Previous is enabled only when the selected index is above 0, and Next only when it
			// is below Count - 1. For example, with 3 entries and index 2, Previous is on and Next
			// is off.
			equipTips.PreviousEquipmentButton.interactable       = allItemList.IndexOf(nowSelect) > 0;
			equipTips.NextEquipmentButton.interactable           = allItemList.IndexOf(nowSelect) < allItemList.Count - 1;
		}

		/// <summary>
		/// The proxy may not be instantiated yet; in that case setup waits for its AssetInstanced
		/// event.
		/// </summary>
		public void OpenSlot()
		{
			UIProxy proxy 		= UIManager.LoadProxy("秒钻界面");
			if (proxy.isInstanced) {
				this.SetTwoConfirmUIInfo(proxy, System.EventArgs.Empty);
			} else {
				proxy.AssetInstanced 			+= this.SetTwoConfirmUIInfo;
			}
		}

		void SetTwoConfirmUIInfo(object sender, System.EventArgs args)
		{
			UIProxy proxy						= sender as UIProxy;
			if (proxy == null) {
				return;
			}
			RichUI confirmUI 					= proxy.gameObject.GetComponentInChildren<RichUI>();
			if (confirmUI != null) {
				// The shared source list is cleared and passed empty.
				source.Clear();
				confirmUI.SetLackSourceInfo(source);
				// The handler is removed before it is added, so repeat openings of the same
				// dialog keep only one.
				confirmUI.ConfirmHandle 		-= OpenSlotHandle;
				confirmUI.ConfirmHandle 		+= OpenSlotHandle;
			}
		}

		void OpenSlotHandle(object ob, System.EventArgs ev)
		{
			furnace.SC_OpenFurnaceSlot();
		}

		/// <summary>
		/// Shows a message and stops when the bag is full; collection is requested only when the
		/// furnace holds materials.
		/// </summary>
		public void GetMaterial()
		{
			if (PlayerManager.mainPlayer.isBagFull) {
				Messages.Show(StringProvider.LoadString("ui", "@背包已满"));
				return;
			}
			if (furnace.materialList.Count > 0) {
				furnace.SC_GetMaterial();
			}
		}
		
	}
}
