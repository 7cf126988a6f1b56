/*
 * Drives the furnace compose panel. The player picks a drawing, the panel lists its materials with
 * owned and needed counts, and the compose button either sends the compose request or opens the
 * purchase panel for what is missing. The ComposeDrawing toggles call SelectDrawing, which fills
 * nowSelect, canCompose, needResourceOverflow and the shortfall list source. The resulting
 * equipment arrives through the player's AddItem notification; OnItemAdd keeps it in
 * nowComposeEquip and animates it in. Choosing another drawing stays blocked until OnGetButton
 * clears the result and replays the active toggle.
 */
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;
using ClientKeyValue = pelvavio.ClientKeyValue;

namespace ME.UI
{
    public class ComposeUI : SubUI
    {
        public UguiTweenPosition leftTween;
        public UguiTweenPosition rightTween;

        public ComposeDrawing[] drawings;

        public UguiTweenPosition[] materialTween;
        public Image[] materialIcon;
        public Image[] costIcon;
        public Text[] costCount;

        public Button composeButton;
        public Text composeText;
        public Button getButton;
        public Button equipButton;

        public Image equipIcon;
        public Image equipFrame;
        public EquipTipsUI equipTips;
        public Text composeTips;

        public RawImage[] shakeEffectImage;
        public GameObject[] materialDisapperEffectGo;
        public GameObject equipApperaEffectGo;
        public GameObject selectDrawingEffectGo;

        private RectTransform leftTrs;
        private RectTransform rightTrs;
        private Outline composeOutline;
        /// <summary>
        /// True until the first drawing is chosen. While it is true, material tweens are not played
        /// forward before they reverse, and SelectDrawing skips the collect-first check.
        /// </summary>
        private bool isFirstOpen = true;

        /// <summary>
        /// Set by SelectDrawing. It is true only when every material of nowSelect is on hand in the
        /// needed amount.
        /// </summary>
        private bool canCompose;

        private EquipComposeData nowSelect;
        /// <summary>
        /// Equipment from the last compose that has not been collected yet. While it is non-null,
        /// new selections and further AddItem results are blocked.
        /// </summary>
        private PlayerEquip nowComposeEquip;

        private bool needResourceOverflow; //是否需要超过上限的资源

        private UguiTweenAlpha equipAppearTween;
        private readonly List<UguiTweenColor> shakeEffectTween = new List<UguiTweenColor>();
        /// <summary>
        /// The shortfall per material, as needed minus owned. It is rebuilt on each selection and
        /// handed to the purchase panel.
        /// </summary>
        private readonly List<ClientKeyValue> source = new List<ClientKeyValue>();

        private void Awake()
        {
            leftTrs = leftTween.GetComponent<RectTransform>();
            rightTrs = rightTween.GetComponent<RectTransform>();
            equipAppearTween = equipButton.GetComponent<UguiTweenAlpha>();
            // shakeEffectTween is indexed in step with costCount in SetEmptyState and
            // SelectDrawing, so shakeEffectImage needs at least as many entries as costCount.
            for (int i = 0, length = shakeEffectImage.Length; i < length; i++)
            {
                shakeEffectTween.Add(shakeEffectImage[i].GetComponent<UguiTweenColor>());
            }
            // Drawings subscribe once for the life of the component. OnDestroy removes these
            // subscriptions. Since Awake runs before OnEnable, SetEmptyState runs twice on the
            // first enable.
            InitInfo();
        }

        private void OnEnable()
        {
            // The handler is registered only while the panel is enabled, so equipment added while
            // the panel is hidden is never shown as a compose result.
            PlayerManager.mainPlayer.Register1("AddItem", OnItemAdd);
            SetEmptyState();
            // Reopening forgets any uncollected result, so drawing selection is no longer blocked.
            nowComposeEquip = null;
        }

        private void OnDisable()
        {

            PlayerManager.mainPlayer.Unregister1("AddItem", OnItemAdd);
        }

