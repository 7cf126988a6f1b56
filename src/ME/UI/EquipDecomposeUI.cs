/*
 * Drives an equipment-breakdown screen. The equipment from
 * UIUtils.GetCanDecomposeEquipmentsAndSort is shown as a grid, and the player moves up to nine
 * pieces into ready slots, either through a details panel or directly when the quick toggle is on.
 * The player then asks the forge module to break them down. Start wires the forge's decompose
 * event, the details panel's confirm callback and the player's resource-changed event, and
 * OnDestroy removes the same three subscriptions. A grid item moved into a slot is hidden rather
 * than removed, so cancelling can show it again. When the forge raises its event, a coroutine
 * animates the slots away and counts up the gained amount, scaled by the forge's rate, while
 * _canDecompose blocks new selections.
 */
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ME.UI
{
    /// <summary>
    /// 装备分解界面
    /// </summary>
    public class EquipDecomposeUI : Frame
    {
        /// <summary>
        /// 所有装备道具组
        /// </summary>
        public Transform allItemParent;

        /// <summary>
        /// 准备分解装备道具组
        /// </summary>
        public Transform readyItemParent;

        /// <summary>
        /// 装备道具
        /// </summary>
        public UIItemTemplate equipItem;

        /// <summary>
        /// 快速锻造按钮
        /// </summary>
        public Toggle quickButton;

        /// <summary>
        /// 快速锻造提示动画
        /// </summary>
        public UguiTweenPosition quickTween;

        /// <summary>
        /// 装备详细信息
        /// </summary>
        public EquipTipsUI equipTips;

        /// <summary>
        /// 装备分解按钮
        /// </summary>
        public Button decomposeButton;

        /// <summary>
        /// 装备分解按钮不可用时的显示组件
        /// </summary>
        public GameObject decomposeButtonDIsableGo;

        /// <summary>
        /// 装备分解按钮当前状态图片
        /// </summary>
        public Image decomposeImage;

        /// <summary>
        /// 装备分解按钮当前状态图Outline片
        /// </summary>
        public Outline decomposeOutline;

        /// <summary>
        /// 分解获得资源
        /// </summary>
        public Text resourceText;

        /// <summary>
        /// 资源文字跳动组件
        /// </summary>
        public ResourceChanger resourceChanger;
        
        /// <summary>
        /// 暴击标识
        /// </summary>
        public GameObject radioGo;

        /// <summary>
        /// 暴击标识特效
        /// </summary>
        public TweenScale raidoTween;

        /// <summary>
        /// 灯光滚动条
        /// </summary>
        public Transform lightTrs;

        /// <summary>
        /// 数字变化组件
        /// </summary>
        public BeautifulNumber beautifulNnuber;

        /// <summary>
        /// 现有精炼材料数量
        /// </summary>
        public Text equipmaterialText;
        
        /// <summary>
        /// 资源文字跳动组件
        /// </summary>
        public ResourceChanger equipChanger;

        /// <summary>
        /// 普通分解特效
        /// </summary>
        public GameObject normalEffectGo;

        /// <summary>
        /// 分解暴击特效
        /// </summary>
        public GameObject radioEffectGo;

        /// <summary>
        /// 装备关闭动画特效
        /// </summary>
        public GameObject equipCloseEffectGo;

        /// <summary>
        /// 分解暴击实际动画
        /// </summary>
        public GameObject radioPraticalGo;

        /// <summary>
        /// 可以准备装备分解的数量
        /// </summary>
        private int _readyItemCount = 9;

        /// <summary>
        /// 当前准备装备分解的数量
        /// </summary>
        private int _nowReadyItemCount = 0;

        /// <summary>
        /// 是否可以进行装备分解操作
        /// </summary>
        private bool _decomposeButtonEnable = false;

        /// <summary>
        /// 装备分解模块
        /// </summary>
        private PlayerForge _forge = null;

        /// <summary>
        /// 所有装备道具列表
        /// </summary>
        private List<UIItemTemplate> _allItemList = new List<UIItemTemplate>();

        /// <summary>
        /// 准备分解装备道具列表
        /// </summary>
        private List<UIItemTemplate> _readyItemList = new List<UIItemTemplate>();

        /// <summary>
        /// 准备分解装备道具移除位置，动画组件
        /// </summary>
        private List<UguiTweenPosition> _readyItemTweenList = new List<UguiTweenPosition>();
        
        /// <summary>
        /// 是否可以分解装备
        /// </summary>
        private bool _canDecompose = true;

        /// <summary>
        /// 当前选择的素材
        /// </summary>
        private UIItemTemplate _nowSelect = null;

        protected override void Start()
        {
            base.Start();

            _forge = ME.Entity.PlayerManager.mainPlayer.forge;
            // The forge subscription is guarded by the same null check here and in OnDestroy, so
            // hooking and unhooking stay symmetric.
            if (_forge != null)
            {
                _forge.decomposeHandler += DecomposeHandler;
            }
            equipTips.customHandler += SureDecomposeItem;

            // The grid is built over several frames by a coroutine, while the nine ready slots are
            // created at once. _nowReadyItemCount is zero here, so the button starts with its
            // disabled overlay shown.
            UpdataEquipItem();
            InstantiateReadyItem();
            SetDecomposeButtonState();
            // Writes the current count once; later changes arrive through
            // equipmaterial_ValueChanged and are animated by equipChanger instead of being written
            // here.
            equipmaterialText.text = PlayerManager.mainPlayer.GetResource(PlayerResourceTypes.EquipMaterial) + "";
            PlayerManager.mainPlayer.ResourceChanged += equipmaterial_ValueChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes exactly the handlers added in Start, so the player, forge and tips panel
            // stop calling into this destroyed screen.
            equipTips.customHandler -= SureDecomposeItem;
            if (_forge != null)
            {
                _forge.decomposeHandler -= DecomposeHandler;
            }
            PlayerManager.mainPlayer.ResourceChanged -= equipmaterial_ValueChanged;
        }

        /// <summary>
        /// 更新装备道具列表
        /// </summary>
        private void UpdataEquipItem() 
        {
            // ClearAllItemList stops every coroutine on this component, not only a grid build. A
            // refresh during a decompose animation or a delayed material count-up would cut those
            // short too.
            ClearAllItemList();
            StartCoroutine(InstantiateItem());
        }

        /// <summary>
        /// 清除所有装备道具
        /// </summary>
        private void ClearAllItemList()
        {
            StopAllCoroutines();
            for (int i = 0, icount = _allItemList.Count; i < icount; i++)
            {
                // DestroyImmediate removes each item in the same frame, so the list can be cleared
                // right after without stale items lingering in the grid.
                DestroyImmediate(_allItemList[i].gameObject);
            }
            _allItemList.Clear();
        }

        /// <summary>
        /// 生成装备道具
        /// </summary>
        private IEnumerator InstantiateItem() 
        {
            // Creates one grid item per frame (yield return null), so a long list fills in
            // gradually. _allItemList grows as it goes, so navigation and guid lookups only see
            // items built so far.
            List<PlayerEquip> allEquipList = UIUtils.GetCanDecomposeEquipmentsAndSort();

            int count = allEquipList.Count;
            for (int i = 0; i < count; i++)
            {
                UIItemTemplate item = Instantiate(equipItem);
                item.SetItem(allEquipList[i]);
                item.backgroundImage.sprite = AtlasFinder.LoadSprite("详细信息底板");
                // Grid items route clicks to OnReadyClick, whereas ready slots use OnCancelClick.
                item.clickHandler += OnReadyClick;
                item.transform.SetParent(allItemParent);
                item.canvasGroup.alpha = 0;
                item.ShowEffect(true);

                _allItemList.Add(item);
                yield return null;
            }
        }

        /// <summary>
        /// 初始化准备分解的装备道具信息
        /// </summary>
        private void InstantiateReadyItem() 
        {
            // Builds _readyItemCount (9) slots in a 3x3 grid, each with its own position tween.
            // Both lists are filled in the same order, so index i in _readyItemTweenList belongs
            // to index i in _readyItemList.
            for (int i = 0; i < _readyItemCount; i++)
            {
                UIItemTemplate item = Instantiate(equipItem);
                // A null item marks a free slot; SureDecomposeItem looks for exactly that.
                item.SetItem(null);
                item.backgroundImage.gameObject.SetActive(false);
                item.clickHandler += OnCancelClick;
                item.transform.SetParent(readyItemParent);
                // Column is i % 3 and row is i / 3, spaced 130 across and 110 down; for i = 7 that
                // gives column 1, row 2, so (130, -220).
                item.transform.localPosition = new Vector3(130 * (i % 3), -110 * (i / 3), 0);
                item.transform.localScale = Vector3.one * 0.8f;

                UguiTweenPosition tween = item.gameObject.AddComponent<UguiTweenPosition>();
                tween.from = item.transform.localPosition;
                // (130, -110) is slot 4, the centre of the grid, so during a decompose every
                // filled slot converges on the middle.
                tween.to = new Vector3(130,-110, 0);
                tween.duration = 0.3f;
                // Stays disabled until PlayDecomposeAnimation resets and plays it.
                tween.enabled = false;
                _readyItemTweenList.Add(tween);

                _readyItemList.Add(item);
            }
        }
        
        /// <summary>
        /// 点击选择的装备道具
        /// </summary>
        private void OnReadyClick(UIItemTemplate item)
        {
            PlayerEquip equip = item.item as PlayerEquip;
            if (equip == null)
            {
                return;
            }
            // With quick mode off, the click only opens the details panel, and the item moves to a
            // slot later when the panel's customHandler calls SureDecomposeItem. With quick mode
            // on, it goes straight to a slot.
            if (!quickButton.isOn)
            {
                // Must be set before SetEquipTip, which reads _nowSelect rather than its argument;
                // Next/PreviousEquipmentItem also navigate from it.
                _nowSelect = item;
                OpenEquipTips(equip);
                SetEquipTip(item);

            }
            else
            {
                SureDecomposeItem(equip);
            }
        }

        /// <summary>
        /// 点击取消选择的装备道具
        /// </summary>
        private void OnCancelClick(UIItemTemplate item)
        {
            PlayerEquip equip = item.item as PlayerEquip;
            if (equip == null)
            {
                return;
            }
            CancelDecomposeItem(equip);
        }

        /// <summary>
        /// 打开装备详细信息
        /// </summary>
        /// <param name="equip">装备</param>
        private void OpenEquipTips(PlayerEquip equip)
        {
            equipTips.gameObject.SetActive(true);
            equipTips.SetEquipInfo(equip, false);
            // Played forward here and reversed in CloseTips.
            quickTween.PlayForward();
        }

        /// <summary>
        /// 设置装备提示信息
        /// </summary>
        private void SetEquipTip(UIItemTemplate item)
        {
            // Neighbours are judged by activeInHierarchy, so items already moved into slots
            // (hidden in the grid) do not count. For [A, B hidden, C] with C selected, Previous
            // stays enabled through A, while Next is disabled. A selection not found in the grid
            // disables both buttons.
            int index = _allItemList.IndexOf(_nowSelect);
            if (index < 0)
            {
                equipTips.PreviousEquipmentButton.interactable = false;
                equipTips.NextEquipmentButton.interactable = false;
                return;
            }
            //上一个
            bool isHaveEquip = false;
            for (int i = index - 1; i >= 0; i--)
            {
                if (_allItemList[i].gameObject.activeInHierarchy)
                {
                    isHaveEquip = true;
                    break;
                }
            }
            equipTips.PreviousEquipmentButton.interactable = isHaveEquip;
            //下一个
            isHaveEquip = false;
            for (int i = index + 1; i <= _allItemList.Count - 1; i++)
            {
                if (_allItemList[i].gameObject.activeInHierarchy)
                {
                    isHaveEquip = true;
                    break;
                }
            }
            equipTips.NextEquipmentButton.interactable = isHaveEquip;
        }

        /// <summary>
        /// 确定分解装备
        /// </summary>
        private void SureDecomposeItem(PlayerEquip equip)
        {
            // False while the decompose animation runs, so selections made then are dropped
            // without a message.
            if (!_canDecompose)
            {
                return;
            }
            // At most _readyItemCount pieces may wait; a tenth is refused with a localized
            // message.
            if (_nowReadyItemCount >= _readyItemCount)
            {
                Messages.Show(StringProvider.LoadString("ui", "装备分解界面", "@槽位已满"));                
                return;
            }
            // The counter rises before a free slot is searched for. With the check above and nine
            // slots, a null slot exists whenever the counter matches the filled slots.
            _nowReadyItemCount++;
            SetDecomposeButtonState();
            CloseTips();
            for (int i = 0, icount = _allItemList.Count; i < icount; i++)
            {
                // Grid items are matched by guid and hidden, not destroyed, so CancelDecomposeItem
                // can show them again.
                if(_allItemList[i].item.guid == equip.guid)
                {
                    _allItemList[i].gameObject.SetActive(false);
                    break;
                }
            }
            for (int i = 0, icount = _readyItemList.Count; i < icount; i++)
            {
                // Takes the first empty slot, so a slot freed in the middle is reused before later
                // ones.
                if(_readyItemList[i].item == null)
                {
                    _readyItemList[i].SetItem(equip);
                    _readyItemList[i].gameObject.SetActive(true);
                    _readyItemList[i].canvasGroup.alpha = 1;
                    break;
                }
            }
            // Hides the previous result (amount, crit marker and light bar) as soon as a new
            // selection starts.
            resourceText.text = string.Empty;
            radioGo.SetActive(false);
            lightTrs.gameObject.SetActive(false);
        }

        /// <summary>
        /// 取消装备
        /// </summary>
        private void CancelDecomposeItem(PlayerEquip equip)
        {
            // Reverses SureDecomposeItem. The grid item is found by guid and shown again. The slot
            // is found by reference to the same equipment object and emptied.
            _nowReadyItemCount--;
            SetDecomposeButtonState();
            for (int i = 0, icount = _allItemList.Count; i < icount; i++)
            {
                if (_allItemList[i].item.guid == equip.guid)
                {
                    _allItemList[i].gameObject.SetActive(true);
                    break;
                }
            }
            for (int i = 0, icount = _readyItemList.Count; i < icount; i++)
            {
                if(_readyItemList[i].item == equip)
                {
                    _readyItemList[i].SetItem(null);
                    _readyItemList[i].gameObject.SetActive(false);
                    break;
                }
            }
        }

        /// <summary>
        /// 操作装备分解
        /// </summary>
        private void DecomposeHandler(object ob, EventArgs ar)
        {
            // Runs when _forge raises decomposeHandler. The counter is zeroed at once, so the
            // button disables, but the slots keep their items until the animation empties them.
            // _canDecompose stays false until the coroutine ends.
            _canDecompose = false;
            _nowReadyItemCount = 0;
            SetDecomposeButtonState();
            StartCoroutine(PlayDecomposeAnimation());
        }

        /// <summary>
        /// 分解动画
        /// </summary>
        private IEnumerator PlayDecomposeAnimation()
        {
            // Switching the object off and on re-fires its enable logic, so the effect restarts
            // even if it was still active.
            equipCloseEffectGo.SetActive(false);
            equipCloseEffectGo.SetActive(true);
            int icount = _readyItemList.Count;
            // Only filled slots are tweened from their grid spot to the centre.
            for (int i = 0; i < icount; i++)
            {
                if (_readyItemList[i].item != null)
                {
                    _readyItemTweenList[i].ResetToBeginning();
                    _readyItemTweenList[i].PlayForward();
                }
            }
            //关闭动画时间
            yield return new WaitForSeconds(0.4f);
            // The 0.4 s wait outlasts the 0.3 s tweens. Each filled slot is then emptied, hidden
            // and moved back to its grid position, since the tween left it at the centre.
            for (int i = 0; i < icount; i++)
            {
                if (_readyItemList[i].item != null)
                {
                    _readyItemList[i].SetItem(null);
                    _readyItemList[i].gameObject.SetActive(false);
                    _readyItemList[i].transform.localPosition = new Vector3(130 * (i % 3), -110 * (i / 3), 0);
                }
            }

            // Takes the value of the _forge.resource entry whose key is 305. If several match, the
            // last one wins; if none match, 0 is shown.
            int resource = 0;
            icount = _forge.resource.Count;
            for (int i = 0; i < icount; i++)
            {
                if((int)_forge.resource[i].key == 305)
                {
                    resource = (int)_forge.resource[i].value;
                }
            }

            resourceText.text =resource + "";
            // Counts up to the base amount, resource / rate in integer division; _forge.rate must
            // be non-zero. For resource 300 and rate 3, this runs 0 to 100, and after 0.5 s a
            // second count-up runs 100 to 300.
            resourceChanger.ResourceChange(0, resource / _forge.rate);
            // Rate 1 plays the normal effect and any other rate the crit effect, but the crit
            // sequence below runs only for rates above 1.
            if (_forge.rate == 1)
            {
                normalEffectGo.SetActive(false);
                normalEffectGo.SetActive(true);
            }
            else
            {
                radioEffectGo.SetActive(false);
                radioEffectGo.SetActive(true);
            }
            if (_forge.rate > 1)
            {
                yield return new WaitForSeconds(0.5f);
                //暴击倍数数字变化
                beautifulNnuber.InstanceNumbers(_forge.rate,true);
                //获得金钱弹跳
                resourceChanger.ResourceChange(resource / _forge.rate, resource);

                radioGo.SetActive(true);
                raidoTween.ResetToBeginning();
                raidoTween.PlayForward();
                radioPraticalGo.SetActive(false);
                radioPraticalGo.SetActive(true);
            }

            // Selections are accepted again only after the whole sequence, including the crit
            // part, has finished.
            _canDecompose = true;

        }


        /// <summary>
        /// 分解动画
        /// </summary>
        private IEnumerator PlayDecomposeAnimationOld()
        {
            // Runs a light-bar roulette. The light jumps at random between five positions, with
            // the delay shrinking by 0.05 s from 0.5 s, then taking ten steps at the shortest
            // delay, then growing back. It finally settles on a position derived from the forge
            // rate.
            lightTrs.gameObject.SetActive(true);
            float speed = 0.5f;
            float interval = 0.05f;
            int lastPos = -1;
            //逐渐加速
            while (speed > 0.1f)
            {
                lastPos = RandomLigthPosition(lastPos);
                // lastPos 0 to 4 maps to x = 160, 80, 0, -80, -160.
                lightTrs.localPosition = new Vector3(160 - lastPos * 80, 0, 0);
                yield return new WaitForSeconds(speed);
                speed -= interval;
            }
            //最高速运动
            for (int i = 0; i < 10; i++)
            {
                lastPos = RandomLigthPosition(lastPos);
                lightTrs.localPosition = new Vector3(160 - lastPos * 80, 0, 0);
                yield return new WaitForSeconds(speed);
            }
            //逐渐减速
            while (speed < 0.5f)
            {
                lastPos = RandomLigthPosition(lastPos);
                lightTrs.localPosition = new Vector3(160 - lastPos * 80, 0, 0);
                yield return new WaitForSeconds(speed);
                speed += interval;
            }
            yield return new WaitForSeconds(0.5f);
            // Uses the rounded natural log of the rate: rate 1 gives 0, so x = -160; rate 3 gives
            // ln 3 ≈ 1.10, rounded to 1, so x = -80.
            lightTrs.localPosition = new Vector3(Mathf.RoundToInt(Mathf.Log(_forge.rate)) * 80 - 160, 0, 0);
            int icount = _readyItemList.Count;
            for (int i = 0; i < icount; i++)
            {
                if (_readyItemList[i].item != null)
                {
                    _readyItemList[i].SetItem(null);
                    _readyItemList[i].gameObject.SetActive(false);
                }
            }

            int resource = 0;
            icount = _forge.resource.Count;
            for (int i = 0; i < icount; i++)
            {
                if ((int)_forge.resource[i].key == 305)
                {
                    resource = (int)_forge.resource[i].value;
                }
            }
            // The amount goes through a localized format string here, with no count-up.
            resourceText.text = string.Format(StringProvider.LoadString("ui", "装备分解界面", "@分解获得资源"), resource);
            radioGo.SetActive(true);

            _canDecompose = true;

        }

        /// <summary>
        /// 随机灯光位置，与上一次位置不同
        /// </summary>
        private int RandomLigthPosition(int lastPos)
        {
            int random = 0;
            while (true)
            {
                // The integer Range excludes its upper bound, giving 0 to 4. The draw repeats
                // until it differs from lastPos, and a lastPos of -1 accepts the first draw.
                random = UnityEngine.Random.Range(0, 5);
                if (random != lastPos)
                {
                    break;
                }
            }
            return random;
        }
        /// <summary>
        ///  设置装备分解按钮状态
        /// </summary>
        private void SetDecomposeButtonState()
        {
            // The flag is on only when at least one piece waits. The disabled overlay mirrors it,
            // and OnDecomposeButton checks it before acting.
            if(_nowReadyItemCount > 0)
            {
                _decomposeButtonEnable = true;
            }
            else
            {
                _decomposeButtonEnable = false;
            }
            decomposeButtonDIsableGo.SetActive(!_decomposeButtonEnable);
        }
        /// <summary>
        /// 切换下一件装备
        /// </summary>
        public void NextEquipmentItem()
        {
            // Steps forward from _nowSelect, skipping grid items hidden because they sit in slots,
            // and returns quietly past the end. The chosen item's button click is invoked, so
            // selection follows the same path as a tap.
            int index = _allItemList.IndexOf(_nowSelect);
            if (index < 0)
            {
                return;
            }
            // The last item has nothing after it.
            if (index >= _allItemList.Count - 1)
            {
                return;
            }
            int nextIndex = index + 1;
            while (!_allItemList[nextIndex].gameObject.activeInHierarchy)
            {
                nextIndex++;
                if (nextIndex > _allItemList.Count - 1)
                {
                    return;
                }
            }
            _allItemList[nextIndex].button.onClick.Invoke();
        }

        /// <summary>
        /// 切换上一件装备
        /// </summary>
        public void PreviousEquipmentItem()
        {
            int index = _allItemList.IndexOf(_nowSelect);
            if (index < 0)
            {
                return;
            }
            // The first item has nothing before it.
            if (index <= 0)
            {
                return;
            }
            // Walks toward index 0 the same way NextEquipmentItem walks toward the end.
            int nextIndex = index - 1;
            while (!_allItemList[nextIndex].gameObject.activeInHierarchy)
            {
                nextIndex--;
                if (nextIndex < 0)
                {
                    return;
                }
            }
            _allItemList[nextIndex].button.onClick.Invoke();
        }

        /// <summary>
        /// 关闭装备提示工具
        /// </summary>
        public void CloseTips()
        {
            equipTips.gameObject.SetActive(false);
            // Undoes the forward play started in OpenEquipTips.
            quickTween.PlayReverse();
        }

        /// <summary>
        /// 分解装备按钮
        /// </summary>
        public void OnDecomposeButton()
        {
            if (!_decomposeButtonEnable)
            {
                return;
            }
            // If CheckResourceFull reports the equip material resource as full, a confirmation
            // screen is shown first; otherwise the request is sent at once.
            if (PlayerManager.mainPlayer.CheckResourceFull(PlayerResourceTypes.EquipMaterial))
            {
                UIProxy proxy = UIManager.LoadProxy("二级确认界面");
                // Either way SetTwoConfirmUIInfo receives the proxy as sender: directly if the
                // asset already exists, otherwise when AssetInstanced fires.
                if (proxy.isInstanced)
                {
                    SetTwoConfirmUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetTwoConfirmUIInfo;
                }
            }
            else
            {
                SureDecompose(null, null);
            }
        }

        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            // Anything other than a proxy sender is ignored. Confirming the dialog calls
            // SureDecompose through ConfirmHandle.
            UIProxy proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }
            TwoConfirmUI ui = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (ui != null)
            {
                ui._title = StringProvider.LoadString("ui", "装备分解界面", "@是否确定分解");
                ui.ConfirmHandle += SureDecompose;
            }
        }

        private void SureDecompose(object item, EventArgs args)
        {
            // Sends the guids of every filled slot, in slot order. The slots are emptied only
            // later, when the forge raises decomposeHandler and the animation runs.
            List<long> keys = new List<long>();
            for (int i = 0, icount = _readyItemList.Count; i < icount; i++)
            {
                PlayerItemBase pItem = _readyItemList[i].item;
                if (pItem != null)
                {
                    keys.Add(pItem.guid);
                }
            }
            _forge.SC_DecomposeEquip(keys);
        }

        /// <summary>
        /// 精炼材料个数改变
        /// </summary>
        private void equipmaterial_ValueChanged(int type, int form, int after)
        {
            // Only resource type 305 animates the material counter; other resource changes are
            // ignored.
            if (type == 305)
            {
                StartCoroutine(_ChangeEquipMaterial(form, after));
            }
        }
        /// <summary>
        /// 精炼材料数量变化
        /// </summary>
        IEnumerator _ChangeEquipMaterial(int form, int after)
        {
            // Waits 1.5 s, then animates from the old amount to the new one.
            yield return new WaitForSeconds(1.5f);
            equipChanger.ResourceChange(form, after);

        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public override void Close()
        {
            base.Close();
            // Destroys the enclosing UIProxy object if there is one, otherwise this object alone.
            // Either way OnDestroy runs and removes the subscriptions.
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
    }
}
