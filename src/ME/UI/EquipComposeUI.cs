/*
 * Drives an equipment-compose panel: the player picks an equipment part, sees its cost, quality
 * and duration for their level, starts a timed compose, and later clears the timer or collects the
 * result. Start builds one part toggle per part, then binds to the player's forge and draws the
 * current forge state. OnComposeInfoChange chooses an idle, composing or composed layout from the
 * forge end time. Selecting a toggle fills the cost panel and sets the flags that the compose and
 * clear-timer buttons check. A once-per-second coroutine drives the countdown display, and gem and
 * resource-305 counters animate through ResourceChangers fed by player events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using pelvavio;

namespace ME.UI
{
    public class EquipComposeUI : Frame
    {
        public EquipComposePartToggle partToggle;
        public Transform partToggleParent;
        public GameObject instructionGo;
        public GameObject composeGo;
        public GameObject noComposeGo;
        public GameObject haveComposeGo;
        public UguiTweenPosition composeTweenPosition;
        public Image partImage;
        public TweenPosition partTweenPosition;
        public UguiTweenPosition itemTweenPosition;

        public GameObject composingGo;
        public GameObject composingDownGo;
        public Image composingPartImage;
        public UguiTweenSize composingLeftTweenSize;
        public UguiTweenSize composingRightTweenSize;

        public GameObject composedGo;

        public GameObject composingThreeImageGo;
        public GameObject[] composedVisableGo;

        public Image professionImage;
        public Text composeDesText;
        public Image[] otherProfessionImage;
        public Image qualityImage;
        public Text qualityText;
        public Text costText;
        public Text costTimeText;
        public Text composeText;
        public Outline composeOutline;

        public Text timeText;
        public Text cdText;
        public Outline8 cdOutline;
        public Transform cdEffectTransform;
        public Transform cdTopEffectTranform;

        public EquipComposeItem itemTemplate;
        public Transform itemParent;

        public Text equipmaterialText;
        public Text gemText;

        public ResourceChanger equipChanger;
        public ResourceChanger gemChanger;

        public GameObject partImageTweenEffectGo;

        /// <summary>
        /// Set in SetState; OnDestroy unsubscribes through it, so it assumes Start ran first.
        /// </summary>
        private ME.Entity.PlayerForge _forge;
        /// <summary>
        /// Shortfall list handed to RichUI; it is refilled only when UpdataComposeData finds too
        /// little of resource 305.
        /// </summary>
        private List<ClientKeyValue> _source = new List<ClientKeyValue>();
        private List<EquipComposePartToggle> _toggles = new List<EquipComposePartToggle>();
        private List<EquipComposeItem> _items = new List<EquipComposeItem>();

        /// <summary>
        /// Currently selected part and its toggle; a null _toggle means nothing is selected, and
        /// SetUncomposeState resets it to null.
        /// </summary>
        private ME.Entity.EEquipPart _part;
        private EquipComposePartToggle _toggle;
        /// <summary>
        /// Set by UpdataComposeData and read by OnComposeButton.
        /// </summary>
        private bool _canCompose = false;
        /// <summary>
        /// Set only inside the countdown coroutine, so it stays false until a countdown has ticked
        /// at least once.
        /// </summary>
        private bool _canClearCD = false;

        /// <summary>
        /// Last seen gem count, used as the start value of the next gem counter animation.
        /// </summary>
        private int _originalGem;

        /// <summary>
        /// True when the selected part needs more resource 305 than the player's top limit for it,
        /// so it can never be gathered.
        /// </summary>
        private bool needResourceOverflow = false;

        /// <summary>
        /// Toggles must exist before SetState, because SetUncomposeState calls UpdataInfo on every
        /// entry in _toggles.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            InstancePartToggle();
            SetState();

            _originalGem = ME.Entity.PlayerManager.mainPlayer.GetInteger("钻石数量");
            gemText.text = _originalGem.ToString();
            equipmaterialText.text = ME.Entity.PlayerManager.mainPlayer.GetResource(305).ToString();

            ME.Entity.PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            ME.Entity.PlayerManager.mainPlayer.ResourceChanged += equipmaterial_ValueChanged;
        }

        /// <summary>
        /// Removes the handlers added in Start, InstancePartToggle and SetState.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            for (int i = 0, max = _toggles.Count; i < max; i++)
            {
                _toggles[i].clickHandler -= OnPartClickHandler;
            }
            _forge.composeHandler -= OnComposeInfoChange;

            ME.Entity.PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            ME.Entity.PlayerManager.mainPlayer.ResourceChanged -= equipmaterial_ValueChanged;
        }

        /// <summary>
        /// Example: with _originalGem 120 and a new value of 100, the counter animates from 120 to
        /// 100, and 100 then becomes the start of the next change.
        /// </summary>
        private void gem_ValueChanged(object sender, EventArgs e)
        {
            ME.Utils.RefProperties.IntegerRef p = sender as ME.Utils.RefProperties.IntegerRef;
            if (p == null)
                return;
            int current = p.value;
            gemChanger.ResourceChange(_originalGem, current);

            _originalGem = current;
        }

        /// <summary>
        /// Reacts only to resource 305; form is the value before the change and after the value
        /// following it.
        /// </summary>
        private void equipmaterial_ValueChanged(int type, int form, int after)
        {
            if (type == 305)
                equipChanger.ResourceChange(form, after);
        }

        private void InstancePartToggle()
        {
            // Increments the enum from Head to Neck inclusive, so every value in that range gets a
            // toggle.
            for (ME.Entity.EEquipPart t = ME.Entity.EEquipPart.Head; t <= ME.Entity.EEquipPart.Neck; t++)
            {
                EquipComposePartToggle toggle = Instantiate(partToggle);
                toggle.name = t.ToString();
                toggle.transform.SetParent(partToggleParent);
                toggle.transform.localPosition = Vector3.zero;
                toggle.transform.localScale = Vector3.one;
                toggle.gameObject.SetActive(true);

                toggle.SetInfo(t);
                toggle.clickHandler += OnPartClickHandler;
                _toggles.Add(toggle);
            }
        }

        private void SetState()
        {
            _forge = ME.Entity.PlayerManager.mainPlayer.forge;
            _forge.composeHandler += OnComposeInfoChange;
            // After requesting fresh info, the direct call below draws the state from whatever
            // _forge already holds, without waiting for composeHandler.
            _forge.SC_GetComposeInfo();

            OnComposeInfoChange(null, null);
        }

        private void OnComposeInfoChange(object ob, EventArgs ar)
        {
            // An endtime of 0 means no compose. A future endtime means a compose is running, for
            // example endtime 1000 against 940 now. An endtime at or before now means the result
            // is waiting to be collected.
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

        private void SetUncomposeState()
        {
            instructionGo.SetActive(true);
            composeGo.SetActive(false);
            partImage.gameObject.SetActive(false);

            partTweenPosition.worldSpace = true;
            // Captures the part image's world position as the tween target, so later tweens fly
            // from a toggle icon to this spot.
            partTweenPosition.to = partImage.transform.position;

            noComposeGo.SetActive(false);
            haveComposeGo.SetActive(false);
            composingDownGo.SetActive(false);

            for (int i = 0, max = _toggles.Count; i < max; i++)
            {
                _toggles[i].UpdataInfo();
            }
            // Clearing the selection lets the next click on the same toggle pass the repeat check
            // in OnPartClickHandler.
            _toggle = null;
        }

        private void SetComposeingState()
        {
            instructionGo.SetActive(false);
            composeGo.SetActive(true);
            partImage.gameObject.SetActive(true);
            partImage.sprite = composingPartImage.sprite = UIUtils.GetEquipPartSprite(_forge.part);
            composingDownGo.SetActive(true);
            composingGo.SetActive(true);
            composedGo.SetActive(false);
            ME.Entity.EquipComposeData data = GameData.LoadEquipComposeData((int)_forge.part, _forge.level);
            // With no data for the forge's part and level, the countdown is not started and the
            // item list is left unchanged.
            if (data == null)
                return;
            // Stops any running countdown first so repeated info updates don't run two countdowns
            // at once.
            StopCoroutine("updateComposeTime");
            StartCoroutine("updateComposeTime", data.time);

            InstanceComposingItem();
            noComposeGo.SetActive(false);
            haveComposeGo.SetActive(true);
            composingThreeImageGo.SetActive(true);
            for (int i = 0, max = composedVisableGo.Length; i < max; i++)
            {
                composedVisableGo[i].SetActive(true);
            }
        }

        private void SetComposedState()
        {
            instructionGo.SetActive(false);
            composeGo.SetActive(true);
            partImage.gameObject.SetActive(true);
            partImage.sprite = composingPartImage.sprite = UIUtils.GetEquipPartSprite(_forge.part);
            composingDownGo.SetActive(true);
            composingGo.SetActive(false);
            composedGo.SetActive(true);

            InstanceComposedItem();
            noComposeGo.SetActive(false);
            haveComposeGo.SetActive(true);
            composingThreeImageGo.SetActive(false);
            for (int i = 0, max = composedVisableGo.Length; i < max; i++)
            {
                composedVisableGo[i].SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds the item list from the forge's equipment; the only difference from
        /// InstanceComposedItem is the true passed to SetInfo.
        /// </summary>
        private void InstanceComposingItem()
        {
            ClearComposeItem();
            for (int i = 0, max = _forge.equipments.Count; i < max; i++)
            {
                EquipComposeItem item = Instantiate(itemTemplate);
                item.transform.SetParent(itemParent);
                item.gameObject.SetActive(true);
                item.transform.localScale = Vector3.one;

                item.SetInfo(true, _forge.equipments[i]);
                _items.Add(item);
            }
        }

        private void InstanceComposedItem()
        {
            ClearComposeItem();
            for (int i = 0, max = _forge.equipments.Count; i < max; i++)
            {
                EquipComposeItem item = Instantiate(itemTemplate);
                item.transform.SetParent(itemParent);
                item.gameObject.SetActive(true);
                item.transform.localScale = Vector3.one;

                item.SetInfo(false, _forge.equipments[i]);
                _items.Add(item);
            }
        }

        private void ClearComposeItem()
        {
            for (int i = 0, max = _items.Count; i < max; i++)
            {
                // DestroyImmediate removes each item at once, before the list is cleared and
                // rebuilt in the same frame.
                DestroyImmediate(_items[i].gameObject);
            }

            _items.Clear();
        }

        /// <summary>
        /// max is the full compose duration and left starts one second below the remaining time.
        /// Progress is (max - left) / max: with max 600 and left 150 it is 0.75, giving a fill
        /// scale of 0.75 and a marker height of Lerp(-130, 130, 0.75) = 65.
        /// </summary>
        private IEnumerator updateComposeTime(int max)
        {
            int left = _forge.endtime - GameTime.seconds - 1;
            // The gem count is read once here, so each second's gem cost is compared against this
            // starting value.
            int have = ME.Entity.PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (left > 0)
            {
                timeText.text = GameTime.TimeToString(left);

                int gem = GameTime.TimeToGem(left);
                cdText.text = gem.ToString();
                cdEffectTransform.localScale = new Vector3(1.0f, (float)(max - left) / max, 1.0f);
                cdTopEffectTranform.localPosition = new Vector3(182.0f, Mathf.Lerp(-130.0f, 130.0f, (float)(max - left) / max), -15.0f);

                if (have >= gem)
                {
                    _canClearCD = true;
                    cdText.color = UIUtils.EnoughTextColor;
                    cdOutline.effectColor = UIUtils.EnoughEffectColor;
                }
                else
                {
                    _canClearCD = false;
                    cdText.color = UIUtils.LackTextColor;
                    cdOutline.effectColor = UIUtils.LackEffectColor;
                }

                left--;
                yield return new WaitForSeconds(1.0f);
            }
            // When the countdown reaches zero, asks the forge for compose info again.
            _forge.SC_GetComposeInfo();
		}

        private void OnPartClickHandler(object ob, System.EventArgs ar)
        {
            EquipComposePartToggle toggle = ob as EquipComposePartToggle;
            if (toggle == null)
                return;

            // A repeated click on the already selected toggle does nothing.
            if (_toggle == toggle)
            {
                return;
            }
            _toggle = toggle;
            _part = toggle.part;

            // Compose data is looked up by part and the player's level. A miss shows a message for
            // Accessory, Ring or Neck, and for any other part just returns.
            ME.Entity.EquipComposeData data = GameData.LoadEquipComposeData((int)_part, ME.Entity.PlayerManager.mainPlayer.level);
            if (data == null)
            {
                switch (toggle.part)
                {
                    case ME.Entity.EEquipPart.Accessory:
                        Messages.Show(ME.Localization.StringProvider.LoadString("ui", "装备合成界面", "@无法合成饰品"));
                        break;
                    case ME.Entity.EEquipPart.Ring:
                        Messages.Show(ME.Localization.StringProvider.LoadString("ui", "装备合成界面", "@无法合成戒指"));
                        break;
                    case ME.Entity.EEquipPart.Neck:
                        Messages.Show(ME.Localization.StringProvider.LoadString("ui", "装备合成界面", "@无法合成项链"));
                        break;
                } 
                return;
            }

            // On the first selection the compose panel slides in, and the part tween waits 0.3 s
            // so it follows the slide; later selections tween at once.
            if (!composeGo.activeInHierarchy)
            {
                instructionGo.SetActive(false);
                composeGo.SetActive(true);
                composeTweenPosition.ResetToBeginning();
                composeTweenPosition.PlayForward();
                partTweenPosition.delay = 0.3f;
            }
            else
            {
                partTweenPosition.delay = 0;
            }
            partImage.gameObject.SetActive(true);
            partImage.sprite = toggle.partImage.sprite;
            // Flies from the clicked toggle's icon to the target captured in SetUncomposeState.
            partTweenPosition.from = toggle.partImage.transform.position;
            partTweenPosition.ResetToBeginning();
            partTweenPosition.PlayForward();

            noComposeGo.SetActive(true);
            haveComposeGo.SetActive(false);

            UpdataComposeData(data);
        }

        private void UpdataComposeData(ME.Entity.EquipComposeData data)
        {
            if (data != null)
            {
                professionImage.sprite = UIUtils.GetProfessionSprite(ME.Entity.PlayerManager.mainPlayer.professionType);
                int index = 0;
                // i = 0..2 yields Profession values 1, 2 and 4. The player's own is skipped and
                // the others fill the slots in order, so a player with 2 gets 1 and 4, and extra
                // professions are dropped when the slots run out.
                for (int i = 0; i <= 2; i++)
                {
                    Profession otherPro = (Profession)(int)Mathf.Pow(2.0f, i);
                    if (otherPro != ME.Entity.PlayerManager.mainPlayer.professionType && index < otherProfessionImage.Length)
                    {
                        otherProfessionImage[index].sprite = UIUtils.GetProfessionSprite(otherPro);
                        index++;
                    }
                }
                
                composeDesText.text = "<color=#FDC933>" + data.series + "</color> " + ME.Localization.StringProvider.LoadString("rule", "EEquipPart", _part.ToString());
                // A nonzero next is the id of the following tier; its level and series are
                // appended to the description.
                if (data.next != 0)
                {
                    ME.Entity.EquipComposeData tempData = GameData.LoadEquipComposeData(data.next);
                    if (tempData != null)
                    {
                        composeDesText.text += string.Format(ME.Localization.StringProvider.LoadString("ui", "装备合成界面", "@下一级合成"),
                            tempData.level, tempData.series);
                    }
                }

                int quality = data.maxQuality;
                qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame((ME.Entity.EQuality)quality));
                qualityText.text = ME.Localization.StringProvider.LoadString("rule", "EQuality", quality.ToString());
                qualityText.color = UIUtils.GetColorByQuality((ME.Entity.EQuality)quality);

                int need = 0;
                // TryGetValue leaves need at 0 when the material is absent, which makes
                // _canCompose true.
                data.needMaterial.TryGetValue(305, out need);
                costText.text = need.ToString();
                costTimeText.text = GameTime.TimeToString(data.time);
                timeText.text = GameTime.TimeToString(data.time);

                int has = ME.Entity.PlayerManager.mainPlayer.GetResource(305);

                // Example: holding 30 with 50 needed makes _canCompose false and puts a shortfall
                // of 20 into _source.
                _canCompose = has >= need;
                needResourceOverflow = need > ME.Entity.PlayerManager.mainPlayer.GetResourceToplimit(305);
                if (!_canCompose)
                {
                    _source.Clear();
                    _source.Add(new ClientKeyValue { key = 305, value = need - has});
                }

                costText.color = _canCompose ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                composeText.color = _canCompose ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                composeOutline.effectColor = _canCompose ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;
            }
        }

        public void OnComposeButton()
        {
            // The overflow check comes first, since no amount of gems can make up a cost above the
            // top limit.
            if (needResourceOverflow)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }
            if (!_canCompose)
            {
                // When the proxy is not instanced yet, setup is deferred to its AssetInstanced
                // event; either way SetRichUIInfo receives the proxy as sender.
                UIProxy uiProxy = UIManager.LoadProxy("秒钻界面");
                if (uiProxy.isInstanced)
                {
                    SetRichUIInfo(uiProxy, EventArgs.Empty);
                }
                else
                {
                    uiProxy.AssetInstanced += SetRichUIInfo;
                }
                return;
            }

            ConfirmComposeEquip(null, null);
        }

        private void ConfirmComposeEquip(object ob, EventArgs ar)
        {
            // Sends the compose request with the player's profession and the selected part, then
            // plays the compose animations.
            _forge.SC_ComposeEquip((int)ME.Entity.PlayerManager.mainPlayer.professionType, (int)_part);
            composingGo.SetActive(true);
            itemTweenPosition.ResetToBeginning();
            itemTweenPosition.PlayForward();
            composingLeftTweenSize.ResetToBeginning();
            composingLeftTweenSize.PlayForward();
            composingRightTweenSize.ResetToBeginning();
            composingRightTweenSize.PlayForward();

            if (_toggle != null)
            {
                _toggle.toggle.isOn = false;
                // The explicit Invoke runs the listeners with false even when isOn was already
                // false.
                _toggle.toggle.onValueChanged.Invoke(false);
            }
        }

        /// <summary>
        /// Gives the RichUI the shortfall list and its text, and hooks ConfirmComposeEquip so that
        /// confirming there sends the compose.
        /// </summary>
        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            UIProxy uiProxy = ob as UIProxy;
            if (uiProxy == null)
            {
                return;
            }
            RichUI richUI = uiProxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                richUI.SetLackSourceInfo(_source);
                richUI._content = ME.Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒合成装备资源");
                richUI.ConfirmHandle += ConfirmComposeEquip;
            }
        }

        public void OnClearCDButton()
        {
            // _canClearCD reflects the latest countdown tick.
            if (!_canClearCD)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui", "@资源不足"));
                return;
            }
            _forge.SC_ClearComposeCD();
        }

        public void OnGetEquipButton()
        {
            _forge.SC_GetComposedEquip();
        }

        public void OnPartImageTweenOver()
        {
            // Toggling the object off and then on restarts the effect each time the part tween
            // ends.
            partImageTweenEffectGo.SetActive(false);
            partImageTweenEffectGo.SetActive(true);
        }

        public override void Close()
        {
            // Before closing, passes each part's group for the player's level to RedPointUtils,
            // skipping parts with no data.
            for (ME.Entity.EEquipPart t = ME.Entity.EEquipPart.Head; t <= ME.Entity.EEquipPart.Neck; t++)
            {
                ME.Entity.EquipComposeData data = GameData.LoadEquipComposeData((int)t, ME.Entity.PlayerManager.mainPlayer.level);
                if (data != null)
                    RedPointUtils.SetCraftEquipmentGroup((int)t, data.group);
            }

            base.Close();
        }
    }
}
