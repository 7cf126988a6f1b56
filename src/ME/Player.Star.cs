/*
 * Keeps the client view of one child star: its identity, level, boss list, production status,
 * stored resources and science levels, filled from server messages by the two SC_Import overloads.
 * Each import mirrors the stored resources onto the main player. It also rebuilds timers that fire
 * when the weakened state should end or when the next unit of production is due, and either timer
 * just asks the server for fresh produce status. Science upgrades go through the server. When a
 * PlayerStarScienceCoolingUpgrade finishes, its OnEnd raises the science level by one and requests
 * the star map again, and its lifecycle events go to both the player and this star's Dispatcher.
 */
using System.Collections.Generic;
using ME.Scene;
using ME.Utils;
using pelvavio;
using pelvavio.game;
using UnityEngine;

namespace ME
{
    namespace Entity
    {
        public class PlayerStar
        {
            /// <summary>
            /// Raised with a null argument after the partial SC_Import has applied the new status
            /// and rebuilt the timers.
            /// </summary>
            public System.EventHandler  statusChangeHandler;
            /// <summary>
            /// Raised after a known science's level changes, before the star map is requested
            /// again.
            /// </summary>
            public System.EventHandler  scienceLevelChangeHandler;

            private Player                      _player;
            /// <summary>
            /// Stored resource amounts per attribute, kept as longs; each entry is also pushed to
            /// the player as an int.
            /// </summary>
            private Dictionary<AttrType, long>  _resourceMap    = new Dictionary<AttrType, long>();
            /// <summary>
            /// Maps science id to current level. Only ids added by the full import can be updated
            /// later, because SC_SetScienceLevel ignores unknown ids.
            /// </summary>
            private Dictionary<int, int>        _techMap        = new Dictionary<int, int>();
            /// <summary>
            /// Single-shot timer for the end of the weakened rest time; it is replaced on every
            /// CreatTimer call.
            /// </summary>
            private Timer                       _weakTimer;
            /// <summary>
            /// Single-shot timer for the next production unit.
            /// </summary>
            private Timer                       _getTimer;
            private Timer                       _goldTimer;
            /// <summary>
            /// Set by SC_UpgradeScience to the science cooling object found on the main player, or
            /// left null when there is none.
            /// </summary>
            private PlayerStarScienceCoolingUpgrade
                                                _cooling;

            public
                PlayerStar()
            {
            }

            public Player
                player
            {
                get
                {
                    return _player;
                }
            }

            public int
                id
            {
                get;
                private set;
            }

            public int
                level
            {
                get;
                private set;
            }

            public string
                sname
            {
                get;
                private set;
            }

            public string
                bMatrix
            {
                get;
                private set;
            }

            public List<int>
                bosses
            {
                get;
                private set;
            }

            public long
                lastProduceTime
            {
                get;
                private set;
            }

            public ClientProduceStatus
                status
            {
                get;
                private set;
            }

            public long
                statusStartTime
            {
                get;
                private set;
            }

            public int
                sceneID
            {
                get;
                private set;
            }

            public StarData
                data
            {
                get;
                private set;
            }

            public StarSceneData
                sceneData
            {
                get;
                private set;
            }

            protected Dispatcher
                _dispatcher = new Dispatcher();

