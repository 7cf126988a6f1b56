/*
 * Holds the player's monsters and bosses keyed by id, an ordered list of boss ids, and boss
 * upgrade mission state from the server. SC_BossUpgrade installs the mission list, the slot limit
 * and the finished-task list. The mission lookups and checks read those lists, so it must run
 * first. Request methods send a message and register a reply handler that, on success, either
 * changes local state or calls _UpdataUpgradeInfo. That method fetches the missions again, diffs
 * them against the current list and raises the boss event handlers.
 */
using System;
using System.Collections.Generic;
using pelvavio;
using pelvavio.game;

namespace ME.Entity {
    // 士兵大全
    public class PlayerRoster {
        /// <summary>
        /// Raised by SC_OpenBoss after a boss is opened, with the boss as sender.
        /// </summary>
        public EventHandler bossHandler;// 开启
        /// <summary>
        /// Raised by _UpdataUpgradeInfo for each mission newly present in the server's list, with
        /// the mission info as sender.
        /// </summary>
        public EventHandler bossUpgardeStartHandler;// 开始任务
        /// <summary>
        /// Raised for each mission no longer in the server's list, just before it is removed
        /// locally.
        /// </summary>
        public EventHandler bossUpgradeEndHandler;// 结束任务（取消 成功）
        /// <summary>
        /// Raised after each refetch, with the new finished-task list as sender.
        /// </summary>
        public EventHandler bossFinishedHandler;// 领取任务奖励

        private Player _player;
        private Dictionary<int, PlayerMonster> _monsterMap;
        private Dictionary<int, PlayerBoss> _bossMap;
        /// <summary>
        /// Boss ids in the order they were added, unless SetBossQueue replaced the list; only newly
        /// created bosses are appended.
        /// </summary>
        private List<int> _bossQueue;
        /// <summary>
        /// Null until SC_BossUpgrade runs, and the mission lookups below read it without a null
        /// check.
        /// </summary>
        private List<ClientBossMissionInfo> _upgradeInfos;
        /// <summary>
        /// Mission slot limit from the last SC_BossUpgrade, raised by one for each successful
        /// SC_OpenSlot.
        /// </summary>
        private int _maxBossSlot;
        /// <summary>
        /// Finished mission ids used by IsTaskComplete, replaced as a whole on each refetch.
        /// </summary>
        private List<uint> _finishedBossTasks;//数据重复了，用来判断有没有被领取过的

        public PlayerRoster(Player player) {
            _player = player;
            _monsterMap = new Dictionary<int, PlayerMonster>();
            _bossMap = new Dictionary<int, PlayerBoss>();
            _bossQueue = new List<int>();
        }

        public List<int> bossQueue {
            get { return _bossQueue; }
        }
        public int maxBossSlot {
            get { return _maxBossSlot; }
        }

        public void Clear() {
            _monsterMap.Clear();
            _bossMap.Clear();
        }

        /// <summary>
        /// 可能会重复的数据
        /// </summary>
        public void AddMonster(int id, int level) {
            PlayerMonster monster;
            // An id already present keeps its monster and level, and the new level is ignored.
            if (_monsterMap.TryGetValue(id, out monster)) {
                return;
            }
            // Create returns null for ids with no soldier data, and those ids are not stored.
            PlayerMonster newSoldier = PlayerMonster.Create(_player, id, level);
            if (newSoldier != null) {
                _monsterMap[id] = newSoldier;
            }
        }

        public void ForEachMonster(Action<PlayerMonster> cb) {
            foreach (KeyValuePair<int, PlayerMonster> kv in _monsterMap) {
                cb(kv.Value);
            }
        }

        public PlayerMonster GetMonster(int id) {
            PlayerMonster monster = null;
            return _monsterMap.TryGetValue(id, out monster) ? monster : null;
        }

