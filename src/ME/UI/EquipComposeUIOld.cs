/*
 * Drives an equipment crafting screen: the player picks a profession and a part on two scroll
 * snaps, sees the cost in resource 305 and the crafting time, starts crafting, watches a countdown
 * that can be cleared with gems, then views the finished items. The forge's composeHandler chooses
 * the screen state from endtime: 0 means idle, a time in the future means crafting is under way,
 * and a past time means the items are finished. The page handlers store the selected indices that
 * UpdataComposeData and the compose request read. EquipCraftingItem wraps one item template and
 * passes clicks on with its equipment.
 */
using ME.Entity;
using ME.Localization;
using ME.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// 装备制作界面
    /// </summary>
    public class EquipComposeUIOld : Frame
    {
        /// <summary>
        /// Resource id used as the key for the crafting cost, the player's stock, the stock cap and
        /// the resource-change events filtered below.
        /// </summary>
        private const int EquipMaterialResource = 305;

        public ScrollSnap professionScrollSnap;
        public ScrollSnap partScrollSnap;
        public Text professionText;
        public Text partText;
        public Text composeDse;
        public GameObject costGo;
        public Text costText;
        public Outline costOutline;
        public GameObject timeGo;
        public Text timeText;
        public GameObject cdGo;
        public Text cdText;
        public Outline cdOutline;

        public GameObject composeGo;
        public Button composeButton;
        public Image composeImage;
        public Text composeText;
        public Outline composeOutline;
        public Button getButton;
        public Image getImage;
        public Outline getOutline;

        public UIItemTemplate itemTemplate;   // 装备的模版
        public Transform composeItemParent;   // 装备道具显示的父节点
        public EquipTipsUI equipTips;

        public Text equipmaterialText;
        public Text gemText;
        public GameObject[] composeEffects;
        public GameObject[] equipFrames;
        public ResourceChanger equipChanger;
        public ResourceChanger gemChanger;
        public Image countDownImage;
        public Image resourceImage;       // 装备制作时的灰色阴影图
        public GameObject resourceEffectGo;  // 开始制作时的资源特效

        /// <summary>
        /// Both indices start at -2, a value no page can produce, so the first page change always
        /// passes the inequality checks and fills the texts.
        /// </summary>
        private int _professionIndex = -2;
        private int _partIndex = -2;
        private int _originalGem = 0;
        private bool _canCompose = false;
        /// <summary>
        /// Set in UpdataComposeData when the cost exceeds the player's cap for resource 305;
        /// OnComposeButton then refuses to start.
        /// </summary>
        private bool needResourceOverflow = false;
        private bool _canClearCD = false;
        private PlayerForge _forge;
        /// <summary>
        /// Templates instantiated for finished equipment; ClearComposedEquip destroys them before a
        /// rebuild.
        /// </summary>
        private List<UIItemTemplate> _equips;
        private List<UIItemTemplate> _composingEquips;
        /// <summary>
        /// Shortfall list handed to the rich purchase UI; it is refilled only when the player lacks
        /// material.
        /// </summary>
        private List<pelvavio.ClientKeyValue> _source;

        protected override void Awake()
        {
            base.Awake();

            // The forge must be assigned before Start and the event handlers run, because all of
            // them read _forge.
            _forge = PlayerManager.mainPlayer.forge;
            _forge.SC_GetComposeInfo();

            _equips = new List<UIItemTemplate>();
            _composingEquips = new List<UIItemTemplate>();
            _source = new List<pelvavio.ClientKeyValue>();

            _forge.composeHandler += OnComposeInfoChange;

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged += equipmaterial_ValueChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the three subscriptions made in Awake, so the player objects stop calling
            // into a destroyed frame.
            _forge.composeHandler -= OnComposeInfoChange;

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= equipmaterial_ValueChanged;
        }

        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            _canCompose = false;

            professionScrollSnap.onPageChange += OnProfessionChange;
            partScrollSnap.onPageChange += OnPartChange;

            // Cached so gem_ValueChanged can animate from the last known value to the new one.
            _originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            gemText.text = _originalGem.ToString();
            equipmaterialText.text = PlayerManager.mainPlayer.GetResource(EquipMaterialResource).ToString();
            StartCoroutine(ChooseNowProfession());
        }

        //选择当前Player的职业
        IEnumerator ChooseNowProfession()
        {
            yield return new WaitForSeconds(0.1f);
            // The page index is the base-2 logarithm of the profession type, which assumes a
            // single-bit value; for example, type 4 selects page 2.
            professionScrollSnap.ChangePage((int)Mathf.Log((int)PlayerManager.mainPlayer.professionType, 2));
        }

        // 切换职业
        private void OnProfessionChange(int index)
        {
            if (_professionIndex != index)
            {
                _professionIndex = index;
                // Turns the page index back into a profession bit, so page 2 looks up the key
                // "@职业4"; the mask keeps the shift below 32.
                professionText.text = StringProvider.LoadString("soldier", "职业", "@职业" + (1 << (index & 0x1F)).ToString());
                UpdataComposeData();
            }
        }

        // 切换部位
        private void OnPartChange(int index)
        {
            // Page 0 stands for "no part", and page n maps to part n-1, so page 3 gives part 2 and
            // the key "部位2".
            if (_partIndex != index - 1)
            {
                _partIndex = index - 1;
                if (_partIndex == -1)
                {
                    partText.text = StringProvider.LoadString("ui", "装备合成界面", "@无");
                }
                else
                {
                    partText.text = StringProvider.LoadString("equip", "部位", "部位" + _partIndex.ToString());
                }
                UpdataComposeData();
            }
        }

        // 当装备信息改变时
        private void OnComposeInfoChange(object ob, EventArgs ar)
        {
            // The result depends only on endtime against the game clock, so a repeated event just
            // rebuilds the same state.
            if (_forge.endtime == 0)
            {
                SetUncomposeState();
            }
            else if (_forge.endtime > GameTime.seconds)
            {
                SetComposeingState();
            }
            else
            {
                SetComposedState();
            }
        }

        // 设置为制作装备的状态
        private void SetUncomposeState()
        {
            costGo.SetActive(true);
            timeGo.SetActive(true);
            cdGo.SetActive(false);

            composeGo.SetActive(true);
            resourceImage.gameObject.SetActive(false);
            composeButton.interactable =  true;
            composeImage.color = Color.white;
            composeOutline.effectColor = new Color32(147, 158, 33, 255);
            getImage.color = Color.cyan;
            getOutline.effectColor = new Color32(40, 40, 40, 255);

            ClearComposedEquip();
            UpdataComposeData();
        }

        // 设置为正在制作装备的状态
        private void SetComposeingState()
        {
            costGo.SetActive(false);
            timeGo.SetActive(true);
            cdGo.SetActive(true);

            composeGo.SetActive(false);
            resourceImage.gameObject.SetActive(true);
            getImage.color = Color.cyan;
            getOutline.effectColor = new Color32(40, 40, 40, 255);

            UpdataComposingEquip();

            // The lookup uses the part and level stored on the forge, not the current UI
            // selection, because the selection may have changed since crafting began.
            EquipComposeData data = GameData.LoadEquipComposeData((int)_forge.part, _forge.level);
            if (data == null)
            {
                return;
            }
            // The coroutine is started by name so that this call can stop a countdown left running
            // by an earlier event before a new one starts.
            StopCoroutine("updateComposeTime");
            StartCoroutine("updateComposeTime", data.time);
        }

        // 设置为装备已经制作完毕的状态
        private void SetComposedState()
        {
            costGo.SetActive(true);
            timeGo.SetActive(true);
            cdGo.SetActive(false);

            composeGo.SetActive(true);
            composeButton.interactable = false;
            resourceImage.gameObject.SetActive(false);
            composeImage.color = Color.cyan;
            composeOutline.effectColor = new Color32(40, 40, 40, 255);
            getImage.color = Color.white;
            getOutline.effectColor = new Color32(147, 158, 33, 255);

            timeText.text = string.Empty;
            costText.text = string.Empty;
            // Ends any running countdown so it cannot overwrite the cleared time text.
            StopAllCoroutines();

            ClearComposingEquip();
            UpdataComposedEquip();
            composeDse.text = StringProvider.LoadString("ui", "装备合成界面", "@收取装备");
        }

        // 更新剩余需要的装备制作信息
        private void UpdataComposeData()
        {

            // Frames and the countdown fill are hidden first, so they are cleared even when the
            // method returns early.
            var length = equipFrames.Length;
            for (int i = 0; i < length; i++)
            {
                equipFrames[i].gameObject.SetActive(false);
            }
            countDownImage.gameObject.SetActive(false);

            // While the forge is busy or holds finished items, the cost preview is left alone and
            // the state methods own the display.
            if (_forge.endtime != 0)
            {
                return;
            }

            // The recipe is looked up by the selected part and the player's current level; the
            // profession only affects the description text.
            EquipComposeData data = GameData.LoadEquipComposeData(_partIndex, (int)PlayerManager.mainPlayer.level);
            if (_partIndex == -1 || data == null)
            {
                costText.text = string.Empty;
                timeText.text = string.Empty;
                composeDse.text = StringProvider.LoadString("ui", "装备合成界面", "@选合适的职业和部位");
                return;
            }

            if (data != null)
            {
                int cost = 0;
                // TryGetValue leaves cost at 0 when the recipe does not list resource 305, so such
                // a recipe counts as affordable.
                data.needMaterial.TryGetValue(EquipMaterialResource, out cost);
                costText.text = cost.ToString();
                timeText.text = GameTime.TimeToString(data.time);

                int have = PlayerManager.mainPlayer.GetResource(EquipMaterialResource);
                _canCompose = have >= cost;
                needResourceOverflow = cost > PlayerManager.mainPlayer.GetResourceToplimit(EquipMaterialResource);
                if (!_canCompose)
                {
                    _source.Clear();
                    // Stores only the missing amount; for example, a cost of 500 with 320 in stock
                    // records 180.
                    _source.Add(new pelvavio.ClientKeyValue { key = EquipMaterialResource, value = (cost - have) });
                }
                costText.color = _canCompose ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                composeText.color = _canCompose ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                composeOutline.effectColor = _canCompose ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;

                composeDse.text = string.Format(StringProvider.LoadString("ui", "装备合成界面", "@制造提示"),
                    data.num,
                    data.level,
                    StringProvider.LoadString("soldier", "职业", "@职业" + (1 << (_professionIndex & 0x1F)).ToString()),
                    StringProvider.LoadString("equip", "部位", "部位" + _partIndex.ToString()));
            }
        }

        // 更新装备合成的倒计时
        private IEnumerator updateComposeTime(int max)
        {
            countDownImage.gameObject.SetActive(true);

            // The remaining time is read from the clock once and then counted down locally, one
            // per one-second wait.
            int left = _forge.endtime - GameTime.seconds;
            // The gem balance is read once at the start, so _canClearCD reflects the balance when
            // the countdown began.
            int have = PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (left > 0)
            {
                timeText.text = GameTime.TimeToString(left);

                int gem = GameTime.TimeToGem(left);
                cdText.text = gem.ToString();
                _canClearCD = have >= gem;
                cdText.color = _canClearCD ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                cdOutline.effectColor = _canClearCD ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;
                // The fill grows from 0 toward 1 as time passes; for example, max 600 and left 150
                // gives 0.75.
                countDownImage.fillAmount = (float)(max - left) / max;

                left--;
                yield return new WaitForSeconds(1);
            }
            // When the countdown ends, the state is not switched locally; the forge is asked for
            // fresh compose info instead.
            _forge.SC_GetComposeInfo();
        }

        // 生成正在制造的装备
        private void UpdataComposingEquip()
        {

        }

        // 生成已经制造完成的装备
        private void UpdataComposedEquip()
        {
            ClearComposedEquip();
            var count = _forge.equipments.Count;
            // The index i also selects the effect and frame slot, so composeEffects and
            // equipFrames need at least as many entries as there are equipments. A skipped item
            // leaves its slot hidden.
            for (int i = 0; i < count; i++)
            {
                pelvavio.game.ClientItemInfo info = _forge.equipments[i];
                ItemBaseData item = GameData.LoadItemBaseData(info.item_id);
                if (item == null)
                {
                    continue;
                }
                PlayerEquip equip = PlayerEquip.Create(info, item as EquipData);
                if (equip == null)
                {
                    continue;
                }
                UIItemTemplate template = Instantiate(itemTemplate);
                template.gameObject.SetActive(true);
                template.SetItem(equip);
                template.backgroundImage.gameObject.SetActive(false);
                template.clickHandler += ClickEquip;
                template.transform.SetParent(composeItemParent);
                _equips.Add(template);

                // Turning the effect off and then on restarts it, even if it was already active.
                composeEffects[i].SetActive(false);
                composeEffects[i].SetActive(true);
                equipFrames[i].gameObject.SetActive(true);
            }
            var length = equipFrames.Length;
            // Hides every frame slot past the last equipment.
            for (int i = _forge.equipments.Count; i < length; i++)
            {
                equipFrames[i].gameObject.SetActive(false);
            }
            countDownImage.gameObject.SetActive(false);
        }

        private void ClickEquip(UIItemTemplate item)
        {
            // Only items that hold a PlayerEquip open the tips panel.
            PlayerEquip equip = item.item as PlayerEquip;
            if (equip == null)
            {
                return;
            }
            equipTips.gameObject.SetActive(true);
            equipTips.SetEquipInfo(equip, false);
        }

        private void ClearComposedEquip()
        {
            for (int i = 0; i < _equips.Count; i++)
            {
                // DestroyImmediate removes the templates at once, before a rebuild adds new ones
                // under the same parent.
                DestroyImmediate(_equips[i].gameObject);
            }
            _equips.Clear();
            OnCloseTipsButton();
        }

        private void ClearComposingEquip()
        {
            for (int i = 0; i < _composingEquips.Count; i++)
            {
                DestroyImmediate(_composingEquips[i].gameObject);
            }
            _composingEquips.Clear();
            OnCloseTipsButton();
        }

        private void gem_ValueChanged(object sender, EventArgs e)
        {
            // Only an IntegerRef sender carries the new value; any other sender is ignored.
            RefProperties.IntegerRef gem = sender as RefProperties.IntegerRef;
            if (gem == null)
            {
                return;
            }
            int after = gem.value;
            // Animates from the previous cached value, then caches the new one for the next
            // change.
            gemChanger.ResourceChange(_originalGem, after);
            _originalGem = after;
        }

        private void equipmaterial_ValueChanged(int type, int form, int after)
        {
            // The resource event fires for every resource type, so only id 305 updates the
            // material display.
            if (type == EquipMaterialResource)
            {
                equipChanger.ResourceChange(form, after);
            }
        }

        //开始制作装备
        public void OnComposeButton()
        {
            // The checks run in order: a part must be chosen, the cost must fit within the cap,
            // and only then is affordability tested.
            if (_partIndex == -1)
            {
                Messages.Show(StringProvider.LoadString("ui", "装备合成界面", "@选择部位"));
                return;
            }
            if (needResourceOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }
            if (!_canCompose)
            {
                // When material is short, the purchase screen is opened instead of starting
                // crafting. Its info is set now if the proxy already exists, or when its asset is
                // instanced.
                UIProxy proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    SetRichUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetRichUIInfo;
                }
                return;
            }
            ConfirmComposeEquip(null, null);
        }

        private void ConfirmComposeEquip(object ob, EventArgs ar)
        {
            // The profession is sent as a bit mask, so index 2 sends 4, matching the values used
            // for the profession texts.
            _forge.SC_ComposeEquip(1 << _professionIndex, _partIndex);
            // Toggling the effect off and then on replays it on every start.
            resourceEffectGo.SetActive(false);
            resourceEffectGo.SetActive(true);
        }

        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            // Called both directly and from AssetInstanced, so the sender must be the proxy
            // itself.
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            RichUI rich = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(_source);
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒合成装备资源");
                // Confirming in the purchase UI leads to the same request as a direct start.
                rich.ConfirmHandle += ConfirmComposeEquip;
            }
        }

        //秒装备制作CD
        public void OnClearCDButton()
        {
            // _canClearCD is updated only by the running countdown, so it stays false until a
            // countdown has started.
            if (!_canClearCD)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                return;
            }
            _forge.SC_ClearComposeCD();
        }

        public void OnGetEquipButton()
        {
        }

        public void OnCloseTipsButton()
        {
            equipTips.gameObject.SetActive(false);
        }

        public override void Close()
        {
            base.Close();
            // When the frame sits under a UIProxy, the whole proxy object is destroyed, not just
            // this frame.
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

    /// <summary>
    /// Shows a single piece of equipment in a template and reports clicks on it to ClickHander with
    /// the equipment shown.
    /// </summary>
    public class EquipCraftingItem : MonoBehaviour
    {
        public Action<PlayerEquip> ClickHander;
        public UIItemTemplate equip;

        public PlayerEquip craftingEquip { get; protected set; }

        private void OnEnable()
        {
            // The click handler is added on each enable.
            equip.clickHandler += EquipClickHandler;
        }

        private void EquipClickHandler(UIItemTemplate obj)
        {
            if (ClickHander != null)
            {
                // Passes the stored equipment, which is null after SetCraftingItem(null).
                ClickHander(craftingEquip);
            }
        }

        public void SetCraftingItem(PlayerEquip equip)
        {
            // A null equipment hides the template instead of showing an empty item, but it is
            // still stored in craftingEquip.
            if (equip != null)
            {
                this.equip.SetItem(equip);
                this.equip.gameObject.SetActive(true);
            }
            else
            {
                this.equip.gameObject.SetActive(false);
            }
            craftingEquip = equip;
        }
    }
}