            /// <summary>
            /// Full import. _player is assigned only here, so this must run before the partial
            /// import, SetResourceInfo or the cooling constructor, all of which depend on it.
            /// </summary>
            public void
                SC_Import(ClientChildStarInfo starInfo)
            {
                _player                 = PlayerManager.mainPlayer;
                id                      = (int)starInfo.startype;
                data                    = GameData.LoadStarData(id);
                level                   = (int)starInfo.level;
                sname                   = starInfo.name;
                bMatrix                 = starInfo.led;
                bosses                  = starInfo.boss;
                status                  = starInfo.status;
                statusStartTime         = starInfo.statusstarttime;
                lastProduceTime         = starInfo.laststoretime;
                // Each stored resource goes into the map and to the player. The long value is cast
                // to int for the player without a check, so amounts above int.MaxValue wrap.
                for (int i = 0, imax = starInfo.store.Count; i < imax; ++i)
                {
                    ClientKeyValue kv   = starInfo.store[i];
                    _resourceMap[(AttrType)kv.key]  = kv.value;
                    SetResourceInfo((AttrType)kv.key, (int)kv.value);
                }
                // Science entries add or overwrite levels; ids missing from the message keep their
                // earlier level.
                for (int i = 0, imax = starInfo.science.Count; i < imax; ++i)
                {
                    ClientKeyValue kv   = starInfo.science[i];
                    _techMap[(int)kv.key] = (int)kv.value;
                }
                sceneID                 = (int)starInfo.scence;
                sceneData               = GameData.LoadStarSceneData(sceneID);
                // The timers are built last because they read status, data, statusStartTime,
                // lastProduceTime and _techMap, all set above.
                CreatTimer();
            }

            /// <summary>
            /// Partial import from a produce status reply: it updates status, times and stored
            /// resources only, and leaves id, level, bosses and sciences untouched.
            /// </summary>
            public void
                SC_Import(ClientStarProduceInfo starInfo)
            {
                status                  = starInfo.status;
                statusStartTime         = starInfo.starttime;
                lastProduceTime         = starInfo.laststoretime;
                for (int i = 0, imax = starInfo.store.Count; i < imax; ++i)
                {
                    ClientKeyValue kv   = starInfo.store[i];
                    _resourceMap[(AttrType)kv.key]  = kv.value;
                    SetResourceInfo((AttrType)kv.key, (int)kv.value);
                }
                // The timers are rebuilt before statusChangeHandler runs, so listeners see the new
                // status and schedule together.
                CreatTimer();
                if (statusChangeHandler != null)
                {
                    statusChangeHandler(this, null);
                }
            }

            /// <summary>
            /// 设置Boss.
            /// </summary>
            /// <param name="bosses">星mapid的boss id列表.</param>
            public void
                SetBoss(List<int> bosses)
            {
                // Stores the caller's list itself, not a copy, so the SetBoss overload below
                // writes into that same list.
                this.bosses = bosses;
            }

            /// <summary>
            /// 设置Boss.
            /// </summary>
            /// <param name="bosses">星mapid的battle boss列表.</param>
            public void
                SetBoss(List<PlayerBoss> bosses)
            {
                // Exactly three slots are written, so bosses must already hold at least three
                // entries, and battle bosses past the third are ignored. A slot with no matching
                // battle boss is reset to 0 when it is positive; for example, slots [5, 6, 7] with
                // one battle boss of id 9 become [9, 0, 0].
                for (int i = 0; i < 3; ++i)
                {
                    if (i < bosses.Count)
                    {
                        this.bosses[i]  = bosses[i].id;
                    }
                    else
                    {
                        if (this.bosses[i] > 0)
                        {
                            this.bosses[i]  = 0;
                        }
                    }
                }
            }

            public int
                GetBossID(int index)
            {
                // An out-of-range index returns 0, the same value an emptied slot holds.
                if (index >= 0 && index < bosses.Count)
                {
                    return bosses[index];
                }
                return 0;
            }

