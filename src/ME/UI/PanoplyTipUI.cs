/*
 * Shows a tooltip for one costume (a PanoplyData): its icon, localized name, description, source
 * text, gem price and the buttons that match whether the player owns it, wears it or can buy it.
 * SetPanoplyInfo stores the data in _data and then fills the base info, the description and the
 * buttons in that order. The equip, buy and preview handlers read _data, so they rely on
 * SetPanoplyInfo having run first. Awake attaches an alpha tween to each attribute text or image,
 * and SetEquipInfo replays them as a staggered fade-in through the OpenEffect coroutine. When
 * isReward is set, ownership counts as false, the action buttons are hidden and Close does
 * nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ME.Localization;
using ME.Entity;

namespace ME.UI
{
    public class PanoplyTipUI : Frame
    {
        public Action closeEvent;
        public Text equipname;
        public Text equiptype;
        public Text weapontype;

        public Text[] inherentattrnameArray;
        public Text[] inherentattrcontentArray;
        public Text[] randomattrnameArray;
        public Image[] randomattrpointArray;
        public Text inlayattrname;

        public Image jobimage;
        public Text jobname;
        public Text needlv;
        public Text sellprice;
        public Text description;
        public Transform toTransform;
        public GameObject sourceObj;         // 来源Obj(装备未购买时启用)
        public GameObject priceObj;          // 价格Obj(装备未购买时启用)
        public GameObject lockedBtnRoot;//未购买时启用
        public GameObject equipedRoot;
        public GameObject unEquipedRoot;
        public GameObject buyBtn;

        public Text sourceText; // 来源文本
        public Text priceText;  // 价格文本
        public Image equipbuttonImage;
        public Button equipbutton;
        public Text isequip;

        public Image iconFrame;
        public Image icon;     
        
        public GameObject closesetGo; // 闭合状态的GameObject
        public RectTransform opensetGo; // 展开状态的GameObject
        public UguiTweenPosition opensetTween; // 展开状态GameObject的消失效果
        // 国际化增加，隐藏按钮
        public GameObject hideGo; // 隐藏按钮
        public Text closesetName;  //闭合状态的文字
        public Text opensetName;  //展开状态的文字
        public Text[] opensetequipArray;
        public Text[] opensetattrnameArray;
        public Text[] opensetattrcontentArray;

        public PlaySound playsound;

        int havesetequipcount;

        /// <summary>
        /// Tweens are stored in pairs (inherent name and content, then random point and name), with
        /// the inlay text tween last; OpenEffect depends on this layout.
        /// </summary>
        List<UguiTweenColor> _effects = new List<UguiTweenColor>();

        [HideInInspector] public Action<PlayerEquip> customHandler;
        [HideInInspector] public Action<PlayerEquip> closeHandle;

        public bool isReward = false;

        public Text sourceLabel;

        PanoplyData _data = null;// 当前显示的时装信息
        protected override void Awake()
        {
            base.Awake();

            // Each content and point array is indexed by its matching name array's length, so it
            // must be at least that long.
            for (int i = 0, icount = inherentattrnameArray.Length; i < icount; i++)
            {
                _effects.Add(AddTween(inherentattrnameArray[i].gameObject, inherentattrnameArray[i].color));
                _effects.Add(AddTween(inherentattrcontentArray[i].gameObject, inherentattrcontentArray[i].color));
            }

            for (int i = 0, icount = randomattrnameArray.Length; i < icount; i++)
            {
                _effects.Add(AddTween(randomattrpointArray[i].gameObject, randomattrpointArray[i].color));
                _effects.Add(AddTween(randomattrnameArray[i].gameObject, randomattrnameArray[i].color));
            }

            _effects.Add(AddTween(inlayattrname.gameObject, inlayattrname.color));
        }

        /// <summary>
        /// Builds a disabled 0.1-second tween from the given color at alpha 0 to the same color at
        /// alpha 1; it runs only once OpenEffect resets and plays it.
        /// </summary>
        private UguiTweenColor AddTween(GameObject go, Color color)
        {
            var tween = go.AddComponent<UguiTweenColor>();
            color.a = 0;
            tween.from = color;
            color.a = 1;
            tween.to = color;
            tween.duration = 0.1f;
            tween.enabled = false;
            return tween;
        }

        public void SetEquipInfo(PlayerEquip equip, bool isplayani)
        {
            gameObject.SetActive(true);
            if (isplayani)
            {
                PlayAniamtion();
            }

            // Stopping by name before restarting keeps two fade sequences from overlapping when
            // the tooltip is refreshed quickly.
            StopCoroutine("OpenEffect");
            StartCoroutine("OpenEffect");
        }

        public void SetPanoplyInfo(PanoplyData data)
        {
            _data = data;
            SetEquipBaseInfo();
            SetDescription();
            SetActionBtns();
        }

        private void SetActionBtns()
        {
            // Reward previews always count as not owned, so they take the locked branch.
            var isHave = isReward ? false : PlayerManager.HasPanoply(_data.id);
            lockedBtnRoot.SetActive(!isHave);

            if (isHave)
            {
                var isEquiped = PlayerManager.IsPanoplyEquiped(_data.id);
                equipedRoot.gameObject.SetActive(isEquiped);
                unEquipedRoot.gameObject.SetActive(!isEquiped);
            }
            else
            {
                equipedRoot.gameObject.SetActive(false);
                unEquipedRoot.gameObject.SetActive(false);

                // Only sourceType 1 shows the buy button.
                var isBuy = _data.sourceType == 1;
                buyBtn.SetActive(isBuy);
                // For reward previews the locked root is hidden again, so neither the locked,
                // equipped nor unequipped roots are shown.
                if (isReward)
                {
                    lockedBtnRoot.SetActive(false);
                }
            }
        }

        private void SetDescription()
        {
            // The description and source text are localized lookups keyed by the string form of
            // _data.description and _data.tip.
            var str = StringProvider.LoadString("item", "时装.描述", _data.description.ToString());
            description.text = str;
            description.text = description.text.ToString();
            string str1 = StringProvider.LoadString("item", "时装.来源", _data.tip.ToString());
            // The localized source text holds literal backslash-n pairs, and they become real line
            // breaks here.
            str1 = str1.Replace("\\n", "\n");//国际化多行
            sourceText.text = str1;

            var isHave = isReward ? false : PlayerManager.HasPanoply(_data.id);
            // The price shows only for a costume with sourceType 1 that the player does not own;
            // reward previews count as not owned.
            bool b1 = _data.sourceType == 1 && !isHave;
            // 购买
            if (b1)
            {
                // A missing key 303 leaves the price blank; a value of 50 shows as "x50".
                priceText.text = _data.gemPriceDic.ContainsKey(303) ? "x" + _data.gemPriceDic[303] : string.Empty;
            }
            priceObj.gameObject.SetActive(b1);
        }

        /// <summary>
        /// Moves the icon's parent TweenPosition from the world origin to toTransform and restarts
        /// any parent TweenScale; a missing tween is skipped.
        /// </summary>
        private void PlayAniamtion()
        {
            TweenPosition tween1 = icon.GetComponentInParent<TweenPosition>();
            if (tween1 != null)
            {
                tween1.worldSpace = true;
                tween1.from = Vector3.zero;
                tween1.to = toTransform.position;
                tween1.ResetToBeginning();
                tween1.PlayForward();
            }

            TweenScale tween2 = icon.GetComponentInParent<TweenScale>();
            if (tween2 != null)
            {
                tween2.ResetToBeginning();
                tween2.PlayForward();
            }

        }

        private void SetEquipBaseInfo()
        {
            icon.sprite = AtlasFinder.LoadSprite(_data.icon);
            equipname.text = Strings.GetPanoplyName(_data.name);
        }

        /// <summary>
        /// 设置所给文本的具体信息
        /// </summary>
        /// <param name="text">需要设置的文本组件</param>
        /// <param name="content">文本需要赋予的显示效果</param>
        private void SetTextFixSizeByContent(Text text, string content)
        {
            text.gameObject.SetActive(true);
            text.enabled = true;
            text.text = content;
            // Text that wraps keeps its current width and only takes its preferred height; text
            // that does not wrap is sized to both its preferred width and its preferred height.
            text.rectTransform.sizeDelta = new Vector2(text.horizontalOverflow == HorizontalWrapMode.Wrap ?
                text.rectTransform.sizeDelta.x : text.preferredWidth, text.preferredHeight);
        }

        /// <summary>
        /// Sets every tracked element's alpha to 0 first, so nothing shows before its turn, then
        /// waits one frame before fading in.
        /// </summary>
        private IEnumerator OpenEffect()
        {
            for (int i = 0, icount = inherentattrnameArray.Length; i < icount; i++)
            {
                var c = inherentattrnameArray[i].color;
                c.a = 0;
                inherentattrnameArray[i].color = c;

                c = inherentattrcontentArray[i].color;
                c.a = 0;
                inherentattrcontentArray[i].color = c;
            }

            for (int i = 0, icount = randomattrnameArray.Length; i < icount; i++)
            {
                var c = randomattrnameArray[i].color;
                c.a = 0;
                randomattrnameArray[i].color = c;

                c = randomattrpointArray[i].color;
                c.a = 0;
                randomattrpointArray[i].color = c;
            }

            var col = inlayattrname.color;
            col.a = 0;
            inlayattrname.color = col;

            yield return null;
            // Each pair starts together, 0.1 s after the previous pair. With two inherent rows and
            // one random row there are 7 tweens: the pairs at 0, 2 and 4 play in turn, and index
            // 6, the inlay text, plays last on its own.
            for (int i = 0, icount = _effects.Count - 1; i < icount; i += 2)
            {
                _effects[i].ResetToBeginning();
                _effects[i].PlayForward();
                _effects[i + 1].ResetToBeginning();
                _effects[i + 1].PlayForward();
                yield return new WaitForSeconds(0.1f);
            }

            _effects[_effects.Count - 1].ResetToBeginning();
            _effects[_effects.Count - 1].PlayForward();
        }

        public void SetSuiteState()
        {
            // Toggles the suite panel: when it rests at y 6 it slides down to -250, and from any
            // other y it slides from -250 up to 6.
            opensetTween.from = opensetGo.anchoredPosition3D.y != 6 ? new Vector3(0, -250, 0) : new Vector3(0, 6, 0);
            opensetTween.to = opensetGo.anchoredPosition3D.y != 6 ? new Vector3(0, 6, 0) : new Vector3(0, -250, 0);
            opensetTween.ResetToBeginning();
            opensetTween.PlayForward();
        }

        #region Button Action
        /// <summary>
        /// Returns early when there is no data, no EquipmentUI under the grandparent, no current
        /// slot, or a slot whose part equals EEquipPart.Count.
        /// </summary>
        private void OnEquip()
        {
            if (_data == null)
            {
                return;
            }

            var ui = transform.parent.parent.GetComponentInChildren<EquipmentUI>();
            if (ui == null)
            {
                return;
            }

            if (ui.currentSlot == null)
            {
                return;
            }

            if (ui.currentSlot.equipPartType == ME.Entity.EEquipPart.Count)
            {
                return;
            }

        }

        private void OnUnEquip()
        {
            PlayerManager.mainPlayer.ReplaceEquip(ME.Entity.EEquipPart.Head, null);
        }

        /// <summary>
        /// Reward previews ignore Close. Otherwise, after the base close, the nearest UIProxy
        /// ancestor is destroyed along with everything under it, or this object alone if there is
        /// none.
        /// </summary>
        public override void Close()
        {
            if(isReward)
            {
                return;
            }

            base.Close();
            // 是在ui预览中展示，销毁对应ui
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                DestroyImmediate(proxy.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        /// <summary>
        /// Hides without destroying, so whoever holds the instance can reuse it, then notifies
        /// closeEvent.
        /// </summary>
        public void OnHideClick()
        {
            this.gameObject.SetActive(false);
            if (closeEvent != null)
                closeEvent();
        }

        public void EquipPanoply()
        {
            PlayerManager.OperatingPanoply(_data.id, true);

        }
        public void UnEquipPanoply()
        {
            PlayerManager.OperatingPanoply(_data.id, false);
        }
        public void OnBuyPanoply()
        {
            var hasGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            // A missing price entry costs 0, so the check passes. With a balance of 30 and a cost
            // of 50, the shortage message shows and no purchase is sent.
            var gemCost = _data.gemPriceDic.ContainsKey(303) ? _data.gemPriceDic[303] : 0;

            if (hasGem < gemCost)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                return;
            }
            PlayerManager.BuyPanoply(_data.id);
        }

        public void OnPreviewPanoply()
        {
            // The preview call takes a list; this passes just the current costume's id.
            var proxys = new List<int>();
            proxys.Add(_data.id);
            PlayerManager.PreviewPanoplys(proxys);
        }
        #endregion
    }
}