        private void OnDestroy()
        {
            for (int i = 0, length = drawings.Length; i < length; i++)
            {
                drawings[i].selectHandle -= SelectDrawing;
            }
        }

        public override void InitUI()
        {
            // Stops any pending _moveEndUI so its callback cannot fire after the panels are
            // snapped back to their fixed offsets.
            StopAllCoroutines();

            leftTrs.anchoredPosition3D = new Vector3(-191, 0, 0);
            rightTrs.anchoredPosition3D = new Vector3(290, 0, 0);
        }

        public override void OpenUI(System.Action moveEnd)
        {
            leftTween.PlayReverse();
            rightTween.PlayReverse();
            // The string form of StartCoroutine is used here. moveEnd runs 0.3 s later, whether or
            // not the tweens have finished.
            StartCoroutine("_moveEndUI", moveEnd);
        }

        public override void CloseUI(System.Action moveEnd)
        {
            leftTween.PlayForward();
            rightTween.PlayForward();
            StartCoroutine("_moveEndUI", moveEnd);
        }

        private IEnumerator _moveEndUI(System.Action moveEnd)
        {
            yield return new WaitForSeconds(0.3f);
            moveEnd();
        }

        private void InitInfo()
        {
            for (int i = 0, j = drawings.Length; i < j; i++)
            {
                // The index selects the equipment part, so the order of the drawings array decides
                // which recipe each toggle shows.
                drawings[i].SetDrawingInfo(i);
                drawings[i].selectHandle += SelectDrawing;
            }

            composeOutline = composeText.GetComponent<Outline>();
            SetEmptyState();
        }

        private void SetEmptyState()
        {
            for (int i = 0, j = costCount.Length; i < j; i++)
            {
                costIcon[i].gameObject.SetActive(false);
                costCount[i].gameObject.SetActive(false);

                shakeEffectTween[i].enabled = false;

                shakeEffectImage[i].color = Color.white;
            }

            // On the first open the material circles are left where they are. After that, each one
            // is played forward.
            for (int i = 0, j = materialTween.Length; i < j; i++)
            {
                if (!isFirstOpen)
                {
                    materialTween[i].PlayForward();
                }
            }
            getButton.gameObject.SetActive(false);
            composeButton.gameObject.SetActive(false);
            equipButton.interactable = false;
            // Placeholder look for the result slot: a fixed sprite at alpha 150 of 255 and a
            // tinted frame.
            equipIcon.sprite = AtlasFinder.LoadSprite("ICON底纹_1");
            equipIcon.color = new Color32(255, 255, 255, 150);
            equipIcon.SetNativeSize();
            equipFrame.color = new Color32(0, 255, 255, 255);
            equipTips.gameObject.SetActive(false);

            for (int i = 0, j = materialDisapperEffectGo.Length; i < j; i++)
            {
                materialDisapperEffectGo[i].SetActive(false);
            }
            equipApperaEffectGo.SetActive(false);
            selectDrawingEffectGo.SetActive(false);

            // Clearing nowSelect lets the same drawing be chosen again after a reset, because
            // SelectDrawing ignores a repeat of the current choice.
            nowSelect = null;
        }