        /// <summary>
        /// 可能会重复的数据
        /// </summary>
        public void AddBoss(int id, int level, int exp) {
            PlayerBoss _boss;
            // Same rule as AddMonster: an existing boss is not updated here, which is what
            // RefreshBoss is for.
            if (_bossMap.TryGetValue(id, out _boss)) {
                return;
            }
            PlayerBoss newBoss = PlayerBoss.Create(_player, id, level,exp);
            if (newBoss != null) {
                _bossMap[id] = newBoss;
                _bossQueue.Add(id);
            }
        }
        /// <summary>
        /// 通过boss传送info信息，没有就有添加boss信息
        /// </summary>
        public void RefreshBoss(int id, int level, int exp) {
            // Creates the boss at the given level and exp when it is missing, otherwise overwrites
            // level and exp on the existing one. The id is appended to _bossQueue only when a boss
            // is newly created.
            PlayerBoss _boss = GetBoss(id);
            if (_boss == null) {
                _boss = PlayerBoss.Create(_player, id, level, exp);
                if (_boss != null) {
                    _bossMap[id] = _boss;
                    _bossQueue.Add(id);
                }
            } else {
                _boss.SC_SetLevel(level);
                _boss.SC_SetExp(exp);
            }
        }

        public void ForEachBoss(Action<PlayerBoss> cb) {
            foreach (KeyValuePair<int, PlayerBoss> kv in _bossMap) {
                cb(kv.Value);
            }
        }

        public ClientBossMissionInfo GetUpgradInfoById(int id) {
            for (int i = 0, l = _upgradeInfos.Count; i < l; i++) {
                if (_upgradeInfos[i].missionid == id)
                    return _upgradeInfos[i];
            }

            return null;
        }

        public ClientBossMissionInfo GetUpgradInfoBySlot(int slotId) {
            for (int i = 0, l = _upgradeInfos.Count; i < l; i++) {
                if (_upgradeInfos[i].missionslotid == slotId)
                    return _upgradeInfos[i];
            }

            return null;
        }

        public ClientBossMissionInfo GetUpgradInfoByBoss(int bossId) {
            for (int i = 0, l = _upgradeInfos.Count; i < l; i++) {
                if (_upgradeInfos[i].monstierid == bossId)
                    return _upgradeInfos[i];
            }

            return null;
        }

        public ClientBossMissionInfo GetUpgradInfoByTime() {
            // Finds the mission with the earliest end time and returns null when there are none.
            // On equal end times the first wins, so end times 500, 300, 300 give the second entry.
            ClientBossMissionInfo fastInfo = null;
            float time = float.MaxValue;
            for (int i = 0, l = _upgradeInfos.Count; i < l; i++) {
                if (_upgradeInfos[i].endtime < time) {
                    time = _upgradeInfos[i].endtime;
                    fastInfo = _upgradeInfos[i];
                }
            }
            return fastInfo;
        }

        public PlayerBoss GetBoss(int id) {
            PlayerBoss boss = null;
            return _bossMap.TryGetValue(id, out boss) ? boss : null;
        }

        public bool IsTaskComplete(uint taskId) {
            // Linear search of the finished list from the last notification or refetch.
            int index = _finishedBossTasks.IndexOf(taskId);
            return index >= 0;
        }

        public bool IsTaskDoing(uint taskId) {
            for(int i =0,j = _upgradeInfos.Count; i < j; i++) {
                if (_upgradeInfos[i].missionid == taskId)
                    return true;
            }
            return false;
        }