            /// <summary>
            /// 判读是否可以任何科技研究.
            /// </summary>
            public bool
                EnoughUpgradeAnyScience()
            {
                // Starts false, so a star with no sciences, or with none it can afford, reports
                // false.
                bool result = false;
                foreach (KeyValuePair<int, int> kv in _techMap)
                {
                    int scoienceID = kv.Key;
                    StarScienceData starScienceData = GameData.LoadStarScienceData(scoienceID);
                    if (starScienceData != null)
                    {
                        int scienceLevel = kv.Value;
                        int maxScienceLevel = starScienceData.MaxScienceLevel;
                        // A science is skipped when it is at its maximum level, or when that
                        // level's needLevel is above the main player's level.
                        if (scienceLevel == maxScienceLevel || starScienceData.GetStarScienceLevelData(scienceLevel).needLevel > PlayerManager.mainPlayer.level)
                        {
                            result = false;
                        }
                        else
                        {
                            // The level data index is one below the stored level; for example,
                            // stored level 3 reads index 2. A missing cost table leaves the cost
                            // at 0, which always counts as affordable.
                            StarScienceLevelData starScienceLevelData   = starScienceData.GetStarScienceLevelData(scienceLevel - 1);
                            int cost    = 0;
                            if (starScienceLevelData.levelUpCostDic != null)
                            {
                                starScienceLevelData.levelUpCostDic.TryGetValue(301, out cost);
                            }
                            int goldResource    = PlayerManager.mainPlayer.GetResource(301);
                            // The loop stops at the first affordable science, so true means at
                            // least one science can be upgraded now.
                            if (goldResource >= cost)
                            {
                                result  = true;
                                break;
                            }
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Unknown ids report level 0.
            /// </summary>
            public int
                GetScienceLevel(int id)
            {
                if (_techMap.ContainsKey(id))
                {
                    return _techMap[id];
                }
                return 0;
            }

            public StarScienceLevelData
                GetScienceLevelData(int id)
            {
                if (_techMap.ContainsKey(id))
                {
                    StarScienceData data    = GameData.LoadStarScienceData(id);
                    // 服务器发消息上来默认是1级  注意下
                    if (data != null)
                    {
                        // Turns the stored level into a data index by subtracting one and clamping
                        // at 0: levels 1 and 0 both read index 0, and level 4 reads index 3.
                        int level   = _techMap[id] - 1 > 0 ? _techMap[id] - 1 : 0;
                        return data.GetStarScienceLevelData(level);
                    }
                }
                return null;
            }

            /// <summary>
            /// Changes only the scene; timers and resources are not recalculated.
            /// </summary>
            public void
                SetScene(int id)
            {
                sceneID     = id;
                sceneData   = GameData.LoadStarSceneData(sceneID);
            }

            public int
                GetProduceSpeed()
            {
                int speed       = 0;
                // Normal status produces at 100 percent, and any other status uses 100 plus
                // downValue. For example, a downValue of -30 gives 70, so a goldProduce of 200
                // yields 200 * 70 / 100 = 140 with integer division.
                int produceRate = status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : 100 + data.downValue;
                // The switch keys on the star's own attribute type and reads the matching
                // science's level data. Any other attribute type, or missing level data, leaves
                // the speed at 0.
                switch (data.attrType)
                {
                    case 301:    // 每小时产出速度金币
                        {
                            StarScienceLevelData    levelData   = GetScienceLevelData(80010001);
                            if (levelData != null)
                            {
                                speed = levelData.goldProduce * produceRate / 100;
                            }
                        }
                        break;
                    case 305:    // 每小时装备材料
                        {
                            StarScienceLevelData    levelData   = GetScienceLevelData(80010003);
                            if (levelData != null)
                            {
                                speed = levelData.equipmentMaterialProduce * produceRate / 100;
                            }
                        }
                        break;
                    case 4100:    // 每小时BOSS材料
                        {
                            StarScienceLevelData    levelData   = GetScienceLevelData(80010002);
                            if (levelData != null)
                            {
                                speed   = levelData.bossMaterialProduce * produceRate / 100;
                            }
                        }
                        break;
                }
                return speed;
            }

            /// <summary>
            /// Coroutine that counts gold one unit at a time. It ends at once when there is no
            /// level data for science 80010001; otherwise it loops forever and yields a float
            /// computed from goldProduce and status on each step.
            /// </summary>
            System.Collections.IEnumerator
                CaluGoldValue()
            {
                long    value   = 0;
                _resourceMap.TryGetValue(AttrType.enmMinValueAssetValue, out value);
                Player  player  = PlayerManager.mainPlayer;
                StarScienceLevelData    speed           = GetScienceLevelData(80010001);
                StarScienceLevelData    max             = GetScienceLevelData(80010004);
                if (speed != null)
                {
                    while (true)
                    {
                        // In Normal status the yielded value is 360000 / goldProduce * 100, for
                        // example 360000 with a goldProduce of 100; in any other status the factor
                        // is downValue instead of 100.
                        yield return 360000f / speed.goldProduce * (status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : data.downValue);
                        // 解决玩家个人资源与可提资源的偏差.
                        int safe    = player.GetSafeResource(301);
                        // The player's safe amount for 301 is topped up first, by one per step,
                        // until it reaches 2000. Only after that does the local count grow, and it
                        // is written back only while it stays within max.goldStore.
                        if (safe < 2000)
                        {
                            player.SetSafeResource(301, safe + 1);
                        }
                        else
                        {
                            value++;
                            if (value <= max.goldStore)
                            {
                                player.SetStarResource(301, (int)value);
                            }
                        }
                    }
                }
            }

            private void
                CreatTimer()
            {
                // The previous weak timer is disabled and released before a new one may be
                // created.
                if (_weakTimer != null)
                {
                    _weakTimer.enabled  = false;
                    _weakTimer          = null;
                }
                if (status == ClientProduceStatus.enmClientProduceStatus_Access)
                {
                    int time = 0;
                    // Remaining rest seconds are downTime hours, minus the time since the status
                    // began, plus one. For example, downTime 2 with 1000 seconds elapsed gives
                    // 7200 - 1000 + 1 = 6201. Once the rest time has passed the result is not
                    // positive, and no timer is made.
                    time = data.downTime * 3600 - (int)(GameTime.seconds - this.statusStartTime) + 1;
                    if (time > 0)
                    {
                        _weakTimer  = GameInstance.CreateTimer("_StarWeak" + id, time, 1, _OnTimerTicked);    // 虚弱times倍数的休息时间.
                    }
                }
                if (_getTimer != null)
                {
                    _getTimer.enabled   = false;
                    _getTimer           = null;
                }
                // 计算获取
                StarScienceLevelData    scienceData     = null;
                StarScienceLevelData    scienceStore    = null;
                // Only sciences 80010003 and 80010002 affect the get timer; any other id leaves
                // secord at 0 and creates nothing.
                foreach (KeyValuePair<int, int> kv in _techMap)
                {
                    int secord  = 0;
                    switch (kv.Key)
                    {
                        case 80010003: // materials
                            {
                                scienceData     = GetScienceLevelData(80010003);
                                scienceStore    = GetScienceLevelData(80010006);
                                if (scienceStore != null)
                                {
                                    int store   = PlayerManager.mainPlayer.GetStarResource(305);
                                    // A full store returns from the whole method, not just this
                                    // case, so sciences later in the dictionary are not examined.
                                    if (store >= scienceStore.equipmentMaterialStore)
                                    {
                                        return;             // 库存已满 不放时间
                                    }
                                }
                                if (scienceData != null)
                                {
                                    // The interval per unit is 36 / produce * rate, since 36 * 100
                                    // = 3600 seconds per hour at the normal rate of 100. For
                                    // example, produce 10 in Normal status gives 360 seconds; with
                                    // 100 seconds since lastProduceTime the delay is 360 - 100 + 1
                                    // = 261.
                                    secord  = (int)(36f / scienceData.equipmentMaterialProduce * (status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : 100 + data.downValue)) - (GameTime.seconds - (int)lastProduceTime) + 1;
                                }
                            }
                            break;
                        case 80010002: // boss
                            {
                                scienceData     = GetScienceLevelData(80010002);
                                scienceStore    = GetScienceLevelData(80010005);
                                bool    full    = true;
                                // The boss store counts as full only when every attribute from
                                // enmAttrType_BossAssetKongJu up to 4106 has reached
                                // bossMaterialStore; missing store data marks it as not full.
                                for (AttrType i = AttrType.enmAttrType_BossAssetKongJu; (int)i <= 4106; ++i)
                                {
                                    int store   = PlayerManager.mainPlayer.GetStarResource((int)i);
                                    if (scienceStore == null || store < scienceStore.bossMaterialStore)
                                    {
                                        full    = false;
                                        break;
                                    }
                                }
                                if (full)
                                {
                                    return;             // 库存已满 不放时间
                                }
                                if (scienceData != null)
                                {
                                    secord  = (int)(36f / scienceData.bossMaterialProduce * (status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : 100 + data.downValue)) - (GameTime.seconds - (int)lastProduceTime) + 1;
                                }
                            }
                            break;
                    }
                    // Each case with a positive delay creates a timer and assigns it to _getTimer.
                    if (secord > 0)
                    {
                        _getTimer       = GameInstance.CreateTimer("_StarGet" + id, secord, 1, _OnTimerTicked);
                    }
                }
            }

            /// <summary>
            /// Both timers share this handler, which only asks the server for this star's produce
            /// status.
            /// </summary>
            private void
                _OnTimerTicked(Timer timer)
            {
                SC_SendStatusChange();
            }

            private void
                SetResourceInfo(AttrType type, int value)
            {
                _player.SetStarResource((int)type, value);
            }

            /// <summary>
            /// Uses data.id, so the star data must have been loaded by the full import first.
            /// </summary>
            public void
                SC_SendStatusChange()
            {
                GameConnection.Send(new MessageGetStarProduceStatusChangeReq()
                {
                    starid  = (uint)data.id
                });
            }

            /// <summary>
            /// Only sends a reset request for this star's data id; no local field changes here.
            /// </summary>
            public void
                SC_ResetStatus()
            {
                GameConnection.Send(new MessageResetStarStateReq()
                {
                    starid  = (uint)data.id
                });
            }

            /// <summary>
            /// Looks for any science cooling object on the main player, and if there are several,
            /// the last one visited is kept. Without one, the upgrade request is sent straight
            /// away.
            /// </summary>
            public void
                SC_UpgradeScience(int scienceID)
            {
                _cooling    = null;
                PlayerManager.mainPlayer.ForeachCoolingObject((cooling) => {
                    PlayerStarScienceCoolingUpgrade c1   = (cooling as PlayerStarScienceCoolingUpgrade);
                    if (c1 != null)
                    {
                        _cooling    = c1;
                    }
                });
                if (_cooling == null)
                {
                    GameConnection.Send(new MessageUpgradeScienceLvReq()
                    {
                        starid      = (uint)data.id,
                        scienceid   = (uint)scienceID
                    });
                }
                else
                {
                    // While a cooling is running, an acceleration request goes first. Only on
                    // error_code 0 is that cooling ended and the upgrade request sent; a failed or
                    // missing reply sends nothing.
                    int session = GameConnection.Send(new MessageAccScienceUpdateReq());
                    GameConnection.RegisterWithSessionID<MessageResponse>(session, (msg) =>
                    {
                        MessageResponse res = (msg as MessageResponse);
                        if (res != null)
                        {
                            if (res.error_code == 0)
                            {
                                // Ending the cooling runs its OnEnd, which raises that science's
                                // level before the new upgrade request is sent.
                                _cooling.End();
                                GameConnection.Send(new MessageUpgradeScienceLvReq()
                                {
                                    starid      = (uint)data.id,
                                    scienceid   = (uint)scienceID
                                });
                            }
                        }
                    });
                }
            }

            /// <summary>
            /// Raises a known science by one, so level 2 becomes 3; unknown ids are ignored.
            /// </summary>
            public void
                SC_SetScienceLevel(int scienceID)
            {
                if (_techMap.ContainsKey(scienceID))
                {
                    SC_SetScienceLevel(scienceID, _techMap[scienceID] + 1);
                }
            }

            public void
                SC_SetScienceLevel(int scienceID, int scienceLevel)
            {
                // 通知其它等级
                if (_techMap.ContainsKey(scienceID))
                {
                    // The new level is stored as given, without comparing it to the old one; then
                    // listeners run and the star map is requested again.
                    _techMap[scienceID] = scienceLevel;
                    if (scienceLevelChangeHandler != null)
                    {
                        scienceLevelChangeHandler(this, null);
                    }
                    GameConnection.Send(new MessageGetStarMapInfoReq());
                }
            }

            /// <summary>
            /// Sends an acceleration request and, on error_code 0, ends every science cooling
            /// object found for this star's known sciences.
            /// </summary>
            public void
                SC_ClearUpgradeScience()
            {
                int session = GameConnection.Send(new MessageAccScienceUpdateReq());
                GameConnection.RegisterWithSessionID<MessageResponse>(session, (msg) =>
                {
                    MessageResponse res = (msg as MessageResponse);
                    if (res != null)
                    {
                        if (res.error_code == 0)
                        {
                            if (_techMap != null)
                            {
                                // The keys are copied first because ending a cooling runs
                                // SC_SetScienceLevel, which writes into _techMap; copying keeps
                                // the loop independent of those writes.
                                List<int> keys      = new List<int>(_techMap.Keys);
                                for (int i = 0, imax = keys.Count; i < imax; ++i)
                                {
                                    PlayerStarScienceCoolingUpgrade cooling = _player.FindStarScienceCoolingUpgrade(this, keys[i]);
                                    if (cooling != null)
                                    {
                                        cooling.End();
                                    }
                                }
                            }
                        }
                    }
                });
            }

            #region // Dispatch management.

            /// <summary>
            /// Passes events straight to this star's dispatcher; the science cooling object uses it
            /// to post UpgradeBegin, UpgradeStop and UpgradeEnd.
            /// </summary>
            public bool
                Dispatch(string eventName, object arg0)
            {
                return _dispatcher.Dispatch(eventName, arg0);
            }

            /// <summary>
            /// isOneShot is passed through to Dispatcher.Add. Register0 takes a parameterless
            /// callback, and Register1 takes one that receives the event argument.
            /// </summary>
            public void
                Register0(string eventName, System.Action func, bool isOneShot = false)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.Add(eventName, func, isOneShot);
                }
            }

            public void
                Register1(string eventName, System.Action<object> func, bool isOneShot = false)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.Add(eventName, func, isOneShot);
                }
            }

