/*
 * Keeps one profession's equipment and spell slots for a player. Equipment sits in a list that
 * allows at most one item per equip part. Each add or remove made while this profession is the
 * player's current one is also pushed to the main soldier, and the soldier call's result becomes
 * the method's result. Spell slots are appended as they are received and found by their slot index
 * or by their id, with a separate special slot kept outside the list.
 */
using System.Collections.Generic;
using pelvavio;
using pelvavio.game;

namespace ME.Entity {

	public class PlayerProfession {
		private Player _player;
		private Profession _professionType;
		private List<PlayerEquip> _equips;
		private List<PlayerSpellSlot> _spellSlots;
		private PlayerSpellSlot _specialSlot;

		public PlayerProfession(Player player, Profession professionType) {
			_player = player;
			_professionType = professionType;
			_equips = new List<PlayerEquip>();
			_spellSlots = new List<PlayerSpellSlot>();
		}
        public PlayerSpellSlot specialSlot {
            get { return _specialSlot; }
        }

		//  技能位置的管理
		internal void SC_AddSpellSlot(int index, int skillid) {
			// There is no duplicate check: adding the same index twice keeps both slots, and
			// GetSpellSlot then returns the first.
			_spellSlots.Add(PlayerSpellSlot.Create(_player, index, skillid));
		}

		/// <summary>
		/// 获取技能数量
		/// </summary>
		public int SpellCount {
			get { return _spellSlots.Count; }
		}

		/// <summary>
		/// 获取当前一个技能位置的信息
		/// </summary>
		/// <returns>The spell slot.</returns>
		/// <param name="index">Index.</param>
		public PlayerSpellSlot GetSpellSlot(int index) {
			// Matches the slot's own index field, not its position in the list.
			for (int i = 0, count = _spellSlots.Count; i < count; ++ i) {
				PlayerSpellSlot spellSlot = _spellSlots[i];
				if (spellSlot.index == index) {
					return spellSlot;
				} else {
					continue;
				}
			}
			return null;
		}

		/// <summary>
		/// 根据id寻找技能
		/// </summary>
		/// <returns>The spell slot by id.</returns>
		/// <param name="id">Identifier.</param>
		public PlayerSpellSlot FindSpellSlotById(int id) {
			for (int i = _spellSlots.Count, j = 0; j < i; ++ j) {
				PlayerSpellSlot spellSlot = _spellSlots[j];
				if (spellSlot.id == id) {
					return spellSlot;
				}
			}
			return null;
		}

		internal void SC_AddSpecialSlot(int index, int skillid) {
			// Replaces any earlier special slot.
			_specialSlot = PlayerSpellSlot.Create(_player, index, skillid);
		}

        // ---   Equip   ---
        internal bool SC_AddEquip(ClientItemInfo info) {
            // Rejects items with no equip data and items whose unique id is already held, then
            // builds the equip and hands it to the part check in the other overload.
            EquipData data = GameData.LoadEquipData(info.item_id);
            if (data == null) {
                return false;
            }
            PlayerEquip old = GetEquipByGuid(info.unique_id);
            if (old != null) {
                return false;
            }
            PlayerEquip newEquip = PlayerEquip.Create(info, data);
            return SC_AddEquip(newEquip);
        }
        internal bool SC_AddEquip(PlayerEquip equip) {
            if (equip == null) {
                return false;
            }
            // Each equip part holds one item, so a second equip for an occupied part is refused
            // and logged, even when it is a different item.
            for (int i = 0, count = _equips.Count; i < count; ++ i) {
                PlayerEquip tmp = _equips[i];
                if (tmp.data.part == equip.part) {
                    GameLog.Verbose(ELogCat.Equip, "对应位置已有装备: " + tmp.data.name + " guid: " + tmp.guid);
                    return false;
                }
            }
            // The equip is stored before the soldier is updated, so it stays in the list whatever
            // SC_ReplaceEquip returns.
            _equips.Add(equip);
			if (_professionType == _player.professionType) {
				// 加给当前的 Soldier
				return _player.GetMainSoldier().SC_ReplaceEquip(equip.data.part, equip);
			}
            return true;
        }
        internal bool SC_AddOtherPlayerEquip(PlayerEquip equip) {
            if (equip == null) {
                return false;
            }
            for (int i = 0, count = _equips.Count; i < count; ++ i) {
                PlayerEquip tmp = _equips[i];
                if (tmp.data.part == equip.part) {
                    GameLog.Verbose(ELogCat.Equip, "对应位置已有装备: " + tmp.data.name + " guid: " + tmp.guid);
                    return false;
                }
            }
            _equips.Add(equip);
            if (_professionType == _player.professionType) {
                // Same part rule as SC_AddEquip, but the main soldier receives the equip through
                // SC_ImportOtherPlayerEquip instead of SC_ReplaceEquip.
                return _player.GetMainSoldier().SC_ImportOtherPlayerEquip(equip.data.part, equip);
            }
            return true;
        }
        internal bool SC_RemoveEquip(EEquipPart part) {
            for (int i = 0, count = _equips.Count; i < count; ++ i) {
                PlayerEquip equip = _equips[i];
                if (equip.data.part == part) {
                    // Returning right after Remove keeps the loop from running on a list that has
                    // just shrunk.
                    _equips.Remove(equip);
					if (_professionType == _player.professionType) {
						// Passing null clears that part on the main soldier.
						return _player.GetMainSoldier().SC_ReplaceEquip(equip.data.part, null);
					}
					return true;
				}
            }
            GameLog.Verbose(ELogCat.Equip, part + "位置没有装备");
            return false; 
        }
        public int GetEquipCount() {
            return _equips.Count;
        }
        public PlayerEquip GetEquipByIndex(int index) {
            // Index is the position in the list, which follows insertion order; an index out of
            // range gives null.
            return (index < 0 || index >= _equips.Count) ? null : _equips[index];
        }
        public PlayerEquip GetEquipByGuid(long guid) {
            for (int i = _equips.Count, j = 0; j < i; j++) {
                PlayerEquip equip = _equips[j];
                if (equip != null && equip.guid == guid) {
                    return equip;
                }
            }
            return null;
        }
        public PlayerEquip GetEquipByPart(EEquipPart part) {
            for (int i = _equips.Count, j = 0; j < i; j++) {
                PlayerEquip equip = _equips[j];
                if (equip != null && equip.part == part) {
                    return equip;
                }
            }
            return null;
        }
	}

}