        //Task Prof
        public bool IsTaskShow(string condition, int bossId) {
            bool isShow = true;
            PlayerBoss boss = GetBoss(bossId);
            // A boss the player does not own counts as level 0 for the level rules.
            int bossLevel = boss == null ? 0 : boss.level; 
            // A null or empty condition shows the task. Otherwise the condition holds
            // comma-separated key|value pairs, and every recognised rule must hold. Pairs that do
            // not split into exactly two parts are skipped, and so are unknown keys.
            if(!string.IsNullOrEmpty(condition)) {
                string[] rules = condition.Split(',');
                for (int i = 0, j = rules.Length; i < j; i++) {
                    string[] key_value = rules[i].Split('|');
                    if (key_value.Length != 2)
                        continue;
                    int k = ME.Utils.Converter.Parse(key_value[0], 0);
                    int v = ME.Utils.Converter.Parse(key_value[1], 0);
                    switch ((EBossTaskType)k) {
                        case EBossTaskType.LevelEqual: {
                                isShow = bossLevel == (int)v;
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        case EBossTaskType.LevelMore: {
                                // Example: a LevelMore rule with value 5 against a boss at level 4
                                // sets isShow to false and returns at once, so later rules are not
                                // checked.
                                isShow = bossLevel > (int)v;
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        case EBossTaskType.LevelLess: {
                                isShow = bossLevel < (int)v;
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        case EBossTaskType.BossLocked: {
                                PlayerBoss b = GetBoss((int)v);
                                // Shows the task only while the referenced boss is not yet owned.
                                isShow = b == null;
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        case EBossTaskType.PlayerLevel: {
                                int pl = PlayerManager.mainPlayer.level;
                                // Uses the main player's level, not this roster's player.
                                isShow = pl >= v;
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        case EBossTaskType.TaskComplete: {
                                // Requires the referenced task to be in the finished list.
                                isShow = IsTaskComplete((uint)v);
                                if (!isShow)
                                    return isShow;
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            return isShow;
        }
            
        public bool IsBossOnDefend(int bossId) {
            if (GetBoss(bossId) == null)
                return false;
            bool find = false;
            // Searches every star's boss list, but only after the owned-boss check above, which
            // returns false without searching.
            _player.Foreach_Star(delegate(PlayerStar star) {
                for (int i = 0, l = star.bosses.Count; i < l; i++) {
                    if (star.bosses[i] == bossId) {
                        find = true;
                    }
                }
            });
            return find;
        }

        public bool IsBossOnTask(int bossId) {
            for (int i = 0, j = _upgradeInfos.Count; i < j; i++) {
                if ((int)_upgradeInfos[i].monstierid == bossId)
                    return true;
            }
                return false;
        }

        public bool haveEmptySlot() {
            // A slot is free when there are no missions, when the limit exceeds the mission count,
            // or when any mission's end time is already behind GameTime.seconds. Example: a limit
            // of 2 with two missions, one ending at 100 and the clock at 150, gives true.
            if (_upgradeInfos.Count == 0) {
                return true;
            } else if (_maxBossSlot > _upgradeInfos.Count) {
                return true;
            } else {
                for (int i = 0, j = _upgradeInfos.Count; i < j;i++ ) {
                    if (GameTime.seconds > (long)_upgradeInfos[i].endtime) {
                        return true;
                    }
                }
            }

            return false;
        }

        // ---   SC   ---
        public void SC_OpenBoss(int id) {
            int sessionId = GameConnection.Send<MessageOpenNewBossReq>(new MessageOpenNewBossReq { bossid = (uint)id });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    // Adds the boss at level 1 with zero exp; if the boss already exists, AddBoss
                    // leaves it unchanged.
                    AddBoss(id, 1, 0);
                    if (bossHandler != null) {
                        // GetBoss gives null here when the boss data failed to load, so the
                        // handler can receive a null sender.
                        bossHandler(GetBoss(id), EventArgs.Empty);
                    }
                } 
            }, true);
        }
        public void SetBossQueue(List<int> queue) {
            // NOTE: No need to notify server.
            _bossQueue = queue;
        }

        public void SC_BossUpgrade(MessageBossMissionInfoNoti rsp) {
            _upgradeInfos = rsp.bossmission;
            // MissionLen from the notification becomes the slot limit.
            _maxBossSlot = (int)rsp.MissionLen;
            _finishedBossTasks = rsp.finished;
            // Lists missing from the message become empty lists, so later reads can iterate them.
            if (_upgradeInfos == null) {
                _upgradeInfos = new List<ClientBossMissionInfo>();
            }
            if (_finishedBossTasks == null) {
                _finishedBossTasks = new List<uint>();
            }
        }

        public void SC_StartBossTask(uint id) {
            // Returns without sending while GameConnection.IsPending reports an outstanding
            // MessageResponse; the other mission requests use the same guard.
            if (GameConnection.IsPending<MessageResponse>()) {
                return;
            }
            int sessionId = GameConnection.Send<MessageStartBossMission>(new MessageStartBossMission { missionid = id });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    // Success only triggers a refetch, and the mission list changes when that
                    // reply arrives.
                    _UpdataUpgradeInfo();
                }
            }, true);
        }

        public void SC_SpeedUpBossTask(uint id) {
            if (GameConnection.IsPending<MessageResponse>()) {
                return;
            }
             
            int sessionId = GameConnection.Send<MessageAccBossMissionReq>(new MessageAccBossMissionReq { missionid = id });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    _UpdataUpgradeInfo(); 
                }
            }, true);
        }

