/*
 * Holds the client-side state of one player and keeps it in step with the game server. That state
 * covers the bag (equipment, runes and cards), worn equipment per profession, stars, nebula areas,
 * scenes, resources, buildings, cooling timers and a property set. Methods prefixed SC_ apply data
 * received from the server; most others send a request through GameConnection and apply the result
 * in a callback registered for the reply, often refusing to start while a reply of that type is
 * pending. Changes are announced through the string-keyed Dispatcher, plain delegates or events.
 * Create must run before most members are touched, Deserialize or the SC_Import overloads then
 * fill the state, and Clear empties most of it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LuaInterface;
using ME.Entity;
using ME.Scene;
using ME.Utils;
using ME.UI;
using ME.Net;
using ME.Net.Serialization;
using ME.Localization;
using pelvavio;
using pelvavio.game;
using pelvavio.battle;


namespace ME.Entity
{
	using Messages = ME.UI.Messages;
	[LuaBind]
	public class Player : ISerializable
	{
		#region ValidBy Lua

		/// <summary>
		/// Event table shared by every Dispatch call in this class; handlers are keyed by event
		/// name. The Register and Unregister overloads below differ only in the delegate shape they
		/// hand to it, so removal must pass back the same delegate instance that was added.
		/// </summary>
		protected Dispatcher _dispatcher = new Dispatcher();

		/// <summary>
		/// Fires eventName with no arguments and returns whatever the dispatcher reports. Inside
		/// this class it is used for AddItem, RemoveItem, Inlay and Strong, and with one argument
		/// for BitmapChanged.
		/// </summary>
		public bool Dispatch(string eventName)
		{
			return _dispatcher.Dispatch(eventName, null, null);
		}

		public bool Dispatch(string eventName, object arg0)
		{
			return _dispatcher.Dispatch(eventName, arg0, null);
		}

		public bool Dispatch(string eventName, object arg0, object arg1)
		{
			return _dispatcher.Dispatch(eventName, arg0, arg1);
		}

		public void Register0(string eventName, Action func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		}

		public void Register1(string eventName, Action<object> func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		}

		public void Register2(string eventName, Action<object, object> func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		}

		/// <summary>
		/// Func variants register handlers that return bool for the dispatcher to use; isOneShot is
		/// forwarded unchanged, as in the Action variants.
		/// </summary>
		public void RegisterFunc0(string eventName, Func<bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		}

		public void RegisterFunc1(string eventName, Func<object, bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		} 

		public void RegisterFunc2(string eventName, Func<object, object, bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null)
				_dispatcher.Add(eventName, func, isOneShot);
		}  

		public void Unregister0(string eventName, Action func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}

		public void Unregister1(string eventName, Action<object> func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}

		public void Unregister2(string eventName, Action<object, object> func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}

		public void UnregisterFunc0(string eventName, Func<bool> func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}

		public void UnregisterFunc1(string eventName, Func<object, bool> func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}

		public void UnregisterFunc2(string eventName, Func<object, object, bool> func)
		{
			if (_dispatcher != null)
				_dispatcher.Remove(eventName, func);
		}
		#endregion

		/// <summary>
		/// Bag contents: _items holds every bag item once, while the three typed lists hold the
		/// same objects split by kind. SC_ChangeItem and SC_ReplaceEquip keep _items and the typed
		/// lists in step; worn equipment lives in the profession, not here.
		/// </summary>
		private List<PlayerItemBase> _items = new List<PlayerItemBase>();
		private List<PlayerEquip> _equipments = new List<PlayerEquip>();
		private List<PlayerRune> _runes = new List<PlayerRune>();
		private List<PlayerCard> _cards = new List<PlayerCard>();

		public int itemCount  { get { return _items.Count; } }
		/// <summary>
		/// Read from game config on every access, so a capacity change there applies at once.
		/// </summary>
		public int maxItemCount { get { return GameData.GetIntPref("BagCapacity"); } }
		/// <summary>
		/// Compares with &gt;=, so a bag holding 30 items with a capacity of 30 counts as full.
		/// </summary>
		public bool isBagFull { get { return _items.Count >= maxItemCount; } }

		/// <summary>
		/// Applies a server item record, treating info.count as the item's new total: an unknown
		/// guid or a higher count takes the add path, otherwise the remove path. Unknown template
		/// ids are logged and ignored.
		/// </summary>
		public void SC_ChangeItem(ClientItemInfo info)
		{
			var bd = GameData.LoadItemBaseData(info.item_id);
			if(bd == null)
			{
				Debug.LogErrorFormat("添加道具失败 guid:{0} id:{1}", info.unique_id, info.item_id);
				return;
			}

			// Example: the bag holds guid 7 with count 5; info.count 8 goes to the add branch,
			// while info.count 3 or 5 goes to the else branch and drops the item only when its
			// count reaches 0.
			var _i = GetBaseItemByGuid(info.unique_id);
			if(_i == null || _i.count < info.count)
			{
				PlayerItemBase item = null;
				// Each typed helper either updates an existing object found by guid or creates a
				// new one; item types outside these cases leave item null. Material, SSource,
				// NSource and Stuff all live in the card list.
				switch (bd.GetItemType())
				{
					case EItemType.Equip:
						item = SC_AddEquip(info, bd as EquipData);
						break;
					case EItemType.Rune:
						item = SC_AddRune(info, bd as RuneData);
						break;
					case EItemType.Material:
					case EItemType.SSource:
					case EItemType.NSource:
					case EItemType.Stuff:
						item = SC_AddCard(info, bd as CardData);
						break;
				}
				// The Contains check keeps an updated existing item from being listed twice in
				// _items.
				if (item != null && !_items.Contains(item))
					_items.Add(item);

				Dispatch("AddItem", item);
			}else
			{
				PlayerItemBase item= null;
				switch (bd.GetItemType())
				{
					case EItemType.Equip:
                        item = SC_AddEquip(info, bd as EquipData);
						if (item.count == 0) _equipments.Remove(item as PlayerEquip);
                        break;
					case EItemType.Rune:
                        item = SC_AddRune(info, bd as RuneData);
                        if (item.count == 0) _runes.Remove(item as PlayerRune);
                        break;
					case EItemType.Material:
					case EItemType.SSource:
					case EItemType.NSource:
					case EItemType.Stuff:
                        item = SC_AddCard(info, bd as CardData);
                        if (item.count == 0) _cards.Remove(item as PlayerCard);
                        break;
				}
				// Zero-count items leave both the typed list and _items, so later guid lookups no
				// longer find them.
				if (item != null && item.count == 0) _items.Remove(item);

				Dispatch("RemoveItem");
			}			
		}

		/// <summary>
		/// Visits bag items in order until fn returns true. The count is captured before the loop,
		/// so items that fn appends are not visited.
		/// </summary>
		public void ForeachItem(Func<PlayerItemBase, bool> fn)
		{
			for (int i = 0, size= _items.Count; i < size; i++)
			{
				if (fn(_items[i])) break;
			}
		}

		public void ForeachEquipment(Func<PlayerEquip, bool> fn)
		{
			for (int i = 0, size = _equipments.Count; i < size; i++)
			{
				if (fn(_equipments[i])) break;
			}
		}

		/// <summary>
		/// With isCopy false the caller gets the live list, and any change it makes alters the bag
		/// directly.
		/// </summary>
		public List<PlayerItemBase> GetAllItems(bool isCopy)
		{
			return isCopy ? new List<PlayerItemBase>(_items) : _items;
		}

        /// <summary>
        /// Linear scan of _items only; worn equipment is not found here, unlike GetEquipByGuid.
        /// </summary>
        public PlayerItemBase GetBaseItemByGuid(long guid) { for (int i = 0, size = _items.Count; i < size; i++) { if (_items[i].guid == guid) return _items[i]; } return null; }

        /// <summary>
        /// Sums counts over the equipment, rune and card lists for one template id, so copies
        /// stored under different guids add up. For example, two runes of id 5 with counts 2 and 3
        /// give 5. Worn equipment is not counted.
        /// </summary>
        public int GetItemCount(int id)
		{
			int c = 0;
			for (int i=0, size=_equipments.Count; i< size; i++)
			{
				if (_equipments[i].id == id)
					c += _equipments[i].count;
			}
			for(int i=0, size=_runes.Count; i<size; i++)
			{
				if (_runes[i].id == id)
					c += _runes[i].count;
			}
			for (int i=0, size= _cards.Count; i<size; i++)
			{
				if (_cards[i].id == id)
					c += _cards[i].count;
			}
			return c;
		}

		#region Rune	
		/// <summary>
		/// Changes the count of an existing rune with the same guid, or else creates a new one. A
		/// null list is recreated and the lookup skipped, since an empty list holds nothing to
		/// find.
		/// </summary>
		private PlayerRune SC_AddRune(ClientItemInfo info, RuneData runeData)
		{
			if (_runes == null)
				_runes = new List<PlayerRune>();
			else
			{
				var r = GetRuneByGuid(info.unique_id);
				if (r != null)
				{
					r.ChangeCount(info.count);
					return r;
				}
			}
			
			// Only the first attribute entry becomes the rune's rule; with no entries the rune is
			// created with a null rule.
			PropertyRuleData rule = null;
			if (info.equipattr != null && info.equipattr.Count >= 1)
			{
				rule = new PropertyRuleData();
				rule.mode = (ERuleMode)info.equipattr[0].part;
				rule.type = (EPropertyRuleType)info.equipattr[0].attr.attrtype;
				rule.x = info.equipattr[0].attr.value;
				rule.y = info.equipattr[0].attr.value2;
			}
			// The new rune goes into _runes only; the caller SC_ChangeItem adds it to _items.
			PlayerRune rune = PlayerRune.Create(info.unique_id, runeData, 0, false, rule, info.count);
			if (rune!=null)
				_runes.Add(rune);

			return rune;
		}

		public int GetRuneCount()
		{
			return _runes != null ? _runes.Count : 0;
		}

		/// <summary>
		/// 获取所有符文
		/// </summary>
		public List<PlayerRune> GetAllRunes(bool isCopy)
		{
			return isCopy ? new List<PlayerRune>(_runes) : _runes;
		}

		/// <summary>
		/// Out-of-range indexes, negatives included, give null instead of throwing.
		/// </summary>
		public PlayerRune GetRuneByIndex(int index)
		{
			return _runes != null && index >= 0 && index < _runes.Count ? _runes[index] : null;
		}

		public PlayerRune GetRuneByGuid(long guid)
		{
			if (_runes != null)
			{
				// The count is read once into i, so the loop bound does not change while it runs.
				for (int i=_runes.Count, j=0; j<i; j++)
				{
					var r = _runes[j];
					if (r != null && r.guid == guid)
						return r;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches the rune's own index field, which is separate from its position in _runes.
		/// </summary>
		public PlayerRune GetRuneByPackageIndex(int index)
		{
			if (_runes != null)
			{
				for (int i = _runes.Count, j = 0; j < i; j++)
				{
					var r = _runes[j];
					if (r != null && r.index == index)
						return r;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true once the rune is sellable, after sending the request when online and
		/// without one when offline. This method removes the rune from no list.
		/// </summary>
		internal bool SellRune(PlayerRune rune)
		{
			if(rune != null && rune.IsSellable())
			{
				if (!GameConnection.IsOffline())
				{
					GameConnection.Send(new MessageSellItemReq { itemuid = rune.guid, itemid = rune.id, count = 1 });
				}
				return true;
			}
			return false;
		}

		public void SC_RemoveRune(PlayerRune rune)
		{
			if (rune != null)
				_runes.Remove(rune);
		}
		#endregion

		#region 镶嵌符文
		/// <summary>
		/// Mounts a rune on an equipment of the same part. It returns false when offline or while
		/// another MessageEquipInfoNoti is awaited. True means the request went out, not that it
		/// succeeded; the equipment's rules are replaced and Inlay fires only when the notification
		/// arrives.
		/// </summary>
		public bool InlayRune(PlayerRune rune, PlayerEquip equip)
		{
			if (rune == null || equip == null || rune.part != equip.part)
				return false;

			if(!GameConnection.IsOffline())
			{
				if(GameConnection.IsPending<MessageEquipInfoNoti>())
				{
					return false;
				}

				// The reply rebuilds the equipment's full rule list from every attribute entry,
				// finds the equipment by guid in the bag or on any profession, and replaces its
				// old rules.
				GameConnection.Register<MessageEquipInfoNoti>((msg) => {
					var noti = msg as MessageEquipInfoNoti;
					if (noti == null)
						return;
					var e = GetEquipByGuid(noti.equip.unique_id);
					var rules = new List<PropertyRuleData>();
					for (int i=0; i<noti.equip.equipattr.Count; i++)
					{
						var rule = new PropertyRuleData();
						rule.mode  = (ERuleMode)noti.equip.equipattr[i].part;
						rule.type = (EPropertyRuleType)noti.equip.equipattr[i].attr.attrtype;
						rule.x = noti.equip.equipattr[i].attr.value;
						rule.y = noti.equip.equipattr[i].attr.value2;
						rules.Add(rule);
					}
					e.RefreshPropertyRule(rules);
					Dispatch("Inlay");
				}, true);
				GameConnection.Send(new MessageMountEquipReq { equipuid = equip.guid, mountuid = rune.guid, count = 1 });
				return true;
			}
			return false;
		}
		#endregion

		#region Equip
		/// <summary>
		/// Reuses equipment already known by guid, in the bag or worn, and only changes its count.
		/// New equipment goes to _equipments; a failed Create is logged and returns null.
		/// </summary>
		private PlayerEquip SC_AddEquip(ClientItemInfo info, EquipData equipData)
		{
			PlayerEquip equip = GetEquipByGuid(info.unique_id);
			if (equip != null)
			{
				equip.ChangeCount(info.count);
				return equip;
			}

			equip = PlayerEquip.Create(info, equipData);
			if (equip != null)
				_equipments.Add(equip);
			else
				GameLog.Error(ELogCat.Equip, "SC_AddEquip fail to create equip: {0}", info.item_id);
			return equip;
		}

		/// <summary>
		/// 替换身上的装备
		/// </summary>
		public bool ReplaceEquip(EEquipPart bodyPart, PlayerEquip equip)
		{
			// Offline, the swap is applied locally at once. Online, a null equip means taking off
			// whatever is worn on bodyPart, and a non-null equip means wearing it. Either way the
			// request is sent and the local swap is applied without waiting; the reply callback
			// only logs a failure.
			if (GameConnection.IsOffline())
			{
				return SC_ReplaceEquip(bodyPart, equip);
			}

			if (equip == null) // 脱装备片段(发给服务器take off)
			{
				PlayerEquip pE = profession.GetEquipByPart(bodyPart);
				if (pE != null)
				{
					// Taking off puts the piece back in the bag, so a full bag refuses it.
					if (isBagFull)
					{
						Messages.Error(StringProvider.LoadString("ui", "@背包已满"));
						return false;
                    }

                    // Other requests in this class gate on the same MessageResponse pending check,
                    // so any outstanding request of that type blocks the swap.
                    if (GameConnection.IsPending<MessageResponse>())
                    {
                        GameLog.Warning(ELogCat.Equip, "等待前一个脱装备协议回复");
                        return false;
                    }

                    GameConnection.Register<MessageResponse>((msg) =>
                    {
                        var rsp = msg as MessageResponse;
                        if (rsp.error_code != 0)
                        {
                            GameLog.Error(ELogCat.Equip, "脱装备失败");
                        }
                    }, true);
                    GameConnection.Send(new MessageOperatingEquipReq { itemuid = pE.guid, type = ClientOperatingEquip.enmClientOperatingEquip_TakeOff });
				}else
				{
					// When nothing is worn on that part, an error is logged and control still
					// falls through to SC_ReplaceEquip below.
					GameLog.Error(ELogCat.Equip, bodyPart + "没找到可以卸下的装备");
                }
			}
			else // 穿装备(发给服务器操作装备)
			{
                if (GameConnection.IsPending<MessageResponse>())
                {
                    GameLog.Warning(ELogCat.Equip, "等待前一个穿装备协议回复");
                    return false;
                }

                // Equipment the main soldier cannot use is rejected before any request goes out.
                if(!equip.IsAvailable(_mainSoldier))
                {
					return false;
                }

				GameConnection.Register<MessageResponse>((msg) =>
                {
                    var rsp = msg as MessageResponse;
                    if (rsp.error_code != 0)
                    {
                        GameLog.Error(ELogCat.Equip, "穿装备失败");
                    }
                }, true);
                GameConnection.Send(new MessageOperatingEquipReq { itemuid = equip.guid, type = ClientOperatingEquip.enmClientOperatingEquip_Wear });
            }
			return SC_ReplaceEquip(bodyPart, equip);
		}

        /// <summary>
        /// Local swap: the piece worn on bodyPart returns to both bag lists, the slot is emptied,
        /// and the new piece is worn and taken out of the bag lists. The result is the AND of the
        /// profession's remove and add results; with a null equip it is just the remove result.
        /// </summary>
        public bool SC_ReplaceEquip(EEquipPart bodyPart, PlayerEquip equip)
        {
            bool b = false;
            PlayerEquip pE = profession.GetEquipByPart(bodyPart);
            if (pE != null)
            {
                _equipments.Add(pE);
                _items.Add(pE);
            }
            b = profession.SC_RemoveEquip(bodyPart);
            if (equip != null)
            {
                b &= profession.SC_AddEquip(equip);
                _equipments.Remove(equip);
                _items.Remove(equip);
            }
            return b;
        }

		public int GetEquipCount()
		{
			return _equipments.Count;
		}

		public List<PlayerEquip> GetAllEquipments(bool isCopy)
		{
			// With isCopy false the live bag list is returned.
			return isCopy ? new List<PlayerEquip>(_equipments) : _equipments;
		}

		/// <summary>
		/// Searches the bag first and then each profession's worn equipment, so reply callbacks
		/// find a piece whether or not it is worn.
		/// </summary>
		public PlayerEquip GetEquipByGuid(long guid)
		{
			for(int i=_equipments.Count, j=0; j<i; j++)
			{
				var e = _equipments[j];
				if (e != null && e.guid == guid)
					return e;
			}
			foreach(var v in _professionMap)
			{
				var e = v.Value.GetEquipByGuid(guid);
				if (e != null) return e;
			}
			return null;
		}

		public PlayerEquip GetEquipByPart(EEquipPart part)
		{
			for (int i = _equipments.Count, j = 0; j < i; j++)
			{
				var e = _equipments[j];
				if (e != null && e.part == part)
					return e;
			}
			return null;
		}

		/// <summary>
		/// Matches both the part and the class that the equipment's data requires.
		/// </summary>
		public PlayerEquip GetEquipByPartAndClazz(EEquipPart part,Profession clazz)
		{
			for (int i = _equipments.Count, j = 0; j < i; j++)
			{
				var e = _equipments[j];
                if (e != null && e.part == part && e.data.reqClass == clazz)
					return e;
            }
			return null;
		}

		public PlayerEquip GetEquipByIndex(int index)
        {
			return index >= 0 && index < _equipments.Count ? _equipments[index] : null;
        }
          
        /// <summary>
        /// Returns a new list on each call, empty when no bag equipment has that part.
        /// </summary>
        public List<PlayerEquip> GetEquipmentsByPart(EEquipPart partType)
		{
			var b = new List<PlayerEquip>();
			for (int i = 0, c = _equipments.Count; i < c; i++)
			{
				if (_equipments[i].part == partType)
					b.Add(_equipments[i]);
			}
			return b;
		}

		/// <summary>
		/// Matches the equipment's own index field, not its position in _equipments.
		/// </summary>
		internal PlayerEquip GetEquipByPackageIndex(int pIndex)
		{
			for (int i = _equipments.Count, j = 0; j < i; j++)
			{
				var e = _equipments[j];
				if (e != null && e.index == pIndex)
					return e;
			}
			return null;
		}

		/// <summary>
		/// The owner is cleared before the request and even when offline. True means the item was
		/// sellable, not that the server accepted the sale.
		/// </summary>
		internal bool SellEquip(PlayerEquip equip)
		{
			if(equip != null && equip.IsSellable())
			{
                equip.ChangeOwner(null);
                if (!GameConnection.IsOffline())
				{
					GameConnection.Send(new MessageSellItemReq { itemuid = equip.guid, itemid = equip.id, count = 1 });
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hands the guid and template id to the furnace and returns its result; a null equip gives
		/// false.
		/// </summary>
		internal bool DecomposeEquip(PlayerEquip equip)
		{
			if(equip != null)
			{
				return _furnace.SC_AddEquipDecompose(equip.guid, equip.id);
			}
			return false;
		}

        #endregion

        #region Card
        /// <summary>
        /// Same pattern as SC_AddRune: update the count by guid or create a new entry. The card is
        /// built from the template id alone, with no attribute rules.
        /// </summary>
        private PlayerCard SC_AddCard(ClientItemInfo info, CardData cardData)
        {
            if (_cards == null)
                _cards = new List<PlayerCard>();
            else
            {
                var r = GetCardByGuid(info.unique_id);
                if (r != null)
                {
                    r.ChangeCount(info.count);
                    return r;
                }
            }

            var rune = PlayerCard.Create(info.unique_id, cardData.id, 0, false, info.count);
            if (rune != null)
                _cards.Add(rune);

            return rune;
        }

        public List<PlayerCard> GetAllCards(bool isCopy)
        {
            return isCopy ? new List<PlayerCard>(_cards) : _cards;
        }

        /// <summary>
        /// The filtered list is built fresh on each call, so the result never shares storage with
        /// _cards, whatever isCopy says.
        /// </summary>
        public List<PlayerCard> GetAllMaterial(bool isCopy)
        {
            List<PlayerCard> materials = new List<PlayerCard>();
            for (int i = 0, size = _cards.Count; i < size; i++)
            {
                if (_cards[i].itemType == EItemType.Material)
                    materials.Add(_cards[i]);
            }
            return isCopy ? new List<PlayerCard>(materials) : materials;
        }

        /// <summary>
        /// SSource and NSource both count as sources.
        /// </summary>
        public List<PlayerCard> GetAllSource(bool isCopy)
        {
            List<PlayerCard> sources = new List<PlayerCard>();
            for (int i = 0, size = _cards.Count; i < size; i++)
            {
                if (_cards[i].itemType == EItemType.SSource || _cards[i].itemType == EItemType.NSource)
                    sources.Add(_cards[i]);
            }
            return isCopy ? new List<PlayerCard>(sources) : sources;
        }

        public List<PlayerCard> GetAllStuff(bool isCopy)
        {
            List<PlayerCard> stuff = new List<PlayerCard>();
            for (int i = 0, size = _cards.Count; i < size; i++)
            {
                if (_cards[i].itemType == EItemType.Stuff)
                    stuff.Add(_cards[i]);
            }
            return isCopy ? new List<PlayerCard>(stuff) : stuff;
        }

        public PlayerCard GetCardByGuid(long guid)
        {
            if (_cards != null)
            {
                for (int i = _cards.Count, j = 0; j < i; j++)
                {
                    var r = _cards[j];
                    if (r != null && r.guid == guid)
                        return r;
                }
            }
            return null;
        }

        internal bool SellCard(PlayerCard card)
        {
            if (card != null && card.IsSellable())
            {
                if (!GameConnection.IsOffline())
                {
                    GameConnection.Send(new MessageSellItemReq { itemuid = card.guid, itemid = card.id, count = 1 });
                }
                return true;
            }
            return false;
        }
        #endregion

        #region 铸造
        /// <summary>
        /// Enhances equipment while online. It uses the same pending check and reply flow as
        /// InlayRune, except that each rebuilt rule also takes its id from the attribute and Strong
        /// fires afterwards. Offline or null input returns false.
        /// </summary>
        public bool StrongEquip(PlayerEquip equip)
        {
            if(equip != null && !GameConnection.IsOffline())
            {
                if(GameConnection.IsPending<MessageEquipInfoNoti>())
                {
                    return false;
                }

                GameConnection.Register<MessageEquipInfoNoti>((msg) => {
                	var rsp = msg as MessageEquipInfoNoti;
                	if (rsp == null)
                		return;
                    var e = GetEquipByGuid(rsp.equip.unique_id);
                    var rules = new List<PropertyRuleData>();
                    for (int i = 0; i < rsp.equip.equipattr.Count; i++)
                    {
                        var rule = new PropertyRuleData();
                        rule.mode = (ERuleMode)rsp.equip.equipattr[i].part;
                        rule.type = (EPropertyRuleType)rsp.equip.equipattr[i].attr.attrtype;
                        rule.x = rsp.equip.equipattr[i].attr.value;
                        rule.y = rsp.equip.equipattr[i].attr.value2;
                        rule.id = rsp.equip.equipattr[i].attr.attrid;
                        rules.Add(rule);
                    }
                    e.RefreshPropertyRule(rules);
                    Dispatch("Strong");
                }, true);
                GameConnection.Send(new MessageEnhanceEquipmentReq { equipmentuid = equip.guid });
				return true;
            }
            return false;
        }


        #endregion

        #region Seriallize
        /// <summary>
        /// Writes guid, name and guild, then the matrix length as Int16 and each element as UInt16,
        /// then the colour. Properties, the main soldier and each scene soldier follow, written
        /// with WriteObjectWithHead. Deserialize reads in the same order.
        /// </summary>
        public void Serialize(StreamWriter w)
		{
			w.WriteInt32(_guid);
			w.WriteString(_name);
			w.WriteString(_guild);

			// A null matrix writes a count of 0; the count is truncated to Int16.
			int n = _bMatrix != null ? _bMatrix.Length : 0;
			w.WriteInt16((short)n);
			for(int i=0; i<n; i++)
			{
				w.WriteUInt16(_bMatrix[i]);
			}

			w.WriteUInt32(_bColor);

			w.WriteObjectWithHead(_properties);
			w.WriteObjectWithHead(_mainSoldier);

			n = _sceneSoldiers.Count;
			w.WriteInt16((short)n);
			for (int i = 0; i < n; i++)
			{
				w.WriteObjectWithHead(_sceneSoldiers[i]);
			}
		}

		/// <summary>
		/// Reads fields in the order Serialize writes them. A zero byte before properties, the main
		/// soldier or a scene soldier marks that object as absent; absent properties or main
		/// soldier leave the current field values in place.
		/// </summary>
		public void Deserialize(IReader r)
		{
			_guid = r.ReadInt32();
			_name = r.ReadString();
			_guild = r.ReadString();

			// A count of 0 or less leaves _bMatrix unchanged. Otherwise the ushort array is turned
			// back into the string form kept in memory.
			int n = r.ReadInt16();
			if(n > 0)
			{
				var world = new ushort[n];
				for(int i=0; i<n; i++)
					world[i] = r.ReadUInt16();
				_bMatrix = PlanetBitmap.ConvertBitmapToString(world);
			}
			
			_bColor = r.ReadUInt32();

			if (r.ReadByte() != 0)
			{
				_properties = new RefProperties();
				_properties.Deserialize(r);
			}

			if (r.ReadByte() != 0)
			{
				_mainSoldier = new PlayerSoldier();
				_mainSoldier.Deserialize(r);
				// SetInternalBindings(this) ties each deserialized soldier to this player, as for
				// scene soldiers below.
				_mainSoldier.SetInternalBindings(this);
			}

			n = r.ReadInt16();
			// The scene soldier list is replaced, not appended to. Absent entries are dropped, so
			// the list can be shorter than n.
			_sceneSoldiers = new List<PlayerSoldier>(n);
			for (int i = 0; i < n; i++)
			{
				if (r.ReadByte() != 0)
				{
					var ss = new PlayerSoldier();
					ss.Deserialize(r);
					ss.SetInternalBindings(this);
					_sceneSoldiers.Add(ss);
				}
			}
		}

		#endregion

		#region 星球
		/// <summary>
		/// Imports the star map reply. Bosses and their order go to the main player's roster,
		/// unlocked scenes replace _openScene, and each child star's safe store is applied before
		/// locked stars are skipped, so a locked star's stored resources still count.
		/// </summary>
		public void SC_Import(MessageGetStarMapInfoNoti starInfos)
		{
			for (int i = 0, size = starInfos.mainstar.ownboss.Count; i < size; i++)
			{
				var b = starInfos.mainstar.ownboss[i];
				PlayerManager.mainPlayer.roster.AddBoss(b.id, b.level, b.exp);
			}
			PlayerManager.mainPlayer.roster.SetBossQueue(starInfos.mainstar.bossorder);

			_openScene = starInfos.mainstar.unlockscene;

			for (int i = 0, size = starInfos.childstar.Count; i < size; i++)
			{
				var star = starInfos.childstar[i];
				for (int sc = 0, size3 = star.safestore.Count; sc < size3; sc++)
				{
					SetSafeResource((int)star.safestore[sc].key, (int)star.safestore[sc].value);
				}

				if (star.unlocked == 0)
					continue;
				int starId = (int)star.startype;
				// A star entry is created the first time its type id appears and reused
				// afterwards, so repeated imports update stars instead of replacing them.
				if (!_starMap.ContainsKey(starId))
					_starMap[starId] = new PlayerStar();
				_starMap[starId].SC_Import(star);
			}
		}

		/// <summary>
		/// Replaces the area list wholesale with the ids from this notification.
		/// </summary>
		public void SC_Import(MessageSendNebulaeAreaListNoti areaInfo)
		{
			var areaList = new List<int>();
			for (int i = 0, size = areaInfo.areas.Count; i < size; i++)
			{
				areaList.Add(areaInfo.areas[i].areaid);
			}
			_area = areaList;
		}

		public delegate void OpenStarHandler(int starid);
		public OpenStarHandler openStarHandler;
		/// <summary>
		/// Stars keyed by star type id; only SC_Import fills it, and only for unlocked stars.
		/// </summary>
		private Dictionary<int, PlayerStar> _starMap = new Dictionary<int, PlayerStar>();
		private List<int> _area = new List<int>();//星域信息
		private List<int> _openScene = new List<int>();//战斗场景

		/// <summary>
		/// False for a star that is not in the map.
		/// </summary>
		public bool CanUpgradeScience(int starID)
		{
			if (_starMap.ContainsKey(starID))
				return _starMap[starID].EnoughUpgradeAnyScience();
			return false;
		}

		public bool HaveStar()
		{
			return _starMap.Count > 0;
		}

		public void Foreach_Star(Action<PlayerStar> action)
		{
			foreach (var s in _starMap)
				action(s.Value);
		}

		public PlayerStar GetStar(int id)
		{
			return _starMap.ContainsKey(id) ? _starMap[id] : null;
		}

		/// <summary>
		/// Returns the first star whose current scene matches; dictionary order decides when
		/// several match.
		/// </summary>
		public PlayerStar GetStarBySceneID(int sceneID)
		{
			foreach (var s in _starMap)
			{
				if (s.Value.sceneID == sceneID)
					return s.Value;
			}
			return null;
		}

		/// <summary>
		/// Matches the star data's attrType, which UpdataResource and GetResourceToplimit look up
		/// using resource type ids.
		/// </summary>
		public PlayerStar GetStarByType(int typeID)
		{
			foreach (var s in _starMap)
			{
				if (s.Value.data.attrType == typeID)
					return s.Value;
			}
			return null;
		}

		/// <summary>
		/// Safe-store values are applied for every change entry, even when the star is not in the
		/// map; only the per-star import needs the star.
		/// </summary>
		public void SC_StarStatusChange(List<ClientStarProduceInfo> changes)
		{
			for (int i = 0, size = changes.Count; i < size; i++)
			{
				for (int sc = 0, size3 = changes[i].safestore.Count; sc < size3; sc++)
				{
					SetSafeResource((int)changes[i].safestore[sc].key, (int)changes[i].safestore[sc].value);
				}

				var star = GetStar((int)changes[i].starid);
				if (star != null)
					star.SC_Import(changes[i]);
			}
		}

		/// <summary>
		/// Sends the open request. On the MessageGetStarMapInfoNoti tied to its session it
		/// re-imports the whole star map and then calls openStarHandler with the star id.
		/// </summary>
		public void SC_OpenStar(int starId)
		{
			var guid = GameConnection.Send(new MessageOpenNewStarReq { starid = (uint)starId });
			GameConnection.RegisterWithSessionID<MessageGetStarMapInfoNoti>(guid, (msg) => {
				var noti = msg as MessageGetStarMapInfoNoti;
				SC_Import(noti);
				if (openStarHandler != null)
					openStarHandler(starId);
			}, true);
		}

		/// <summary>
		/// Builds proposed boss slots for every star with bossId replaced by 0, and a copy of the
		/// roster queue with bossId placed in the first empty slot (value 0 or less). Example:
		/// queue [3, 0, 0] and boss 9 give [3, 9, 0]; a queue with no empty slot is sent unchanged.
		/// Nothing changes locally until SC_SaveStarBoss gets a success reply.
		/// </summary>
		public void SC_UnEquipBoss(int bossId)
		{
			//删除所有星球队列中该boss
			var dictionary = new Dictionary<int, List<int>>();
			foreach (var s in _starMap)
			{
				var newSlot = new List<int>(s.Value.bosses);
				for (int i = 0, size = newSlot.Count; i < size; i++)
				{
					if (newSlot[i] == bossId)
						newSlot[i] = 0;
				}
				dictionary.Add(s.Key, newSlot);
			}

			//加入预备队列
			var newQueue = new List<int>(_roster.bossQueue);
			for (int i = 0, size = newQueue.Count; i < size; i++)
			{
				if (newQueue[i] <= 0)
				{
					newQueue[i] = bossId;
					break;
				}
			}

			PlayerManager.mainPlayer.SC_SaveStarBoss(dictionary, newQueue);
		}

		/// <summary>
		/// Sends the boss layout and queue. On error_code 0 it applies the lists to stars present
		/// in both dic and the map, stores the queue in the roster and raises bossChangeHandler. On
		/// failure local state is left untouched.
		/// </summary>
		public void SC_SaveStarBoss(Dictionary<int, List<int>> dic, List<int> queue)
		{
			var info = new List<ClientEditBossInfo>();
			foreach (var d in dic)
			{
				info.Add(new ClientEditBossInfo
				{
					startype = (uint)d.Key,
					boss = d.Value,
				});
			}

			var guid = GameConnection.Send(new MessageEditeStarBossReq
			{
				changeboss = info,
				order = queue,
			});
			GameConnection.RegisterWithSessionID<MessageResponse>(guid, (msg) =>
			{
				var rsp = msg as MessageResponse;
				if (rsp.error_code == 0)
				{
					foreach (var s in _starMap)
					{
						if (dic.ContainsKey(s.Key))
							s.Value.SetBoss(dic[s.Key]);
					}
					roster.SetBossQueue(queue);
					if (bossChangeHandler != null)
						bossChangeHandler(this, EventArgs.Empty);
				}
			}, true);
		}

		/// <summary>
		/// Restarts science cooldowns from absolute end times. Example: endtime 1000 with
		/// GameTime.seconds at 940 starts a 60-second cooldown. An end time already passed gives a
		/// negative time and is skipped, as is an unknown star.
		/// </summary>
		public void SC_ScienceUpgrade(List<ClientScienceUpgradeInfo> info)
		{
			for (int i =0, size= info.Count; i<size; i++)
			{
				var ii = info[i];
				var star = GetStar((int)ii.starid);
				var time = (int)((long)ii.endtime - GameTime.seconds);
				if (star != null && time >= 0)
					new PlayerStarScienceCoolingUpgrade(star, (int)ii.scienceid).Begin(time);
			}
		}

		/// <summary>
		/// False when the star is already owned or has no data. GetResource, which sums the safe
		/// and star stores, must cover every material, and the first shortfall ends the loop with
		/// false. An empty material list leaves b false, so such a star cannot be unlocked.
		/// </summary>
		public bool CanUnlockStar(int _starId)
		{
			var star = GetStar(_starId);
			if (star != null)
				return false;
			var sd = GameData.LoadStarData(_starId);
			if (sd == null)
				return false;
			bool b = false;
			foreach (var atom in sd.openMaterial)
			{
				int now = PlayerManager.mainPlayer.GetResource(atom.Key);
				int need = atom.Value;
				if (now >= need)
					b = true;
				else
				{
					b = false;
					break;
				}
			}
			return b;
		}
		#endregion

		#region 星域
		public int AreaCount { get { return _area.Count; } }

		/// <summary>
		/// True when the id is in the opened-area list.
		/// </summary>
		public bool CheckAraeOpen(int id)
		{
			int index = _area.IndexOf(id);
			return index >= 0;
		}

		/// <summary>
		/// Out-of-range indexes give 0.
		/// </summary>
		public int GetAreaByIndex(int index)
		{
			if (index < 0 || index >= _area.Count)
				return 0;
			return _area[index];
		}

		public delegate void OpenAreaHandler(int areaid);
		public OpenAreaHandler openAreaHandler;
		/// <summary>
		/// Sends the open request. On success it adds the id once, calls openAreaHandler and then
		/// asks for the enemy list.
		/// </summary>
		public void SC_OpenArea(int id)
		{
			var guid = GameConnection.Send(new MessageOpenNebulaeAreaReq { areaid = id });
			GameConnection.RegisterWithSessionID<MessageResponse>(guid, msg =>
			{
				var rsp = msg as MessageResponse;
				if (rsp != null && rsp.error_code == 0)
				{
					if (_area.IndexOf(id) < 0)
					{
						_area.Add(id);
					}

					if (openAreaHandler != null)
						openAreaHandler(id);

					GameConnection.Send(new MessageGetEnemyListReq());
					// The enemy list reply is not tied to a session id. When it arrives it feeds
					// skirmish, and the named UI is loaded only if the player now has exactly two
					// areas and that UI is not already loaded.
					GameConnection.Register<MessageSendEnemyListNoti>(amsg => {
						var enemy = amsg as MessageSendEnemyListNoti;
						if(enemy != null)
						{
							PlayerManager.mainPlayer.skirmish.SC_Import(enemy);
							if (AreaCount == 2 && UIManager.Find("大星空界面") == null)
							{
								UIManager.Load<UIProxy>("大星空界面");
							}
						}	
					}, true);
				}
			}, true);
		}
		#endregion

		#region Scene

		public bool CheckSceneOpen(int id)
		{
			int index = _openScene.IndexOf(id);
			return index >= 0;
		}

		/// <summary>
		/// Counts opened scenes whose data has the given kind; ids without scene data are skipped.
		/// </summary>
		public int GetSceneCountByKind(ESceneKind kind)
		{
			int kindCount = 0;
			for (int i=0, size = _openScene.Count; i<size; i++)
			{
				var data = GameData.LoadStarSceneData(_openScene[i]);
				if(data != null && data.kind == kind)
				{
					kindCount++;
				}
			}
			return kindCount;
		}

		public delegate void SpellSlotChangedHandler(PlayerSpellSlot slot, int old);

		public EventHandler bossChangeHandler;

		public EventHandler openSceneHandler;

		/// <summary>
		/// Returns without sending while a MessageResponse is pending. On success the id is
		/// appended without a duplicate check, and openSceneHandler is raised with null args.
		/// </summary>
		public void SC_OpenStarScene(int id)
		{
			if (GameConnection.IsPending<MessageResponse>())
				return;

			var guid = GameConnection.Send(new MessageUnlockStarSceneReq { sceneid = id });
			GameConnection.RegisterWithSessionID<MessageResponse>(guid, (msg) => {
				var rsp = msg as MessageResponse;
				if(rsp != null && rsp.error_code == 0)
				{
					_openScene.Add(id);
					if (openSceneHandler != null)
						openSceneHandler(this, null);
				}
			}, true);
		}

		public EventHandler changeSceneHandler;
		public void SC_ChangeStarScene(int starId, int sceneId)
		{
			// Same pending guard as SC_OpenStarScene. On success the star moves to the new scene
			// and changeSceneHandler is raised with the star as sender; unknown star ids are
			// ignored.
			if (GameConnection.IsPending<MessageResponse>())
				return;
			var guid = GameConnection.Send(new MessageChangeStarSceneReq { starid = starId, sceneid = sceneId });
			GameConnection.RegisterWithSessionID<MessageResponse>(guid, (msg) =>
			{
				var rsp = msg as MessageResponse;
				if (rsp != null && rsp.error_code == 0)
				{
					var ps = GetStar(starId);
					if (ps != null)
					{
						ps.SetScene(sceneId);
						if (changeSceneHandler != null)
							changeSceneHandler(ps, null);
					}
				}
			}, true);

		}
		#endregion

		#region 资源变化

		public delegate void ResourceChangeHandler(int type, int before, int after);
		public ResourceChangeHandler ResourceChanged;

		/// <summary>
		/// Writes server attribute values into the property set under fixed keys; unlisted keys are
		/// ignored.
		/// </summary>
		internal void SC_Import(List<ClientKeyValue> rsp)
		{
			if (rsp == null)
				return;

            for (int i = rsp.Count, l = 0; l < i; l++)
            {
                var kv = rsp[l];
                switch ((AttrType)kv.key)
                {
                    case AttrType.enmMinValueAssetValue:
                        SC_SetInteger("金币数量", (int)kv.value);
                        break;
                    case AttrType.enmAttrType_Elixir:
                        SC_SetInteger("原质数量", (int)kv.value);
                        break;
                    case AttrType.enmAttrType_Diamonds:
                        SC_SetInteger("钻石数量", (int)kv.value);
                        break;
                    case AttrType.enmAttrType_Snorch:
                        SC_SetInteger("蛇兰", (int)kv.value);
                        break;
                    case AttrType.enmAttrType_ProtectTime:
                        SC_SetInteger("保护盾", (int)kv.value);
                        break;
                    case AttrType.enmAttrType_Cups:
                        SC_SetInteger("杯数", (int)kv.value);
                        // The daily-high key keeps the larger of its old value and the new cup
                        // count: 800 cups against a stored high of 1000 leaves 1000.
                        SC_SetInteger("今日最高杯数", Mathf.Max((int)kv.value, GetInteger("今日最高杯数")));
                        break;
					case AttrType.enmAttrType_HightestCup:
						SC_SetInteger("今日最高杯数", Mathf.Max((int)kv.value, GetInteger("今日最高杯数")));
						break;
				}
			}
		}

		#endregion

		#region 服务器信息导入

		/// <summary>
		/// _scene is set first because SC_AddSoldier places each building in _scene. Buildings
		/// already known by guid are kept as they are. Camps take their guard id from the first
		/// monster entry when one exists.
		/// </summary>
		internal void SC_Import(MessageBuildBaseInfoNoti rsp)
		{
			_scene = rsp.curscene;
			for (int i = 0, size = rsp.build.Count; i < size; i++)
			{
				var info = rsp.build[i];
				var ps = SC_AddSoldier(info.guid, info.build, info.level, info.xpos, info.zpos);
				if (ps != null && ps.kind == ESoldierKind.Camp && info.monster.Count > 0)
					ps.SC_SetGuardId((int)info.monster[0].key);
			}
		}

		/// <summary>
		/// Profession 0 is skipped. Each profession entry is created once and then receives its
		/// equipment, spell slots by position, and the special skill in slot 0.
		/// </summary>
		internal void SC_Import(MessageProfessionInfoNoti rsp)
		{
			if (rsp == null)
				return;

			var infos = rsp.info;
			if (infos == null)
				return;

			for (int i = infos.Count, j = 0; j < i; j++)
			{
				var pi = infos[j];
				if (pi.profession == 0)
					continue;

				if (!_professionMap.ContainsKey(pi.profession))
					_professionMap[pi.profession] = new PlayerProfession(this, pi.profession);

				for (int e = 0, size = pi.equip.Count; e < size; e++)
					_professionMap[pi.profession].SC_AddEquip(pi.equip[e]);

				for (int s = 0, size = pi.skillid.Count; s < size; s++)
					_professionMap[pi.profession].SC_AddSpellSlot(s, pi.skillid[s]);

				_professionMap[pi.profession].SC_AddSpecialSlot(0, pi.exskillid);
			}
		}

		/// <summary>
		/// Adds each monster to the roster by id and level.
		/// </summary>
		internal void SC_Import(MessageGetMonsterInfoNoti rsp)
		{
			if (rsp == null)
				return;

			for (int i = rsp.monsters.Count, j = 0; j < i; j++)
				_roster.AddMonster(rsp.monsters[j].id, rsp.monsters[j].level);
		}

		internal void SC_Import(MessageComposeEquipInfoNoti rsp)
		{
			if (rsp != null)
				_forge.SetInfo(rsp);
		}

		/// <summary>
		/// This int overload sets the forge's equipment shop count.
		/// </summary>
		internal void SC_Import(int count)
		{
			_forge.SC_SetEquipShopCount(count);
		}

		internal void SC_Import(MessageSendEquipmentShopProducingInfoNoti rsp)
		{
			if (rsp != null)
				_forge.SetCraftInfo(rsp);
		}

		internal void SC_Import(MessageHomeSceneInfoNoti rsp)
		{
			// Stores the notification's list reference as the scene list.
			if (rsp != null)
				_sceneList = rsp.scene;
		}

		/// <summary>
		/// Snorch count and next production time go to fields, while the maximum goes into the
		/// property set.
		/// </summary>
		internal void SC_Import(MessageGetSnorchInfoNoti rsp)
		{
			if (rsp != null)
			{
				_snorchCount = rsp.numSnorch;
				_nextProduceSnorchTime = rsp.nxtSnorchTime;
				SC_SetInteger("蛇兰上限", rsp.maxPower);
			}
		}

		#endregion

		#region 各种信息存储

		/// <summary>
		/// Own guild and current scene. The _eb fields hold the last enemy record: time, colour,
		/// name and matrix. _bColor and _bMatrix belong to this player, with the matrix kept as a
		/// string and converted through PlanetBitmap.
		/// </summary>
		private string _guild = null;
		private int _scene = 0;
		private int _ebTime = 0;
		private uint _ebColor = 0;
		private string _ebPlayer = null;
		private string _ebMatrix = null;
		private uint _bColor = 0;
		private string _bMatrix = null;
		private int _guid = 0;
		private string _name = null;

		private PlayerQueue _queue;

        private PlayerFurnace _furnace;

        private PlayerForge _forge;

        private PlayerStory _story;

        private PlayerSkirmish _skirmish;

        /// <summary>
        /// Created in Create; every profession lookup depends on it.
        /// </summary>
        private Dictionary<Profession, PlayerProfession> _professionMap;

		/// <summary>
		/// Active cooling objects of every kind; their count is the number of used farmers.
		/// </summary>
		private LinkedList<PlayerCoolingObject> _cools;

		private PlayerSoldier _mainSoldier;

		private List<PlayerSoldier> _sceneSoldiers;

		private PlayerRoster _roster;

		private RefProperties _properties;

		private List<int> _sceneList;
		private int _snorchCount;
        private int _nextProduceSnorchTime;

		/// <summary>
		/// Resource amounts by type, kept in two separate stores; GetResource returns their sum.
		/// </summary>
		private Dictionary<int, int> _safeResources;
		private Dictionary<int, int> _starResources;

		#endregion

		#region 各种信息访问

		public RefProperties properties { get { return _properties; } }
		public int guid	{ get { return _guid; } }
		public string name { get { return _name; } }
		public int scene { get { return _scene; } }
		/// <summary>
		/// level and professionType read the main soldier, so it must exist first.
		/// </summary>
		public int level { get { return _mainSoldier.level; } }
		public int snorchCount { get { return _snorchCount; } }
        public int nextProduceSnorchTime { get { return _nextProduceSnorchTime; } }
        /// <summary>
        /// The tier is cups / 600, capped at 4: 1450 cups give 2, and 2400 or more give 4.
        /// cupsDetail is the 200-wide step inside a 600 band, (cups % 600) / 200, so 1450 gives 250
        /// / 200 = 1; from 3000 up it is fixed at 2.
        /// </summary>
        public ECupsType cups { get { return (ECupsType)Mathf.Min(GetInteger("杯数") / 600, 4); } }
        public int cupsDetail { get { return GetInteger("杯数") < 3000 ? GetInteger("杯数") % 600 / 200 : 2; } }
        public Profession professionType { get { return _mainSoldier.clazz; } }

		public bool usePanoply { get; private set; }
		public List<int> equipedPanoplys { get; private set; }

        public PlayerProfession profession
        {
            get
            {
                // Returns the entry for the main soldier's class and creates and stores it on
                // first use, so this never returns null, while GetProfession can.
                if (_professionMap.ContainsKey(professionType))
                    return _professionMap[professionType];

                var p = new PlayerProfession(this, professionType);
                _professionMap[professionType] = p;
                return p;
            }
        }
        public string guild { get { return _guild; } }

        public PlayerRoster roster { get { return _roster; } }
        public PlayerQueue queue { get { return _queue; } }
        public PlayerFurnace furnace { get { return _furnace; } }
        public PlayerForge forge { get { return _forge; } }
        public PlayerStory story { get { return _story; } }
        public PlayerSkirmish skirmish { get { return _skirmish; } }

		public List<int> sceneList { get { return _sceneList; } }

		public string matrix { get { return _bMatrix; } }

		/// <summary>
		/// One farmer: canUpgradeBuilding is true only while no cooling object of any kind exists,
		/// because every cooling object counts as a used farmer.
		/// </summary>
		public int maxFarmerCount { get { return 1; } }

        public int usedFarmerCount { get { return _cools.Count; } }

        #endregion
        public bool canUpgradeBuilding { get { return usedFarmerCount < maxFarmerCount; } }

        #region 生命周期
        /// <summary>
        /// Must run before most members are used; the field initializers cover only the bag lists.
        /// </summary>
        public void Create()
        {
            _professionMap = new Dictionary<Profession, PlayerProfession>();
            _cools = new LinkedList<PlayerCoolingObject>();
            _story = new PlayerStory();
            _properties = new RefProperties();
            _sceneSoldiers = new List<PlayerSoldier>();
            _roster = new PlayerRoster(this);
            _items = new List<PlayerItemBase>();
            _equipments = new List<PlayerEquip>();
            _runes = new List<PlayerRune>();
            _cards = new List<PlayerCard>();
            _queue = new PlayerQueue();
            _furnace = new PlayerFurnace();
            _sceneList = new List<int>();
            _forge = new PlayerForge();
			_starResources = new Dictionary<int, int>();
			_safeResources = new Dictionary<int, int>();
			_skirmish = new PlayerSkirmish();
        }
        /// <summary>
        /// Only the first call creates the soldier; later calls return it and ignore their
        /// arguments.
        /// </summary>
        public PlayerSoldier CreateMainSoldier(Profession clazzId, Sex socket,long guid)
        {
            if (_mainSoldier == null)
            {
                var id = GameData.Class2Soldier(clazzId);
                _mainSoldier = PlayerSoldier.CreateMainSoldier(this, id, socket, guid);
            }
            return _mainSoldier;
        }
        /// <summary>
        /// Star, area, scene and resource data and the profession map are not cleared here.
        /// </summary>
        public void Clear()
		{
			// The main soldier is cleared but the reference is kept, so a later CreateMainSoldier
			// returns the same object.
			if (_mainSoldier != null) _mainSoldier.Clear();
            if (_cools != null) _cools.Clear();

			if (_story != null) _story.Clear();
			if (_properties != null) _properties.Clear();
			if (_sceneSoldiers != null) _sceneSoldiers.Clear();
			if (_roster != null) _roster.Clear();
			if (_items != null) _items.Clear();
			if (_equipments != null) _equipments.Clear();
			if (_runes != null) _runes.Clear();
			if (_cards != null) _cards.Clear();
			if (_queue != null) _queue.Clear();
			if (_furnace != null) _furnace.Clear();
			if (_sceneList != null) _sceneList.Clear();
			if (_forge != null) _forge.Clear();
			if (_skirmish != null) _skirmish.Clear();
        }

		/// <summary>
		/// Stores the list reference as given.
		/// </summary>
		public void SetPlayerPanoplyInfo(bool usePanoply,List<int> equipedPanoplys)
		{
			this.usePanoply = usePanoply;
			this.equipedPanoplys = equipedPanoplys;
		}
        #endregion

        #region 星球敌人纪录相关

        /// <summary>
        /// time is always 0 for the player's own bitmap.
        /// </summary>
        public void GetBitmap(out ushort[] matrix, out uint color, out int time)
		{
			matrix = PlanetBitmap.ConvertStringToBitmap(_bMatrix);
			color = _bColor;
			time = 0;
		}

		/// <summary>
		/// Overwrites the single stored enemy record.
		/// </summary>
		internal void SC_SetEnemyBitmap(string name, uint color, ushort[] bitmap, int time)
		{
			_ebTime = time;
			_ebColor = color;
			_ebPlayer = name;
			_ebMatrix = PlanetBitmap.ConvertBitmapToString(bitmap);
		}

		/// <summary>
		/// Returns false with every output cleared when no enemy name is stored; otherwise it
		/// converts the stored matrix back into an array.
		/// </summary>
		internal bool GetEnemyBitmap(out string name, out int time, out uint color, out ushort[] bitmap)
		{
			if(string.IsNullOrEmpty(_ebPlayer))
			{
				name = null;
				time = 0;
				color = 0;
				bitmap = null;
				return false;
			}

			name   = _ebPlayer;
			time   = _ebTime;
			color  = _ebColor;
			bitmap = PlanetBitmap.ConvertStringToBitmap(_ebMatrix);
			return true;
		}

		/// <summary>
		/// Online, sends the bitmap as its values joined by '*', so [3, 7, 9] gives "3*7*9"; the
		/// array needs at least one element because the last value is appended after the loop.
		/// Afterwards the stored enemy record is dropped, the new bitmap stored and BitmapChanged
		/// fired.
		/// </summary>
		internal void SetBitmap(ushort[] bitmap)
		{
			if(!GameConnection.IsOffline())
			{
				var str = string.Empty;
				for (int i = 0; i < bitmap.Length - 1; i++)
				{
					str = str + bitmap[i].ToString() + "*";
				}
				str += bitmap[bitmap.Length - 1];
				GameConnection.Send(new MessageSetSelfPatternReq { pattern = str });
			}

			_ebPlayer = null;
			_ebMatrix = null;
			SC_SetBitmap(bitmap);

			Dispatch("BitmapChanged", this);
		}

		internal void SC_SetName(string name)
		{
			_name = name;
		}
		internal void SC_GUID(int guid)
		{
			_guid = guid;
		}
		internal void SC_SetBitmap(ushort[] bitmap)
		{
			_bMatrix = PlanetBitmap.ConvertBitmapToString(bitmap);
		}
		/// <summary>
		/// Takes a matrix already in string form, together with the colour.
		/// </summary>
		internal void SC_SetBitmap(string bitmapStr, int color)
		{
			_bMatrix = bitmapStr;
			_bColor = (uint)color;
		}
		#endregion

		#region 属性集读写
		/// <summary>
		/// Both accessors go through _properties, so Create must have run.
		/// </summary>
		internal void SC_SetInteger(string prop, int value)
		{
			_properties.SetInteger(prop, value);
		}

		internal int GetInteger(string prop)
		{
			return _properties.GetInteger(prop);
		}
		#endregion

		#region 玩家士兵

		public event EventHandler SoldierAdded;
		public event EventHandler SoldierMoved;
		public event EventHandler SoldierGuardIdChanged;

		/// <summary>
		/// Soldiers call this to raise SoldierMoved with themselves as sender.
		/// </summary>
		internal void OnPositionChanged(PlayerSoldier ps)
		{
			if (SoldierMoved != null) SoldierMoved(ps, EventArgs.Empty);
		}

		internal void OnGuardIdChanged(PlayerSoldier ps)
		{
			if (SoldierGuardIdChanged != null) SoldierGuardIdChanged(ps, EventArgs.Empty);
		}

		public PlayerSoldier GetMainSoldier() { return _mainSoldier; }

		/// <summary>
		/// Offline, creates the soldier with level 0 and guid 0 and returns true. Online, returns
		/// false while a build notification is pending; otherwise it sends the request and returns
		/// true, with both reply handlers tied to its session id.
		/// </summary>
		internal bool AddSoldier(int id, int x, int z, Action<PlayerSoldier> callback)
		{
			if(GameConnection.IsOffline())
			{
				var pss = _AddSoldier(PlayerSoldier.Create(this, id, 0, 0));
				if (pss != null && callback != null) 
					callback(pss);

				GameInstance.Dispatch("AddPlayerSoldier");
				return true;
			}

			if (GameConnection.IsPending<MessageBuildNewBuildNoti>())
				return false;

			var sessionId = GameConnection.Send(new MessageBuildNewBuildReq { buildid = id, x = x, z = z });
			GameConnection.RegisterWithSessionID<MessageBuildNewBuildNoti>(sessionId, (msg) =>
			{
				var rsp = msg as MessageBuildNewBuildNoti;
				if (rsp != null)
				{
					var info = rsp.build;
					// SC_AddSoldier returns the existing soldier when the guid is already known.
					var ps = SC_AddSoldier(info.guid, info.build, info.level, info.xpos, info.zpos);
					if (ps.kind == ESoldierKind.Camp)
					{
						ps.SC_SetGuardId((int)info.monster[0].key);
					}
					if (ps != null && callback != null) callback(ps);
					GameInstance.Dispatch("AddPlayerSoldier");
				}
			}, true);
			// Each cd entry pairs a soldier guid with an absolute end time; the remaining time is
			// end minus now, so 5200 - 5000 starts a 200-second upgrade cooldown. Zero values,
			// unknown guids and past times start nothing.
			GameConnection.RegisterWithSessionID<MessageBuildCDQueueNoti>(sessionId, msg =>
			{
				var rsp = msg as MessageBuildCDQueueNoti;
				var buildcd = rsp.buildcd;
				if (buildcd != null)
				{
					var p = PlayerManager.mainPlayer;
                    for (int i = 0, l = buildcd.Count; i < l; i++)
                    {
                        var cd = buildcd[i];
                        if (cd.value > 0)
                        {
                            var pss = p.FindSoldierByGuid(cd.key);
							if(pss != null)
							{
								var cd_time = (int)cd.value - GameTime.seconds;
								if(cd_time > 0)
								{
									new PlayerSoldierCoolingUpgrade(pss).Begin(cd_time);
								}
							}
						}
                    }
				}
			}, true);

			return true;
		}

		/// <summary>
		/// Deduplicates by guid, so repeated imports of the same building keep the first object.
		/// </summary>
		internal PlayerSoldier SC_AddSoldier(long guid, int id, int level, float x, float z)
		{
			var pss = FindSoldierByGuid(guid);
			if (pss != null) return pss;

			var ss = PlayerSoldier.Create(this, id, level,guid);
			ss.SC_SetPosition(_scene,new Vector3(x, 0, z));
			_AddSoldier(ss);
			return ss;
		}

		/// <summary>
		/// Both SC_AddSoldier and offline AddSoldier add soldiers through this, so SoldierAdded
		/// fires for each new soldier either way.
		/// </summary>
		private PlayerSoldier _AddSoldier(PlayerSoldier ss)
		{
			_sceneSoldiers.Add(ss);
			if (SoldierAdded != null) SoldierAdded(ss, EventArgs.Empty);
			return ss;
		}

		public PlayerSoldier FindSoldierByGuid(long guid)
		{
			for(int i = _sceneSoldiers.Count, j = 0; j < i; j++)
			{
				var ss = _sceneSoldiers[j];
				if (ss.guid == guid)
					return ss;
			}
			return null;
		}

		/// <summary>
		/// ESoldierKind is tested as bit flags, so a soldier matches when any of its kind bits
		/// overlap cls.
		/// </summary>
		public PlayerSoldier FindSoldierByKind(ESoldierKind cls)
		{
			for (int i = _sceneSoldiers.Count, j = 0; j < i; j++)
			{
				var ss = _sceneSoldiers[j];
				if ((ss.kind & cls) != 0)
					return ss;
			}
			return null;
		}

		internal List<PlayerSoldier> FindSoldiersByKind(ESoldierKind cls)
		{
			var count = _sceneSoldiers.Count;
			var find = new List<PlayerSoldier>();
			for (int i = 0; i < count; i++)
			{
				var ss = _sceneSoldiers[i];
				if ((ss.kind & cls) != 0)
					find.Add(ss);
			}
			return find;
		}

		public int GetSoldierCountByKind(ESoldierKind cls)
		{
			var count = _sceneSoldiers.Count;
			var find = 0;
			for (int i = 0; i < count; i++)
			{
				var ss = _sceneSoldiers[i];
				if ((ss.kind & cls) != 0)
					find++;
			}
			return find;
		}

		public int GetSoldierCountByTypeId(int typeId)
		{
			var count = _sceneSoldiers.Count;
			var find = 0;
			for (int i = 0; i < count; i++)
			{
				var ss = _sceneSoldiers[i];
				if (ss.id == typeId)
					find++;
			}
			return find;
		}

		public int GetSoldierCount()
		{
			return _sceneSoldiers.Count;
		}

		public int IndexOfSoldier(PlayerSoldier soldier)
		{
			return _sceneSoldiers.IndexOf(soldier);
		}

		public PlayerSoldier GetSoldierByIndex(int index)
		{
			return index >= 0 && index < _sceneSoldiers.Count ? _sceneSoldiers[index] : null;
		}

		/// <summary>
		/// Same search as FindSoldierByGuid.
		/// </summary>
		public PlayerSoldier GetSoldierByGuid(long guid)
		{
			for (int i = _sceneSoldiers.Count, j = 0; j < i; j++)
			{
				var ss = _sceneSoldiers[j];
				if (ss.guid == guid)
					return ss;
			}
			return null;
		}
		#endregion

		#region 技能

		internal void OnSpellSlotChanged(PlayerSpellSlot slot, int old)
		{
			if (SpellSlotChanged != null) SpellSlotChanged(slot, old);
		}

		public SpellSlotChangedHandler SpellSlotChanged;

		#endregion

		#region 冷却

		/// <summary>
		/// Appended at the end, so iteration visits cooling objects in the order they were added.
		/// </summary>
		public void _AddCoolingObject(PlayerCoolingObject co)
		{
			_cools.AddLast(co);
		}

		public void _RemoveCoolingObject(PlayerCoolingObject co)
		{
			_cools.Remove(co);
		}

		public void ForeachCoolingObject(Action<PlayerCoolingObject> callback)
		{
			foreach (var o in _cools)
			{
				callback(o);
			}
		}

		public PlayerSoldierCoolingUpgrade FindCoolingUpgrade(PlayerSoldier soldier)
		{
			foreach (var co in _cools)
			{
				var scu = co as PlayerSoldierCoolingUpgrade;
				if(scu != null && soldier == scu.who)
				{
					return scu;
				}
			}
			return null;
		}

		public PlayerBossCoolingUpgrade FindBossCoolingUpgrade(PlayerBoss boss)
		{
			foreach(var o in _cools)
			{
				var c = o as PlayerBossCoolingUpgrade;
				if (c != null && boss == c.who)
					return c;
			}
			return null;
		}

		public List<PlayerBossCoolingUpgrade> FindBossCoolingUpgrades()
		{
			var list = new List<PlayerBossCoolingUpgrade>();
			foreach(var o in _cools)
			{
				var c = o as PlayerBossCoolingUpgrade;
				if (c != null) list.Add(c);
			}
			return list;
		}

		/// <summary>
		/// Matches the science id on any star; the overload below also requires the star.
		/// </summary>
		public PlayerStarScienceCoolingUpgrade FindStarScienceCoolingUpgrade(int scienceID)
		{
			foreach (var o in _cools)
			{
				var c = o as PlayerStarScienceCoolingUpgrade;
				if (c != null && c.scienceId == scienceID)
					return c;
			}
			return null;
		}

		public PlayerStarScienceCoolingUpgrade FindStarScienceCoolingUpgrade(PlayerStar star, int scienceID)
		{
			foreach (var o in _cools)
			{
				var c = o as PlayerStarScienceCoolingUpgrade;
				if (c != null && c.who == star && c.scienceId == scienceID)
					return c;
			}
			return null;
		}

		/// <summary>
		/// True as soon as any star science cooldown is found.
		/// </summary>
		public bool IsAnyStarPlanetUpgradeCooling()
		{
			bool b = false;
			foreach (var o in _cools)
			{
				if (o is PlayerStarScienceCoolingUpgrade)
				{
					b = true;
					break;
				}
			}
			return b;
		}
		#endregion

		#region others

		/// <summary>
		/// Server-confirmed change of the default scene: _scene is set and the home story restarted
		/// only on error_code 0.
		/// </summary>
		public void SC_ChangeScene(int sceneid)
		{
			var id = GameConnection.Send(new MessageSetDefaultSceneReq { sceneid = sceneid });
			GameConnection.RegisterWithSessionID<MessageResponse>(id, (msg) => {
				var rep = msg as MessageResponse;
				if (rep.error_code == 0)
				{
					_scene = sceneid;
					GameStory.StartHome();
				}
			}, true);
		}

		/// <summary>
		/// Local change: returns false when already in that scene with a home controller running;
		/// otherwise it sets _scene and starts the home or planet story.
		/// </summary>
		public bool ChangeScene(bool isMain, int sceneid)
		{
			if (_scene == sceneid && GameStory.GetController<HomeController>() != null)
				return false;
			_scene = sceneid;
			if (isMain)
				GameStory.StartHome();
			else
				GameStory.StartPlanet();
			return true;
		}
		#endregion

        /// <summary>
        /// Returns null for a profession not yet imported, unlike the profession property.
        /// </summary>
        public PlayerProfession GetProfession(Profession pro)
        {
            PlayerProfession p = null;
            _professionMap.TryGetValue(pro, out p);
            return p;
        }

		/// <summary>
		/// Updates the safe store and raises ResourceChanged with totals that include the star
		/// store. Example: star store 50 and safe 20 set to 30 give (type, 70, 80); a type seen for
		/// the first time is reported from 0 + 50. Setting the same value raises nothing.
		/// </summary>
		public void SetSafeResource(int type, int now)
		{
			var ba = GetStarResource(type);
			var havabe = 0;
			if (!_safeResources.ContainsKey(type))
			{
				_safeResources.Add(type, now);
				if (ResourceChanged != null)
					ResourceChanged(type, havabe + ba, now + ba);
			}
			else
			{
				_safeResources.TryGetValue(type, out havabe);
				if (havabe != now)
				{
					_safeResources[type] = now;
					if (ResourceChanged != null)
						ResourceChanged(type, havabe + ba, now + ba);
				}
			}
		}

		public int GetSafeResource(int type)
		{
			int havabe = 0;
			_safeResources.TryGetValue(type, out havabe);
			return havabe;
		}

		/// <summary>
		/// Same as SetSafeResource with the two stores swapped.
		/// </summary>
		public void SetStarResource(int type, int now)
		{
			var ba = GetSafeResource(type);
			var havabe = 0;
			if (!_starResources.ContainsKey(type))
			{
				_starResources.Add(type, now);
				if (ResourceChanged != null)
					ResourceChanged(type, havabe + ba, now + ba);
			}
			else
			{
				_starResources.TryGetValue(type, out havabe);
				if (havabe != now)
				{
					_starResources[type] = now;
					if (ResourceChanged != null)
						ResourceChanged(type, havabe + ba, now + ba);
				}
			}
		}

		public int GetStarResource(int type)
		{
			var havabe = 0;
			_starResources.TryGetValue(type, out havabe);
			return havabe;
		}

		public int GetResource(int type)
		{
			var havabe = 0;
			_safeResources.TryGetValue(type, out havabe);
			var den = 0;
			_starResources.TryGetValue(type, out den);
			return havabe + den;
		}

		/// <summary>
		/// Type ids 4101 to 4106 share the limit of 4100. Types 301, 305 and 4100 take a configured
		/// limit plus the store bonus from the matching star's science level; without a star of
		/// that type only the configured limit applies. Every other type is effectively unlimited
		/// at int.MaxValue.
		/// </summary>
		public int GetResourceToplimit(int type)
		{
			switch (type)
			{
				case 4101:
				case 4102:
				case 4103:
				case 4104:
				case 4105:
				case 4106:
					//BOSS材料
					type = 4100;
					break;
			}
			int toplimit = 2147483647;
			var star = GetStarByType(type);
			switch (type)
			{
					case 301:
					toplimit = GameData.GetIntPref("金币安全屋上限");
					toplimit = star != null ? toplimit + star.GetScienceLevelData(80010004).goldStore : toplimit;
						break;
					case 305:
					//装备材料
					toplimit = GameData.GetIntPref("装备材料安全屋上限");
					toplimit = star != null ? toplimit + star.GetScienceLevelData(80010006).equipmentMaterialStore : toplimit;
						break;
					case 4100:
					//BOSS收集物
					toplimit = GameData.GetIntPref("Boss材料类安全屋上限");
					toplimit = star != null ? toplimit + star.GetScienceLevelData(80010005).bossMaterialStore : toplimit;
						break;
			}
			return toplimit;
		}

		/// <summary>
		/// Full once the sum of both stores reaches the limit.
		/// </summary>
		public bool CheckResourceFull(int type)
		{
			var ba = GetResource(type);
			var maxCount = GetResourceToplimit(type);
			return ba >= maxCount;
		}

		/// <summary>
		/// Asks the star of type 301, if one exists, to send its status change.
		/// </summary>
		public void UpdataResource()
		{
			var star = GetStarByType(301);
			if (star != null)
				star.SC_SendStatusChange();
		}

		/// <summary>
		/// Returns the colour bits as an int; colours above int.MaxValue come out negative.
		/// </summary>
		public int GetBehaviorColor()
		{
			int type = (int)this._bColor;
			return type;
		}
	}
}
