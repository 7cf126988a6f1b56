/*
 * Shows the player's bag as two panels that slide on and off screen: a left grid of item icons
 * filtered by a row of category toggles, and a right tip panel covered by two sliding door halves.
 * Choosing a toggle clears the grid and starts a named coroutine that fills it one icon at a time
 * from the player's equipment, card or source lists. Clicking an icon moves the single check mark
 * onto it, opens the doors, fills the equip or item tip, and routes that tip's sell request back
 * here. Items of quality 3 or above are sold only through a confirm dialog. A successful sale
 * shrinks or removes the icon and selects a neighbour. The capacity label follows the main
 * player's AddItem and RemoveItem events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ME.Entity;

namespace ME.UI
{
    using Localization = ME.Localization;
    public class BagUI : SubUI
    {
        /// <summary>
        /// Parent of the spawned icons; its own parent is where the check mark waits when no icon
        /// is selected.
        /// </summary>
        public Transform grid;
        /// <summary>
        /// Template cloned for every icon, whatever the item type.
        /// </summary>
        public UIItemTemplate equipItem;
        /// <summary>
        /// The position of a toggle in this list picks the fill in OnToggleValueChange: 0 equipment
        /// then cards, 1 equipment, 2 GetAllCards, 3 GetAllSource, 4 nothing.
        /// </summary>
        public List<Toggle> toggleList;
        public List<Text> textList;
        public RectTransform leftRect;
        public RectTransform rightRect;
        public RectTransform doorUpRect;
        public RectTransform doorDownRect;
        public GameObject upGo;
        /// <summary>
        /// Single selection marker that is re-parented under the clicked icon, so it must be moved
        /// out of the grid before icons are destroyed or it would be destroyed with them.
        /// </summary>
        public GameObject checkMark;
        public EquipTipsUI equipTipUI;
        public ItemTipsUI itemTipUI;
        public Text capacityText;

        private UguiTweenPosition leftTweenPosition;
        private UguiTweenPosition rightTweenPosition;
        private UguiTweenPosition doorUpTweenPosition;
        private UguiTweenPosition doorDownTweenPosition;
        /// <summary>
        /// True while the doors are open; OpenDoor and CloseDoor use it to avoid replaying a tween
        /// that has already run.
        /// </summary>
        private bool doorState;
        /// <summary>
        /// Index of the toggle whose content is shown; -1 makes the next toggle event refill even
        /// when the same toggle is chosen.
        /// </summary>
        private int curruntIndex = -1;
        private List<PlayerEquip> allEquipList = new List<PlayerEquip>();
        private List<PlayerCard> allMaterialList = new List<PlayerCard>();
        private List<PlayerCard> allSourcelList = new List<PlayerCard>();
        /// <summary>
        /// Icons now in the grid, in creation order; SellItemSuccess relies on this order to pick a
        /// neighbour.
        /// </summary>
        private List<GameObject> allItemList = new List<GameObject>();
        /// <summary>
        /// Item from the last sell request, kept for SetTwoConfirmUIInfo, which may run later once
        /// the dialog is loaded.
        /// </summary>
        private PlayerItemBase item;

        void Awake()
        {
            // Places the panels at the same on-screen positions that InitUI uses and that OpenUI
            // tweens to.
            SetLeftAndRightPositiont(new Vector3(-191,0,0),new Vector3(290,0,0));
            leftTweenPosition = leftRect.GetComponent<UguiTweenPosition>();
            rightTweenPosition = rightRect.GetComponent<UguiTweenPosition>();
            doorUpTweenPosition = doorUpRect.GetComponent<UguiTweenPosition>();
            doorDownTweenPosition = doorDownRect.GetComponent<UguiTweenPosition>();
            // Runs before Start, so the first fill coroutine starts as the object wakes.
            InitToggleState();
        }

        void Start()
        {
            for (int i = 0,count = textList.Count; i < count; i++)
            {
                // Labels of five or more characters are squeezed to 80% width; a four-character
                // label keeps scale 1.
                if(textList[i].text.Length >= 5){
                    textList[i].transform.localScale = new Vector3(0.8f,1,1);
                }
            }

            // Paired with the Unregister0 calls in OnDestroy, so the player holds no handler of a
            // destroyed bag.
            PlayerManager.mainPlayer.Register0("AddItem", UpdateCapacity, false);
            PlayerManager.mainPlayer.Register0("RemoveItem", UpdateCapacity, false);
            // Sets the label right away instead of waiting for the first event.
            UpdateCapacity();
        }

        void OnDestroy()
        {
            PlayerManager.mainPlayer.Unregister0("AddItem", UpdateCapacity);
            PlayerManager.mainPlayer.Unregister0("RemoveItem", UpdateCapacity);
        }

        void UpdateCapacity()
        {
            // Shown as count/max, e.g. 12 items with a limit of 50 gives "12/50".
            capacityText.text = PlayerManager.mainPlayer.itemCount + "/" + PlayerManager.mainPlayer.maxItemCount;
        }

        public override void InitUI()
        {
            // Snaps the panels on screen without a tween and resets the category to the first
            // toggle.
            SetLeftAndRightPositiont(new Vector3(-191, 0, 0), new Vector3(290, 0, 0));
            gameObject.SetActive(true);
            InitToggleState();
        }

        public void ClearBagUI(){
            // Snaps the panels to the same off-screen positions CloseUI tweens to, then hides the
            // bag.
            SetLeftAndRightPositiont(new Vector3(-800f,0f,0f),new Vector3(700,0,0));
            gameObject.SetActive(false);
        }

        void SetLeftAndRightPositiont(Vector3 left,Vector3 right){
            leftRect.anchoredPosition3D = left;
            rightRect.anchoredPosition3D = right;
        }

        public override void OpenUI(System.Action moveEnd)
        {
            gameObject.SetActive(true);
            // Tweens start from wherever the panels are now, so opening during a close slides back
            // from the current spot.
            SetTweenPositon(leftTweenPosition,leftRect.anchoredPosition3D,new Vector3(-191,0,0));
            SetTweenPositon(rightTweenPosition,rightRect.anchoredPosition3D,new Vector3(290,0,0));
            InitToggleState();
            // Started by name; the 0.3 s wait matches the panel tween.
            StartCoroutine("_openBagUI", moveEnd);
        }

        IEnumerator _openBagUI(System.Action moveEnd){
            yield return new WaitForSeconds(0.3f);
            moveEnd();
        }

        public override void CloseUI(System.Action moveEnd)
        {
            SetTweenPositon(leftTweenPosition,leftRect.anchoredPosition3D,new Vector3(-800f,0,0));
            SetTweenPositon(rightTweenPosition,rightRect.anchoredPosition3D,new Vector3(700,0,0));
            StartCoroutine("_closeBagUI",moveEnd);
        }

        IEnumerator _closeBagUI(System.Action moveEnd){
            yield return new WaitForSeconds(0.3f);
            // Hidden only after the tween time, so the slide-out stays visible.
            gameObject.SetActive(false);
            moveEnd();
        }

        /// <summary>
        /// 初始化背包分类状态
        /// </summary>
        private void InitToggleState()
        {
            // Resetting the index makes OnToggleValueChange refill even if toggle 0 was already
            // selected.
            curruntIndex = -1;
            toggleList[0].isOn = true;
            // Setting isOn to a value it already has raises no event, so the handler is called
            // directly; if the toggle was off, the second call returns early because curruntIndex
            // already matches.
            toggleList[0].onValueChanged.Invoke(toggleList[0].isOn);
        }

        /// <summary>
        /// 背包分类改变
        /// </summary>
        public void OnToggleValueChange(Toggle toggle)
        {
            // Turning a toggle off does nothing; only the toggle being turned on acts.
            if(!toggle.isOn){
                return;
            }
            int index = toggleList.IndexOf(toggle);
            // A toggle not in the list gives -1, which skips this check, clears the grid and
            // matches no case, leaving the grid empty.
            if(index > -1 && index == curruntIndex){
                return;
            }
            curruntIndex = index;
            ClearAllItemList();
            switch (curruntIndex)
            {
                case 0:
                    // Every fill is started by name so that ClearAllItemList can stop it by name.
                    StartCoroutine("InstantiateAllItem");
                    break;
                case 1:
                    StartCoroutine("InstantiateEquipItem");
                    break;
                case 2:
                    StartCoroutine("InstantiateStatueItem");
                    break;
                case 3:
                    StartCoroutine("InstantiateRuneItem");
                    break;
                case 4:
                    StartCoroutine("InstantiateOthersItem");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 清空已有GameObject
        /// </summary>
        private void ClearAllItemList()
        {
            // Stops only the item fill coroutines; a pending open or close callback keeps running.
            StopCoroutine("InstantiateAllItem");
            StopCoroutine("InstantiateEquipItem");
            StopCoroutine("InstantiateStatueItem");
            StopCoroutine("InstantiateRuneItem");
            StopCoroutine("InstantiateOthersItem");
            // The check mark may be a child of an icon; moving it out first keeps it alive when
            // that icon is destroyed.
            checkMark.transform.SetParent(grid.parent);
            checkMark.SetActive(false);
            for(int i = 0, count = allItemList.Count; i < count; i++){
                Object.Destroy(allItemList[i]);
            }
            allItemList.Clear();
            // No icon stays selected after clearing, so the tip doors are closed.
            CloseDoor();
        }

        #region 分类设置
        /// <summary>
        /// 实例化装备材料和装备类
        /// </summary>
        IEnumerator InstantiateAllItem()
        {
            // Runs equipment and then cards in turn; both inner fills are started by name, so the
            // StopCoroutine calls in ClearAllItemList also reach them.
            yield return StartCoroutine("InstantiateEquipItem");
            yield return StartCoroutine("InstantiateStatueItem");
        }

        IEnumerator InstantiateEquipItem()
        {
            // The list is fetched when the coroutine runs, so each refill reflects the inventory
            // at that moment.
            allEquipList = UIUtils.GetEquipmentsAndSort();
            int count = allEquipList.Count;
            for (int i = 0; i < count; i++)
            {
                // Waits about one frame's length before each icon, so 30 items fill over roughly
                // 30 frames.
                yield return new WaitForSeconds(Time.deltaTime);
                allItemList.Add(InstantiateItem(allEquipList[i]).gameObject);
            }
        }

        /// <summary>
        /// 实例化雕像
        /// </summary>
        IEnumerator InstantiateStatueItem()
        {
            allMaterialList = PlayerManager.mainPlayer.GetAllCards(true);
            int count = allMaterialList.Count;
            for (int i = 0; i < count; i++)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                allItemList.Add(InstantiateItem(allMaterialList[i]).gameObject);
            }
            yield return null;
        }

        /// <summary>
        /// 实例化符文
        /// </summary>
        IEnumerator InstantiateRuneItem()
        {
            allSourcelList = PlayerManager.mainPlayer.GetAllSource(true);
            int count = allSourcelList.Count;
            for (int i = 0; i < count; i++)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                allItemList.Add(InstantiateItem(allSourcelList[i]).gameObject);
            }
            yield return null;
        }

        /// <summary>
        /// 实例化其他
        /// </summary>
        IEnumerator InstantiateOthersItem()
        {
            yield return null;
        }
        #endregion

        UIItemTemplate InstantiateItem(PlayerItemBase itembase){
            // Equipment clicks go to OnEquipClick and every other item type goes to
            // OnOtherItemClick.
            UIItemTemplate template = Object.Instantiate<UIItemTemplate>(equipItem);
            template.SetItem(itembase);
            template.backgroundImage.sprite = AtlasFinder.LoadSprite("图标底板");
            if(itembase.itemType == EItemType.Equip){
                template.clickHandler += OnEquipClick;
            }else{
                template.clickHandler += OnOtherItemClick;
            }
            template.transform.SetParent(grid);
            template.canvasGroup.alpha = 0;
            template.ShowEffect(true);
            UIItemTemplateRedPoint _redPoint = template.GetComponent<UIItemTemplateRedPoint>();
            // Not every template carries a red point component, so a missing one is skipped.
            if(_redPoint != null){
                _redPoint.CheckIsNew();
            }
            return template;
        }

        void OpenDoor(){
            if(doorState){return;}
            // Slides the halves apart to 550 and -500, starting from where they are now.
            SetTweenPositon(doorUpTweenPosition,doorUpRect.anchoredPosition3D,new Vector3(0,550,0));
            SetTweenPositon(doorDownTweenPosition,doorDownRect.anchoredPosition3D,new Vector3(0,-500,0));
            doorState = true;
            upGo.SetActive(false);
        }

        void CloseDoor(){
            if(!doorState){return;}
            // Closed positions are 133 and -154.
            SetTweenPositon(doorUpTweenPosition,doorUpRect.anchoredPosition3D,new Vector3(0,133,0));
            SetTweenPositon(doorDownTweenPosition,doorDownRect.anchoredPosition3D,new Vector3(0,-154,0));
            doorState = false;
            upGo.SetActive(true);
        }

        /// <summary>
        /// 动画参数设置
        /// </summary>
        /// <param name="tween">动画组件</param>
        /// <param name="from">动画开始位置</param>
        /// <param name="to">动画结束位置</param>
        void SetTweenPositon(UguiTweenPosition tween,Vector3 from,Vector3 to){
            tween.from = from;
            tween.to = to;
            tween.ResetToBeginning();         //初始化动画状态
            tween.PlayForward();              //向前播放
        }

        #region 物品点击事件
        /// <summary>
        /// Shows only the equip tip, marks the clicked icon, opens the doors and binds selling of
        /// this item.
        /// </summary>
        void OnEquipClick(UIItemTemplate item){
            if(item == null){
                return;
            }
            equipTipUI.gameObject.SetActive(true);
            itemTipUI.gameObject.SetActive(false);
            // Parenting under the icon with a local position of zero centres the mark on that
            // icon.
            checkMark.transform.SetParent(item.transform);
            checkMark.transform.localPosition = Vector3.zero;
            checkMark.SetActive(true);
            OpenDoor();
            equipTipUI.SetEquipInfo(item.item as PlayerEquip,false);
            // Assigned rather than added, so only one sell handler is bound however many icons
            // have been clicked.
            equipTipUI.customHandler = OnSellClick;
        }

        void OnOtherItemClick(UIItemTemplate item){
            if(item == null){
                return;
            }
            // Mirrors OnEquipClick for every non-equipment item, using the item tip instead.
            equipTipUI.gameObject.SetActive(false);
            itemTipUI.gameObject.SetActive(true);
            checkMark.transform.SetParent(item.transform);
            checkMark.transform.localPosition = Vector3.zero;
            checkMark.SetActive(true);
            OpenDoor();
            itemTipUI.SetItemInfo(item.item);
            itemTipUI.customHandler =  OnSellClick;
        }

        void OnSellClick(PlayerItemBase item){
            // Stored first because the confirm dialog path reads it later.
            this.item = item;
            if(!item.IsSellable()){           //是否可以出售
                Messages.Show(Localization.StringProvider.LoadString("ui", "@不能出售"));
                return;
            }
            // Quality 3 and above needs confirmation; an item of quality 2 is sold at once.
            if((int)item.quality >= 3){
                UIProxy proxy = UIManager.LoadProxy("二级确认界面");
                // A dialog that is already instanced is filled now; otherwise filling waits for
                // its AssetInstanced event.
                if(proxy.isInstanced){
                    SetTwoConfirmUIInfo(proxy, System.EventArgs.Empty);
                }else{
                    proxy.AssetInstanced += SetTwoConfirmUIInfo;
                }
                return;
            }
            // The item itself goes in the first argument, which SellItem reads as the thing to
            // sell.
            SellItem(item, System.EventArgs.Empty);
        }

        void SetTwoConfirmUIInfo(object sender, System.EventArgs args){
            // Only a UIProxy sender is handled; anything else is ignored.
            UIProxy proxy = sender as UIProxy;
            if(proxy == null){
                return;
            }
            var twoConfirmUI = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if(twoConfirmUI != null){
                twoConfirmUI._title = Localization.StringProvider.LoadString("ui","家园.背包","@Confirm Sell");
                // The dialog gets the item stored by OnSellClick, and its confirm event is wired
                // to SellItem.
                twoConfirmUI._object = item;
                twoConfirmUI.ConfirmHandle += SellItem;
            }
        }

        /// <summary>
        /// Dispatches on runtime type to the matching sell call; only a successful sale reaches
        /// SellItemSuccess, and an unmatched type or a failed sale ends at the log line.
        /// </summary>
        void SellItem(object item, System.EventArgs args)
        {
            if (item is PlayerEquip)
            {
                PlayerEquip equip = item as PlayerEquip;
                if (PlayerManager.mainPlayer.SellEquip(equip))
                {
                    SellItemSuccess(equip);
                    return;
                }
            }
            else if (item is PlayerRune)
            {
                PlayerRune rune = item as PlayerRune;
                if (PlayerManager.mainPlayer.SellRune(rune))
                {
                    SellItemSuccess(rune);
                    return;
                }
            }
            else if (item is PlayerCard)
            {
                PlayerCard card = item as PlayerCard;
                if (PlayerManager.mainPlayer.SellCard(card))
                {
                    SellItemSuccess(card);
                    return;
                }
            }
            Debug.Log("无法卖出");
        }

        void SellItemSuccess(PlayerItemBase item)
        {
            // The mark is moved out first because the selected icon may be destroyed below.
            checkMark.transform.SetParent(grid.parent);
            checkMark.SetActive(false);
            for (int i = 0, count = allItemList.Count; i < count; i++)
            {
                UIItemTemplate template = allItemList[i].GetComponent<UIItemTemplate>();
                // Icons are matched by guid, and only the first match is handled before the break.
                if(template != null && template.item.guid == item.guid)
                {
                    // The code treats count as the amount before this sale: at 1 the icon goes
                    // away, otherwise the label shows count - 1.
                    if (item.count == 1)
                    {
                        if (allItemList.Count != 1)
                        {
                            // Selects the next icon, or the previous one when the sold icon is
                            // last; with 5 icons, selling index 2 selects 3 and selling index 4
                            // selects 3.
                            int index = i + 1;
                            if (i + 1 >= allItemList.Count)
                            {
                                index = i - 1;
                            }
                            allItemList[index].GetComponent<UIItemTemplate>().OnClick();
                        }
                        else
                        {
                            // With no icon left, the doors close.
                            CloseDoor();
                        }
                        // Removed only after the neighbour is chosen, so the index computed above
                        // still points at the right entry.
                        Object.DestroyImmediate(allItemList[i]);
                        allItemList.RemoveAt(i);
                    }
                    else
                    {
                        template.OnClick();
                        // Count 3 becomes "x2"; count 2 leaves one unit, so the label is cleared.
                        template.count.text = item.count - 1 > 1 ? "x" + (item.count - 1) : string.Empty;
                    }
                    break;
                }
            }
        }
        #endregion
    }
}