        private void SelectDrawing(object ob, System.EventArgs ar)
        {
            // Until the result is collected through OnGetButton, picking another drawing only
            // shows a message.
            if (!isFirstOpen && nowComposeEquip != null)
            {
                Messages.Show(StringProvider.LoadString("ui", "家园.熔炉", "@先收取装备"));
                return;
            }

            var eqData = ob as EquipComposeData;
            if(eqData == null)
            {
                return;
            }

            // Reselecting the current recipe changes nothing, so the tweens and effects do not
            // restart.
            if (nowSelect == eqData)
            {
                return;
            }
            nowSelect = eqData;

            selectDrawingEffectGo.SetActive(true);

            //闪光动画
            StartCoroutine(openCircle(materialTween[0]));
            StartCoroutine(openCircle(materialTween[1]));
            // Tweens 0 and 1 always open, and then there are two tweens per material. Example: 2
            // materials give 2*2+2 = 6, so indexes 0 to 5 open and 6 and up close, unless this is
            // the first selection.
            for (int i = 2, j = materialTween.Length; i < j; i++)
            {
                if (i < eqData.needMaterial.Count * 2 + 2)
                {
                    StartCoroutine(openCircle(materialTween[i]));
                }
                else
                {
                    if (!isFirstOpen)
                    {
                        materialTween[i].PlayForward();
                    }
                }
            }
            isFirstOpen = false;

            canCompose = true;
            needResourceOverflow = false;
            source.Clear();

            int index = -1;
            // index walks costIcon, costCount and shakeEffectTween in material order. materialIcon
            // is offset by one, and its entry 0 is left untouched. Because the last cost slot is
            // reserved, the materials must fit in costCount.Length - 1 slots.
            foreach (var kv in eqData.needMaterial)
            {
                index++;
                costIcon[index].gameObject.SetActive(true);
                costCount[index].gameObject.SetActive(true);

                // A material with no item row is a resource, as the equipment material 305.
                var itemData = GameData.LoadItemBaseData(kv.Key);
                costIcon[index].sprite = itemData != null ? AtlasFinder.LoadSprite(itemData.icon) : UIUtils.GetResourceSprite(kv.Key);
                materialIcon[index + 1].overrideSprite = costIcon[index].sprite;

                var count = itemData != null ? PlayerManager.mainPlayer.GetItemCount(kv.Key) : PlayerManager.mainPlayer.GetResource(kv.Key);
                // Example: need 10 and own 4. The owned count is shown in red as 4/10, source gets
                // 6, and canCompose becomes false.
                if (count < kv.Value)
                {
                    if (!needResourceOverflow)
                    {
                        // Once any missing material needs more than the player's storage cap for
                        // it, the flag stays set for the rest of the loop, and OnComposeButton
                        // refuses instead of offering a purchase.
                        needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(kv.Key) < kv.Value;
                    }
                    source.Add(new ClientKeyValue() {key = kv.Key, value = kv.Value - count});
                    costCount[index].text = "<color=#FF280A>" + count + "</color>/" + kv.Value;
                    canCompose = false;
                }
                else
                {
                    costCount[index].text = count + "/" + kv.Value;
                }

                shakeEffectTween[index].enabled = true;
                shakeEffectTween[index].PlayForward();
            }
            //之前没有则隐藏，但是 add 按钮还是要显示
            for (int i = eqData.needMaterial.Count, j = costCount.Length - 1; i < j; i++)
            {
                costIcon[i].gameObject.SetActive(false);
                costCount[i].gameObject.SetActive(false);

                shakeEffectTween[i].enabled = false;

                shakeEffectImage[i].color = Color.white;
            }
            costIcon[costIcon.Length - 1].gameObject.SetActive(true);
            costCount[costCount.Length - 1].gameObject.SetActive(true);
            costIcon[costIcon.Length - 1].sprite = AtlasFinder.LoadSprite("资源_金币");

            // The label colours show whether pressing compose will send the request or open the
            // purchase panel. The button stays clickable in both cases.
            if (canCompose)
            {
                composeText.color = Color.white;
                composeOutline.effectColor = new Color32(220, 129, 5, 255);
            }
            else
            {
                composeText.color = new Color32(255, 40, 10, 255);
                composeOutline.effectColor = new Color32(26, 26, 26, 255);
            }
            composeButton.gameObject.SetActive(true);
            composeButton.interactable = true;
            getButton.gameObject.SetActive(false);
            equipFrame.color = new Color32(255, 255, 255, 255);
            composeTips.text = Strings.GetComposeVars(eqData, "desc");
        }

