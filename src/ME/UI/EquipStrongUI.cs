/*
 * Drives the equipment strengthening screen: a list of the player's equipment, details of the
 * selected piece, one row per property rule, and the cost or max state of the next upgrade. A
 * coroutine spawns items one per frame and clicks the first one automatically. Clicking sets
 * _equip and rebuilds the rule rows. When the selected equipment raises RuleChanged, the rows are
 * refreshed in place and an effect plays. SetRuleInfo fills _canStrong, needResourceOverflow and
 * _source, which OnStrongButton reads to choose between a message, the purchase screen, or the
 * upgrade call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using pelvavio;
using Property = ME.Utils.RefProperties.IntegerRef;

namespace ME.UI
{
	public class EquipStrongUI : Frame
	{
		public UIItemTemplate equipItem;
		public Transform      allItemParent;
		public EquipTipsUI    equipTips;
		public GameObject     selectGo;
		public UguiTweenPosition tween;

		public EquipStrongRule ruleTemplate;
		public Transform       ruleParent;

		public Text            priceText;
		public Outline         priceOutline;
		public GameObject      priceGo;
		public GameObject      maxGo;

		public ResourceChanger goldChanger;
		public ResourceChanger gemChanger;
		public Text            goldText;
		public Text            gemText;

		public GameObject      effectGo;

		/// <summary>
		/// Currently selected equipment; it stays null until the first ClickItem.
		/// </summary>
		private PlayerEquip    _equip;
		private bool           _canStrong;
		private bool           _isMax;
		/// <summary>
		/// True when some required material exceeds the player's storage limit for it, which blocks
		/// upgrading outright.
		/// </summary>
		private bool needResourceOverflow;

		private List<UIItemTemplate> _allItemList = new List<UIItemTemplate>();
		private List<EquipStrongRule> _allRuleList = new List<EquipStrongRule>();

		/// <summary>
		/// Last known gem count, used as the start value of the next gem change animation.
		/// </summary>
		private int           _originalGem;
		/// <summary>
		/// Per-material shortfalls (need minus own) that are passed to the purchase screen.
		/// </summary>
		private List<ClientKeyValue> _source = new List<ClientKeyValue>();

		protected override void Start()
		{
			base.Start();

			equipTips.gameObject.SetActive(false);

			selectGo.SetActive(false);

			StartCoroutine(InstantiateItem());

			// The event subscriptions made here are removed in OnDestroy, together with those
			// added for each item.
			_originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");

			gemText.text = _originalGem.ToString();

			goldText.text = PlayerManager.mainPlayer.GetResource(301).ToString();

			PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
			PlayerManager.mainPlayer.ResourceChanged += gold_ValueChanged;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			for (int i = 0, imax = _allItemList.Count; i < imax; i++)
			{
				var item = _allItemList[i];
				item.clickHandler -= ClickItem;
				var equipment = item.item as PlayerEquip;
				if (equipment != null)
				{
					equipment.RuleChanged -= OnRuleChanged;
				}

			}

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= gold_ValueChanged;
		}

		private IEnumerator InstantiateItem()
		{
            
            // Profession equipment is listed first, then the sorted equipment list, with each item
            // waiting one frame. The first list entry is clicked as soon as it exists; in the
            // second loop this happens only when the first loop added nothing.
            var ecount = PlayerManager.mainPlayer.profession.GetEquipCount();
            for (int i = 0, icount = ecount; i < icount; i++)
            {
                _allItemList.Add(CreateItem(PlayerManager.mainPlayer.profession.GetEquipByIndex(i)));
                if (i == 0)
                {
                    _allItemList[0].OnClick();
                }
				yield return null;
            }
            var allEquipList = UIUtils.GetEquipmentsAndSort();
            var ucount = allEquipList.Count;
            for (int i = 0, icount = allEquipList.Count; i < icount; i++)
            {
                _allItemList.Add(CreateItem(allEquipList[i]));
                if (ecount == 0 && i == 0)
                {
                    _allItemList[0].OnClick();
                }
				yield return null;
            }
		}

		/// <summary>
		/// Items start fully transparent. Each one subscribes ClickItem and, if it holds a
		/// PlayerEquip, OnRuleChanged.
		/// </summary>
		private UIItemTemplate CreateItem(PlayerEquip _equip)
		{
            var item = Instantiate(equipItem);
			item.SetItem(_equip);
            item.SetEquipState();
            item.backgroundImage.sprite = AtlasFinder.LoadSprite("详细信息底板");
            item.clickHandler += ClickItem;
            item.transform.SetParent(allItemParent);
            item.canvasGroup.alpha = 0f;
            item.ShowEffect(true);
            var equipment = item.item as PlayerEquip;
            if (equipment != null)
            {
                //rule改变时刷新装备信息
                equipment.RuleChanged += OnRuleChanged;
            }
            return item;
        }

		private void ClickItem(UIItemTemplate item)
		{
            var equipment = (item.item as PlayerEquip);
            // Clicking the equipment that is already selected does nothing. Otherwise the
            // selection marker moves under the clicked item and the rule rows are rebuilt from
            // scratch.
            if (_equip != equipment)
            {
                _equip = equipment;

                equipTips.gameObject.SetActive(true);
                equipTips.SetEquipInfo(_equip, false);
                selectGo.SetActive(true);
                selectGo.transform.SetParent(item.transform);
                selectGo.transform.localPosition = Vector3.zero;

				tween.PlayReverse();

	            SetRuleInfo(true);
			}

	    }

	    private void OnRuleChanged(object ob, System.EventArgs ar)
	    {
	        var eq = ob as PlayerEquip;
	        // Only changes to the selected equipment refresh the view. Turning effectGo off and on
	        // restarts it, and cancelling the pending DisableEffect first means only the latest
	        // change's 3 second timer hides it.
	        if (eq == _equip)
	        {

				equipTips.SetEquipInfo(_equip, false);
				SetRuleInfo(false);

				effectGo.SetActive(false);
				effectGo.SetActive(true);
				CancelInvoke("DisableEffect");
				Invoke("DisableEffect", 3.0f);
			}
	    }

		private void DisableEffect()
		{
			effectGo.SetActive(false);
		}

	    /// <summary>
	    /// With isNew, the old rows are destroyed and recreated; otherwise rows are reused by
	    /// index, and new ones are added only when there are more rules than rows. _isMax starts
	    /// true, and any row that reports not-maxed clears it.
	    /// </summary>
	    private void SetRuleInfo(bool isNew)
		{

	        if (isNew)
	        {
	            for (int i = 0, imax = _allRuleList.Count; i < imax; i++)
	            {
	                Object.DestroyImmediate(_allRuleList[i].gameObject);
	            }

	            _allRuleList.Clear();
	        }

	        string content = string.Empty;
	        EquipStrongRule rule = null;
	        _isMax = true;
	        int index = 0;

	        // index advances for every rule, even one skipped for empty text, so rule n always
	        // maps to row n.
	        _equip.ForEachRule(r =>
	        {
	            if (index >= _allRuleList.Count)
	            {
	                rule = InstanceRule();
	                _allRuleList.Add(rule);
	            }
	            else
	            {
	                rule = _allRuleList[index];
	            }

	            switch (r.mode)
	            {
	                case ERuleMode.Fixed:
	                    // Hand equipment shows fixed rules as weapon damage. Other fixed rules and
	                    // all random rules show only when their escaped text is non-empty.
	                    if (_equip.part == EEquipPart.Hand)
	                    {
	                        var set = rule.SetWeaponInfo(_equip, r);

							if (!set)
							{
								_isMax = false;
							}
						}
	                    else
	                    {
							content = Strings.Escape(r, true);
							if (!string.IsNullOrEmpty(content))
							{
								if (content[0] == '#') { content = content.Remove(0, 1); }
								var set = rule.SetInfo(r);
								if (!set)
								{
									_isMax = false;
								}
							}
						}
	                    break;
	                case ERuleMode.Random:
	                    content = Strings.Escape(r, false);
	                    if (!string.IsNullOrEmpty(content))
	                    {
	                        if (content[0] == '#') { content = content.Remove(0, 1); }
	                        var set = rule.SetInfo(r);
	                        if (!set)
	                        {
	                            _isMax = false;
	                        }
	                    }
	                    break;
	                default:
	                    break;
	            }

	            index++;
	        });

            if (_isMax)
            {
                priceGo.SetActive(false);
                maxGo.SetActive(true);
            }
            else
            {
                priceGo.SetActive(true);
                maxGo.SetActive(false);
                _canStrong = false;
				needResourceOverflow = false;
				_source.Clear();
				// Costs depend on quality and required level. With no data, _canStrong stays
				// false, so the button opens the purchase screen.
				var strongData = GameData.LoadEquipStrongData(_equip.quality, _equip.data.reqLevel);

				if (strongData != null)
				{
					_canStrong = true;
					foreach (var pair in strongData.needMaterial)
					{	
						var own = PlayerManager.mainPlayer.GetResource(pair.Key);
						var need = pair.Value;
						// Cleared by any lacking material, so after the loop it reflects all
						// materials checked.
						var enough = own >= need;
						_canStrong &= enough;

						if (!needResourceOverflow)
						{
							needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(pair.Key) < need;
						}

						if (!enough)
                        {
                            // Cleared before the loop, so _source holds every shortfall
                            // found.
                            _source.Add(new ClientKeyValue() { key = pair.Key, value = need - own });
                        }

						// Set for each material, so after the loop the price shows the last
						// material's need and color.
						priceText.text = need.ToString();
						priceText.color = enough ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
						priceOutline.effectColor = enough ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;
					}
				}
			}
		}

		private EquipStrongRule InstanceRule()
		{
			var rule = Instantiate(ruleTemplate);
			rule.gameObject.SetActive(true);
			rule.transform.SetParent(ruleParent);
			rule.transform.localScale = Vector3.one;
			return rule;
		}

		/// <summary>
		/// The sender must be the integer property; anything else is ignored. Example: gems going
		/// from 120 to 90 animates from 120 to 90 and stores 90.
		/// </summary>
		private void gem_ValueChanged(object sender, System.EventArgs e)
		{
			var value = sender as Property;

			if (value == null)
            {
				return;
			}

			var after = value.value;

			gemChanger.ResourceChange(_originalGem, after);
			_originalGem = after;
        }

        /// <summary>
        /// Only resource 301, the one shown in goldText, is animated.
        /// </summary>
        private void gold_ValueChanged(int type, int form, int after)
        {
            if (type == 301)
            {
                goldChanger.ResourceChange(form, after);
            }
        }

		/// <summary>
		/// Storage overflow is checked first and stops everything. A shortage then opens the
		/// purchase screen. Only when every material is enough does the upgrade run directly.
		/// </summary>
		public void OnStrongButton()
		{	
			if (needResourceOverflow)
			{
				Messages.Show(Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));
				return;
			}

			if (!_canStrong)
			{
				var rich = UIManager.LoadProxy("秒钻界面");

				// The screen is configured now if it is already loaded, otherwise once its asset
				// is instanced.
				if (rich.isInstanced)
				{
					SetRichUIInfo(rich, System.EventArgs.Empty);
				}
				else
				{
                    rich.AssetInstanced += SetRichUIInfo;
                }

				return;
			}

			ConfirmComposeEquip(null, null);
		}

		private void ConfirmComposeEquip(object ob, System.EventArgs ar)
		{
			PlayerManager.mainPlayer.StrongEquip(_equip);
		}

        /// <summary>
        /// Hands the shortfall list to the purchase screen and routes its confirmation to the same
        /// upgrade call the button uses.
        /// </summary>
        private void SetRichUIInfo(object ob, System.EventArgs ar)
        {
            var rich = ob as UIProxy;
            if (rich == null)
            {
                return;
            }

            var richUI = rich.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
				richUI.SetLackSourceInfo(_source);
				richUI._content = Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒强化装备资源");
				richUI.ConfirmHandle += ConfirmComposeEquip;
			}
        }

		/// <summary>
		/// Destroys the enclosing UIProxy object when there is one, so the whole loaded screen
		/// goes; otherwise only this object is destroyed.
		/// </summary>
		public override void Close()
		{
			base.Close();

			var ui = this.gameObject.GetComponentInParent<UIProxy>();
            if (ui != null)
            {
                Object.DestroyImmediate(ui.gameObject);
            }
            else
            {
                Object.DestroyImmediate(this.gameObject);
            }
		}
	}
}