            public void
                Unregister0(string eventName, System.Action func)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.Remove(eventName, func);
                }
            }

            public void
                Unregister1(string eventName, System.Action<object> func)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.Remove(eventName, func);
                }
            }

            #endregion // Dispatch management.
        }

        /// <summary>
        /// Tracks one science upgrade on a star. Its lifecycle events go to both the player and the
        /// star, and finishing it raises the stored science level by one.
        /// </summary>
        public class PlayerStarScienceCoolingUpgrade : PlayerCoolingObject
        {
            PlayerStar  _who;
            int         _scienceId;

            /// <summary>
            /// The base constructor reads who.player, which is set only by the full import, so the
            /// star must have been imported first.
            /// </summary>
            public PlayerStarScienceCoolingUpgrade(PlayerStar who, int id)
            :   base(who.player)
            {
                _who        = who;
                _scienceId  = id;
            }

            public PlayerStar
                who
            {
                get
                {
                    return _who;
                }
            }

            public int
                scienceId
            {
                get
                {
                    return _scienceId;
                }
            }

            protected override void
                OnCoolingObjectBegin()
            {
                _player.Dispatch("UpgradeBegin", this);
                _who.Dispatch("UpgradeBegin", this);
            }

            protected override void
                OnCoolingObjectStop()
            {
                _player.Dispatch("UpgradeStop", this);
                _who.Dispatch("UpgradeStop", this);
            }

            protected override void
                OnCoolingObjectEnd()
            {
                _player.Dispatch("UpgradeEnd", this);
                _who.Dispatch("UpgradeEnd", this);
            }

            protected override void
                OnBegin()
            {
            }

            protected override void
                OnStop()
            {
            }

            protected override void
                OnEnd()
            {
                // Uses the one-argument SC_SetScienceLevel, which does nothing if the star has no
                // entry for scienceId.
                _who.SC_SetScienceLevel(scienceId);
            }
        }
    }
}