        public void SC_FinishBossTask(uint id) {
            if (GameConnection.IsPending<MessageResponse>()) {
                return;
            }
            int sessionId = GameConnection.Send<MessageFinishBossMission>(new MessageFinishBossMission { MissionID = id });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    _UpdataUpgradeInfo();
                }
            }, true);
        }
                
        private void _UpdataUpgradeInfo() {
            int sessionId = GameConnection.Send<MessageGetBossMissionInfoReq>(new MessageGetBossMissionInfoReq { });
            GameConnection.RegisterWithSessionID<MessageBossMissionInfoNoti>(sessionId, delegate(object msg) {
                MessageBossMissionInfoNoti rsp = msg as MessageBossMissionInfoNoti;
                if (rsp != null) {
                    //UpdataData
                    List<ClientBossMissionInfo> infos = rsp.bossmission ?? new List<ClientBossMissionInfo>();

                    // i advances only when the mission is kept, because Remove shifts the next
                    // entry into position i.
                    for (int i = 0; i < _upgradeInfos.Count; ) {
                        ClientBossMissionInfo oldInfo = _upgradeInfos[i];
                        bool isExsit = false;
                        for (int j = 0, k = infos.Count; j < k; j++) {
                            if (infos[j].missionid == oldInfo.missionid) {
                                 isExsit = true;
                                break;
                            }
                        }
                        if (!isExsit) {
                            //任务结束
                            if (bossUpgradeEndHandler != null) {
                                bossUpgradeEndHandler(oldInfo, EventArgs.Empty);
                            }
                            _upgradeInfos.Remove(oldInfo);
                        } else {
                            i++;
                        }
                    }
                    //添加新的任务信息
                    for (int i = 0, j = infos.Count; i < j; i++) {
                        ClientBossMissionInfo newInfo = infos[i];
                        bool isExsit = false;
                        for (int m = 0, n = _upgradeInfos.Count; m < n; m++) {
                            if (_upgradeInfos[m].missionid == newInfo.missionid) {
                                isExsit = true;
                                break;
                            }
                        }
                        if (!isExsit) {
                            _upgradeInfos.Add(newInfo);
                            //添加任务
                            if (bossUpgardeStartHandler != null) {
                                bossUpgardeStartHandler(newInfo, EventArgs.Empty);
                            }
                        }
                    }
                    //领取的列表有变化
                    _finishedBossTasks.Clear();
                    // The old list is cleared first and then replaced by the reply's list, or by
                    // an empty list when the reply has none.
                    _finishedBossTasks = rsp.finished ?? new List<uint>();
                    if (bossFinishedHandler != null) {
                        bossFinishedHandler(_finishedBossTasks, EventArgs.Empty);
                    }
                }
            }, true);
        }

        public void SC_OpenSlot() {
            if (GameConnection.IsPending<MessageResponse>()) {
                return;
            }

            int sessionId = GameConnection.Send<MessageBuyBossMissionSlot>(new MessageBuyBossMissionSlot {  });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    // The slot limit is raised locally on success rather than fetched again.
                    _maxBossSlot++;
                }
            }, true);
        }

        public void SC_QuickBossTask(int taskId) {
            if (GameConnection.IsPending<MessageResponse>()) {
                return;
            }

            int sessionId = GameConnection.Send<MessageTuhaoFinishBossMission>(new MessageTuhaoFinishBossMission { missionid = taskId});
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    // Success fetches the mission list again, as a normal finish does.
                    _UpdataUpgradeInfo();
                }
            }, true);
        }
    }
}
