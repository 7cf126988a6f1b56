/*
 * Represents one soldier type the player owns at a given level, pairing the static SoldierData
 * with the per-level SoldierLevelData looked up from it. Create loads the data by id and yields
 * null for unknown ids, and SC_SetLevel swaps in the new level's data and raises Changed.
 * IsUpgradeable checks the next level's material costs against the main player's items and
 * currencies. Upgrade asks the server for a level-up and applies it locally only when the reply
 * carries error code zero.
 */
using System;
using System.Collections.Generic;
using pelvavio;
using pelvavio.game;

namespace ME.Entity {
    /// <summary>
    /// 玩家士兵
    /// </summary>
    public class PlayerMonster {
        private int _level;
        private SoldierData _data;
        /// <summary>
        /// Cached from _data for _level, so it must be refreshed whenever _level changes, as
        /// SC_SetLevel does, or the two drift apart.
        /// </summary>
        private SoldierLevelData _levelData;
        private PlayerMonster(SoldierData data, int level) {
            _data = data;
            _level = level;
            _levelData = data.GetLevelData(level);
        }
        public event EventHandler Changed;

        public int id {
            get { return _data.id; }
        }
        public int level {
            get { return _level; }
        }
        public SoldierData data {
            get { return _data; }
        }
        public SoldierLevelData levelData {
            get { return _levelData; }
        }

        // 创建 === 
        public static PlayerMonster Create(Player player, int id, int level) {
            SoldierData data = GameData.LoadSoldierData(id);
            // Unknown ids give null rather than a monster, so callers such as
            // PlayerRoster.AddMonster check before storing.
            return data != null ? new PlayerMonster(data, level) : null;
        }

        // SC 
        private void OnChanged() {
            if (Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }
        public void SC_SetLevel(int level) {
            _level = level;
            _levelData = _data.GetLevelData(level);
            OnChanged();
        }
        public bool IsUpgradeable() {
            // Only the next level's costs matter: a monster at its top level, or whose next level
            // has no data or no material list, is reported as not upgradeable.
            if (_data.HasLevel(_level + 1)) {
                SoldierLevelData levelData = _data.GetLevelData(_level + 1);
                if (levelData != null && levelData.upMaterialList != null) {
                    foreach (KeyValuePair<int, int> cost in levelData.upMaterialList) {
                        // A cost key is first tried as an item id, and when no item data exists
                        // the same key is read as an AttrType currency. Example: an item cost with
                        // value 30 needs at least 30 of that item in the main player's inventory.
                        ItemBaseData itemData = GameData.LoadItemBaseData(cost.Key);
                        if (itemData != null) {
                            int count = PlayerManager.mainPlayer.GetItemCount(cost.Key);
                            if (count < cost.Value) {
                                return false;
                            }
                        } else {
                            // Keys that are neither items nor one of these three currencies set no
                            // requirement, so they never block the upgrade.
                            switch ((AttrType)cost.Key) {
                                case AttrType.enmMinValueAssetValue:
                                    if (PlayerManager.mainPlayer.GetInteger("金币数量") < cost.Value) {
                                        return false;
                                    }
                                    break;
                                case AttrType.enmAttrType_Elixir:
                                    if (PlayerManager.mainPlayer.GetInteger("原质数量") < cost.Value) {
                                        return false;
                                    }
                                    break;
                                case AttrType.enmAttrType_Diamonds:
                                    if (PlayerManager.mainPlayer.GetInteger("钻石数量") < cost.Value) {
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                    // Reached only when every cost passed, which includes an empty material list.
                    return true;
                }
            }
            return false;
        }
        public void Upgrade() {
            int sessionId = GameConnection.Send<MessageMonsterLevelUpReq>(new MessageMonsterLevelUpReq { monsterid = id });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp.error_code == 0) {
                    // The new level is _level + 1 as it stands when the reply arrives, and
                    // SC_SetLevel then raises Changed for listeners.
                    SC_SetLevel(_level + 1);
                }
            }, true);
        }
    }
}