        private IEnumerator openCircle(UguiTweenPosition tween)
        {
            // On the first selection the circle is only reversed. It is not played forward first.
            if (!isFirstOpen)
            {
                tween.PlayForward();
            }
            yield return new WaitForSeconds(0.4f);
            tween.PlayReverse();
        }

        private void OnItemAdd(object item)
        {
            var eq = item as PlayerEquip;
            // A drawing of several pieces shows its first; the others go to the bag with it. With no
            // drawing chosen the piece came from elsewhere and is no result.
            if (eq == null || nowComposeEquip != null || nowSelect == null)
            {
                return;
            }

            // Recording the equipment blocks further AddItem results and drawing changes until it
            // is collected.
            nowComposeEquip = eq;

            StartCoroutine(_OnItemAdd(eq));
        }

        private IEnumerator _OnItemAdd(PlayerEquip equip)
        {
            // size is read before SetEmptyState, which sets nowSelect to null. It is one effect
            // per material plus one more, so materialDisapperEffectGo must hold needMaterial.Count
            // + 1 entries.
            var size = nowSelect.needMaterial.Count + 1;
            SetEmptyState();
            for (int i = 0; i < size; i++)
            {
                materialDisapperEffectGo[i].SetActive(true);
            }
            equipApperaEffectGo.SetActive(true);

            // The disappear effects play for 0.5 s before the equipment appears. The get and equip
            // buttons become usable 1 s after that.
            yield return new WaitForSeconds(0.5f);

            equipFrame.color = new Color32(255, 255, 255, 255);
            equipFrame.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(equip.quality));
            equipIcon.sprite = AtlasFinder.LoadSprite(equip.icon);
            equipIcon.color = Color.white;
            equipIcon.rectTransform.sizeDelta = new Vector2(78, 78);
            equipAppearTween.ResetToBeginning();
            equipAppearTween.PlayForward();

            yield return new WaitForSeconds(1.0f);
            getButton.gameObject.SetActive(true);
            equipButton.interactable = true;
        }

        public void OnComposeButton()
        {
            // The checks run in order: full bag, then a shortfall that buying cannot cover, then
            // either compose or the purchase panel.
            if (PlayerManager.mainPlayer.isBagFull)
            {
                Messages.Show(StringProvider.LoadString("ui", "@背包已满"));
                return;
            }
            if (needResourceOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            if (canCompose)
            {
                PlayerManager.mainPlayer.furnace.SC_EquipCompose(nowSelect.id);
                // The button stays disabled until the result is collected. SelectDrawing or
                // OnGetButton enables it again.
                composeButton.interactable = false;
            }
            else
            {
                // The purchase panel may still be loading. In that case SetRichUIInfo runs on
                // AssetInstanced and reads source as it stands at that moment.
                var proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    SetRichUIInfo(proxy, System.EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetRichUIInfo;
                }
            }
        }

        private void SetRichUIInfo(object ob, System.EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            var twoConfirm = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (twoConfirm != null)
            {
                twoConfirm.SetLackSourceInfo(source);
            }
        }

        public void OnGetButton()
        {
            SetEmptyState();
            nowComposeEquip = null;

            // Invoking the active toggle again reselects its drawing. This works because
            // SetEmptyState just cleared nowSelect and nowComposeEquip, so the counts are redrawn
            // after the materials were spent.
            for (int i = 0, j = drawings.Length; i < j; i++)
            {
                if (drawings[i].toggle.isOn)
                {
                    drawings[i].toggle.onValueChanged.Invoke(drawings[i].toggle);
                }
            }
        }

        public void OnEquipButton()
        {
            equipTips.gameObject.SetActive(true);
            // The equip button becomes interactable only after _OnItemAdd has set nowComposeEquip.
            // OnGetButton clears it again.
            equipTips.SetEquipInfo(nowComposeEquip, false);
        }

        public void OnCloseTips()
        {
            equipTips.gameObject.SetActive(false);
        }
    }
}
