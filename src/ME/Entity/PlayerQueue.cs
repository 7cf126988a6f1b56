/*
 * Tracks a queue of three slots, each holding a current monster type and count plus a saved type
 * and count. Clear empties every slot's current count but keeps the saved values, so Restore can
 * put them back. The flag passed to OnChanged tells listeners whether such a restore is possible.
 * Save sends the chosen soldiers to the server and, on success, writes them into the slots through
 * their id and count setters, which update both current and saved values and raise Changed again.
 */
using System;
using System.Collections.Generic;
using pelvavio;

namespace ME.Entity {
    /// <summary>
    /// 队伍管理
    /// </summary>
    public class PlayerQueue {
        public const int QueueSize = 3;

        public event EventHandler Changed;
        /// <summary>
        /// Slot i always sits at array index i, and the constructor fills every entry, so
        /// GetQueueSlot never returns null for a valid index.
        /// </summary>
        private PlayerQueueSlot[] _slots = new PlayerQueueSlot[QueueSize];
        private bool _isSavedAvailable;

        public PlayerQueue() {
            for (int i = 0, count = _slots.Length; i < count; ++ i) {
                _slots[i] = new PlayerQueueSlot(this, i);
            }
        }
        public PlayerQueueSlot GetQueueSlot(int index) {
            return (index < 0 || index >= _slots.Length) ? null : _slots[index];
        }
        public int capacity {
            get { return 20; }
        }
        public int used {
            get { return 0; }
        }
        public bool IsEmpty() {
            for (int i = 0, count = _slots.Length; i < count; ++ i) {
                // Looks at current counts only, so a cleared queue reads as empty even while saved
                // monsters remain.
                if (_slots[i].count > 0) {
                    return false;
                }
            }
            return true;
        }

        // === Action ===
        public void OnChanged(bool isSavedAvailable) {
            _isSavedAvailable = isSavedAvailable;
            if (Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }
        public bool IsSavedAvailable() {
            return _isSavedAvailable;
        }
        public void Clear() {
            bool canSaved = false;
            for (int i = 0, count = _slots.Length; i < count; ++ i) {
                PlayerQueueSlot slot = _slots[i];
                int typeId = 0;
                int typeCount = 0;
                // Clear_Internal zeroes only the current count, so the saved type and count read
                // next still describe what was there before.
                slot.Clear_Internal();
                slot.GetSavedMonster(out typeId, out typeCount);
                if (!canSaved) {
                    // One slot with a saved type and a nonzero saved count is enough to mark the
                    // queue restorable.
                    if (typeId != 0 && typeCount != 0) {
                        canSaved = true;
                    }
                }
            }
            OnChanged(canSaved);
        }
        public bool Restore() {
            for (int i = 0, count = _slots.Length; i < count; ++ i) {
                _slots[i].Restore_Internal();
            }
            // After a restore nothing is left to restore, so listeners get false.
            OnChanged(false);
            return true;
        }
        public void Save(long capsuleGuid, List<ClientKeyValue> soldiers) {
            // More soldiers than slots are refused without sending anything, while fewer leave the
            // remaining slots untouched.
            if (soldiers.Count > _slots.Length) {
                return;
            }
            int sessionID = GameConnection.Send<pelvavio.game.MessageDefendCapsuleMonsterReq>(new pelvavio.game.MessageDefendCapsuleMonsterReq {
                buildindex = capsuleGuid, defendmonster = soldiers
            });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp.error_code == 0) {
                    // set setup
                    for (int i = 0, count = soldiers.Count; i < count; ++ i) {
                        // Example: a slot with id 0 and count 0 given key 5 and value 3 first goes
                        // through the id setter, which sets both ids to 5 and both counts to 1.
                        // The count setter then raises both counts to 3. With value 1 the count
                        // setter does nothing, because the count is already 1.
                        _slots[i].id = (int)soldiers[i].key;
                        _slots[i].count = (int)soldiers[i].value;
                    }
                }
            }, true);
        }
    } // class PlayerQueue

    /// <summary>
    /// 队伍
    /// </summary>
    public class PlayerQueueSlot {
        private PlayerQueue _queue;
        /// <summary>
        /// Stored as a byte, and the queue constructor only passes 0 to QueueSize - 1.
        /// </summary>
        private byte _index;
        // === Player ===
        private int _currId;
        private int _currCount;
        private int _saveId;
        private int _saveCount;

        public PlayerQueueSlot(PlayerQueue queue, int index) {
            _queue = queue;
            _index = (byte)index;
        }
        public int id {
            get { return _currId; }
            set {
                // Setters act only on a real change, and they then write through to the saved
                // values as well.
                if (_currId != value) {
                    OnTypeChanging(value);
                }
            }
        }
        public int count {
            get { return _currCount; }
            set {
                if (_currCount != value) {
                    OnCountChanging(value);
                }
            }
        }
        public byte index {
            get { return _index; }
        }
        public void Restore_Internal() {
            _currId = _saveId;
            _currCount = _saveCount;
        }
        public void Clear_Internal() {
            _currCount = 0;
        }
        public void GetSavedMonster(out int typeId, out int count) {
            typeId = _saveId;
            count = _saveCount;
        }
        public bool IsModified() {
            // True for a slot that was cleared: its type still matches the saved type, its current
            // count is zero, and a saved count exists.
            return _currId != 0 && _currId == _saveId && _currCount == 0 && _saveCount != 0;
        }

        // === CS ===
        private void OnTypeChanging(int value_id) {
            SC_TypeChange(value_id, true);
            _queue.OnChanged(false);
        }
        private void OnCountChanging(int value_count) {
            SC_CountChange(value_count);
            _queue.OnChanged(false);
        }
        private void _SC_IncForTypeChange(int value_id) {
            // local branch
            if (GameConnection.IsOffline()) {
                SC_TypeChange(value_id, true);
                _queue.OnChanged(false);
                return;
            }
        }
        // === SC ===
        private void SC_TypeChange(int value_id, bool bSucc) {
            _currId = value_id;
            _saveId = value_id;
            // Choosing a nonzero type starts its count at 1, while a zero type or a failed change
            // resets both counts to 0.
            if (_currId != 0 && bSucc) {
                _currCount = _saveCount = 1;
            } else {
                _currCount = _saveCount = 0;
            }
        }
        private void SC_CountChange(int value_count) {
            _currCount = value_count;
            _saveCount = value_count;
        }

        /// <summary>
        /// 设置出兵队伍
        /// </summary>
        public void SC_SetupEmploy(int value_id, int value_count) {
            _currId = _saveId = value_id;
            _currCount = _saveCount = value_count;
        }
        /// <summary>
        /// 设置防御队伍
        /// </summary>
        public void SC_SetupSave(int value_id, int value_count) {
            // Unlike SC_SetupEmploy, the current count starts at 0, so the slot reads as cleared
            // with the saved monster available for Restore.
            _currId = value_id;
            _saveId = value_id;
            _saveCount = value_count;
            _currCount = 0;
        }
        public override string ToString() {
            // Shows the current id:count followed by the saved id:count in parentheses.
            return string.Format("{0}:{1} ({2}:{3})", _currId, _currCount, _saveId, _saveCount);
        }
    }
}
