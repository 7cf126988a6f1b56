/*
 * Runs one skirmish battle against a matched remote player, from matching through the fight to
 * reporting the result to the server. MatchPlayer and OnSceneLoaded both go through _OnMatched,
 * which resets per-battle drop state and, once the scene is Loaded or Prepare, hands the enemy's
 * soldiers, resources and home to _enemyPlayer. After that, the scene's StateChanged event drives
 * the flow: Run sets up the star and time tasks, Harvest starts the timed loot phase, and End
 * computes cup changes and sends the digest and timeline. Soldier deaths spawn loot piles, and
 * picking them up moves entries from the dropped lists into the collected lists that the end
 * request carries. Events from the CreateEvent overloads are written into _report with a scene
 * timestamp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ME.Scene;
using pelvavio;
using pelvavio.battle;
using ME;

namespace ME.Entity
{
    public class SkirmishSession : Session
    {
        /// <summary>
        /// Progress of matching and confirmation; isFinding and isMatched read it, and a Failed
        /// value makes _OnMatched send the player home.
        /// </summary>
        private ESkirmishStage _stage;

        /// <summary>
        /// Writer made in Awake; it holds the event timeline and the digest, and is saved and added
        /// to PlayerManager once the server confirms the result.
        /// </summary>
        private SkirmishReport _report;

        /// <summary>
        /// Digest taken from _report in Awake, so edits made here land in the report that is later
        /// saved.
        /// </summary>
        private ClientBattleDigest _digest;

        /// <summary>
        /// Number of enemy boss entries with a positive id, counted when the scene runs; it sets
        /// the star target and scales the end-of-battle loot.
        /// </summary>
        private int _bossCount;

        /// <summary>
        /// Raised by _OnMatched after the enemy has been loaded into the scene; it is not raised
        /// when matching fails.
        /// </summary>
        public event System.EventHandler Matched;
        /// <summary>
        /// Raised only after the server's end notification has been applied and the report saved.
        /// </summary>
        public event System.EventHandler Resulted;

		//掉落物list
		private List<ClientKeyValue> _dropList = new List<ClientKeyValue>();
		/// <summary>
		/// Loot piles the player has picked up; _OnMatched clears it and the end request sends it
		/// as collected loot.
		/// </summary>
		private List<ClientKeyValue> _getList = new List<ClientKeyValue>();

		/// <summary>
		/// Equipment entries dropped so far, queued under the key from DropEquip; a pickup takes
		/// the first entry queued under the drop's attribute type.
		/// </summary>
		private Dictionary<int,List<ClientKeyValue>> _dropEquipDic = new Dictionary<int, List<ClientKeyValue>>();
		/// <summary>
		/// Equipment entries picked up, sent with the end request.
		/// </summary>
		private List<ClientKeyValue> _getEquipList = new List<ClientKeyValue>();
		/// <summary>
		/// Effect id playing on each equipment dropper, so the effect can be stopped when that
		/// dropper is picked up.
		/// </summary>
		private Dictionary<PlanetSoldier, int> _equipFxIdDic = new Dictionary<PlanetSoldier, int>();


		/// <summary>
		/// Filled from the server's end notification with loot, asset and equipment changes;
		/// cleared at the start of each match.
		/// </summary>
		public List<ClientKeyValue> changeResources = new List<ClientKeyValue>();
		/// <summary>
		/// Set when a Leader death drops a book fragment, so it drops at most once from a Leader.
		/// </summary>
		private bool _bookFragDropped;
		/// <summary>
		/// Total fragments credited from picked-up book drops, sent with the end request.
		/// </summary>
		private int  _bookFragCount;

		/// <summary>
		/// Cup change reported by the server, which replaces the local estimate made at End.
		/// </summary>
		public int changeCups;
		/// <summary>
		/// Reset to 0 at each match and sent as the scene fragment count when the battle ends.
		/// </summary>
		public int fragCount;

        public SkirmishSession()
        {

        }

        public bool isFinding { get { return _stage == ESkirmishStage.Finding; } }

        public bool isMatched { get { return _stage == ESkirmishStage.Finded; } }
		public int  bookFragCount{get{return _bookFragCount;}}

        public override string GetRootGUI()
        {
            return "战斗界面";
        }

        protected override void Awake()
        {
			// The digest must be taken after the report exists; the dead list is set up here so
			// AddToDeadList can use it without a null check.
			_report = SkirmishReport.CreateWriter();
            _digest = _report.GetDigest();
            _digest.deadlist = new List<long>();
            base.Awake();
        }

        public int GetEnemyCharId()
        {
            // Needs _digest.enemy, which _OnMatched fills only once the scene is loaded and the
            // match was found.
            return _digest.enemy.charid;
        }
		
        public void SetupBattleId(long battleId)
        {
            _digest.battleid = battleId;
        }

        public void MatchPlayer()
        {
            // Reads the detail already held on the main player; no request is sent here.
            ClientBattlePlayer _enemy = PlayerManager.mainPlayer.skirmish.detail;
            if (_enemy == null)
            {
                _stage = ESkirmishStage.Failed;
                _OnMatched();
                return;
            }

            // The enemy is imported before _stage changes so _OnMatched sees a loaded enemy
            // whenever the stage is Finded.
            _enemyPlayer.ImportRemotePlayer(_enemy);
            _stage = ESkirmishStage.Finded;

            _OnMatched();
        }

        public bool Revenge(SkirmishReport report)
        {
            return false;
        }

        public bool Next()
        {
            return true;
        }
        
        /// <summary>
        /// Called twice in a normal flow: from MatchPlayer, and from OnSceneLoaded. When _data is
        /// still null, the first call only loads the enemy's scene. The later call, with the scene
        /// Loaded or Prepare, does the setup. Each call clears all per-battle loot state first, so
        /// nothing from an earlier match carries over.
        /// </summary>
        private void _OnMatched()
        {
            if (_stage == ESkirmishStage.Failed)
            {
                GameStory.StartHome();
                return;
            }
            
            fragCount = 0;

            _bookFragDropped = false;

            _bookFragCount = 0;
            _getList.Clear();
            _dropList.Clear();
            _dropEquipDic.Clear();
            _getEquipList.Clear();
            _equipFxIdDic.Clear();
            changeResources.Clear();

            if (_scene != null)
            {
                // No scene data yet: load the enemy's scene and stop; the setup below runs when
                // OnSceneLoaded calls this method again.
                if (_data == null)
                {
                    if (_stage == ESkirmishStage.Finded)
                    {
                        _data = GameData.LoadSceneData(_enemyPlayer.sceneId);
                        _scene.Load(_data);
                    }
                    return;
                }

                if (_scene.state == ME.Scene.EBattleState.Loaded || _scene.state == ME.Scene.EBattleState.Prepare)
                {
                    if (_stage == ESkirmishStage.Finded)
                    {
                        // Clears the enemy before the templates are copied into the digest, so the
                        // digest records the self and enemy templates as they are at the start of
                        // the battle.
                        _enemyPlayer.Clear();

                        _digest.self = _localPlayer.template;
                        _digest.enemy = _enemyPlayer.template;

                        _enemyPlayer.Focus();

                         // Soldiers with ids 21, 22 and 23 in the loaded scene are handed to the
                         // enemy player.
                         _scene.ForEachSoldier_unsafe(delegate(PlanetSoldier soldier) 
                         { 
                             if (soldier.id == 21 || soldier.id == 22 || soldier.id == 23)
                             {
                                 soldier.SetPlayer(_enemyPlayer);
                             }
                         });                 

                        //玩家出兵直接从服务器取回来
                        List<int> groups = _digest.enemy.groupid;
                        // With no stored groups, a random set is used at once for loading. It is
                        // saved on the server, and copied into the digest only if the server
                        // answers with error code 0.
                        if (groups == null || groups.Count <=0)
                        {
                            groups = RandomResourcePlanetSoldierGroups();//默认随机的出兵
                            int guid = GameConnection.Send(new MessageSendSaveEnemySoldierGroupReq { charid = _digest.enemy.charid, groupid = groups});
                            GameConnection.RegisterWithSessionID<MessageResponse>(guid, delegate(object msg)
                            {
                                var rsp = msg as MessageResponse;
								if (rsp != null && rsp.error_code == 0)
								{
									_digest.enemy.groupid = groups;
								}
                            });

                        }

                        // The enemy's home is loaded only when both the brief and its star data
                        // are found; the soldier groups and local fragment soldiers below are
                        // loaded either way.
                        ClientEnemyBrief brief = PlayerManager.mainPlayer.skirmish.GetEnemyById(_enemyPlayer.guid);
						if (brief!=null)
						{
							StarData starData =  GameData.LoadStarData(brief.starid);
							if (starData!=null)
							{
								LoadResourcePlanetHome(_enemyPlayer,starData.attrType);
							}

						}
						LoadResourcePlanetSoldier(_enemyPlayer,groups);

                        LoadFragSoldier(_localPlayer);

                        if (Matched != null)
                        {
                            Matched(this, System.EventArgs.Empty);
                        }
                        return;
                    }
                }

                // Reached when the scene exists but is in neither Loaded nor Prepare, or when the
                // stage is not Finded.
                Debug.LogWarningFormat("SkirmishSession.stage {0} {1}", _stage, _scene.state);
            }
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();

            // The local player's prototype must be set before the controller is created and before
            // any scene state changes arrive.
            _localPlayer.SetPrototype(PlayerManager.mainPlayer);

            // StateChanged drives every later phase of the battle through _scene_StateChanged.
            _scene.RegisterEvt("StateChanged", _scene_StateChanged, false);
			_scene.RegisterEvt("MainSoldierPut", OnMainSoldierPut, true);


            CreateController<SkirmishController>();
        }

        /// <summary>
        /// Order matters: _OnMatched fills the enemy template that CreateBosses reads, and bosses
        /// are created before the scene is prepared and the LEDs are attached.
        /// </summary>
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            _OnMatched();

            CreateBosses();
            _scene.Prepare();
            _scene._AttachLedHolder();
            _scene._AttachLed();
        }
        
        /// <summary>
        /// Returns without change when the enemy has no bosses. Otherwise it passes the first three
        /// boss entries to the scene, activates the first one, and puts name tags on every creature
        /// soldier that has a category.
        /// </summary>
        protected void CreateBosses()
        {
            if (_enemyPlayer.template.bosses ==null || _enemyPlayer.template.bosses.Count <=0)
            {
                return;
            }

            var bosses = _enemyPlayer.template.bosses;
			_scene._CreateBoss(bosses[0].boss,bosses[0].level,bosses[1].boss,bosses[1].level,bosses[2].boss,bosses[2].level);
            _scene._ActivateFirst();

            _scene.ForEachSoldier_unsafe(delegate(PlanetSoldier soldier) {
                if(soldier.type == ESoldierType.Creature && soldier.cat != ESoldierCat.None)
                {
                    var nameObj = PlanetSoldierName.Setup(soldier);
                    nameObj.available = true;
                }
            });
        }

		/// <summary>
		/// Hides the name tag of every enemy soldier that has one, once the player puts down the
		/// main soldier.
		/// </summary>
		void OnMainSoldierPut(object sender)
		{
			//放置主兵后隐藏敌方所有假象
			_enemyPlayer.ForEachSoldier(soldier =>
				{
					PlanetSoldierName name = soldier.GetName() ;
					if(name!=null)
					{
						name.available = false;
					}
				});
		}
        
        /// <summary>
        /// Sets up the win conditions when the fight starts. If no boss has a positive id, the star
        /// task has a target of 0 and the scene ends into harvest after 2 seconds. Otherwise
        /// killing every boss reaches the star target and moves to harvest, a timer asks for stars,
        /// each boss death adds a star, and the hero's death loses.
        /// </summary>
        private void _OnSceneRun()
        {
            _bossCount = 0;

            for (int i = 0, j = _enemyPlayer.template.bosses == null ? 0 : _enemyPlayer.template.bosses.Count; i < j; ++i)
            {
                if (_enemyPlayer.template.bosses[i].boss > 0)
                {
                    ++_bossCount;
                }
            }

            if (_bossCount == 0)
            {
                _scene.End(EBattleResult.ToHarvest, 2.0f);
            }

            _scene.SetGStar(_bossCount);

            _scene.AddTask(new PlanetTask(ETaskType.Stars, EBattleResult.ToHarvest, ETaskHint.None, 0, 0, _bossCount));
            _scene.AddTask(new PlanetTask(ETaskType.Time, EBattleResult.AskStars, ETaskHint.None, GameData.GetIntPref("PVP时间") , 0, 1));
            _scene.AddTask(new PlanetTask(ETaskType.EnemyBossDie, EBattleResult.AddStar, ETaskHint.Hidden | ETaskHint.Repeat));
            _scene.AddTask(new PlanetTask(ETaskType.HeroDie, EBattleResult.Lose, ETaskHint.Hidden));
            _scene.RegisterEvt("OnTaskAchieved", _taskAchieved, false);
        }

        /// <summary>
        /// Marks the digest when a task of type EnemyHeroDie is achieved; other task types are
        /// ignored.
        /// </summary>
        private void _taskAchieved(object sender, object task_obj)
        {
            var task = task_obj as ME.Scene.PlanetTask;
            if (task != null)
            {
                switch (task.type)
                {
                    case ETaskType.EnemyHeroDie:
                        {
                            _digest.herodead = true;
                            break;
                        }
                    default: break;
                }
            }
        }
        
        private void _scene_StateChanged(object sender)
        {
            if (_scene != null)
            {
                switch (_scene.state)
                {
                    case ME.Scene.EBattleState.Ready:
                        {
                            _stage = ESkirmishStage.Confirmed;
                            break;
                        }
                    case ME.Scene.EBattleState.Run:
                        {
                            _OnSceneRun();
                            break;
                        }
                    case ME.Scene.EBattleState.Harvest:
                        {
                            _scene.ClearTasks();
                            // The time task takes an absolute scene time, so the harvest length
                            // pref is added to the current scene time.
                            _scene.AddTask(new PlanetTask(ETaskType.Time, EBattleResult.Win, ETaskHint.None, (int)_scene.now + GameData.GetIntPref("收获时间"), 0, 1));
                            //主兵死亡buff
                            var mainSoldier = _controller.GetMainSoldier();
                            if (mainSoldier != null)
                            {
                                // Buff 19 is applied to the main soldier, if one exists, when
                                // harvest begins.
                                mainSoldier.CreateBuff(19, mainSoldier);
                            }

                            _HomeExplosion();
                            StartCoroutine(_SoldierExplosion());
                            break;
                        }
                    case ME.Scene.EBattleState.End:
                        {
                            _digest.stars = _scene.stars;
                            _digest.win = _scene.result == ME.Scene.EBattleResult.Win;
                            _digest.start_time = GameTime.seconds;
                            _digest.time = (int)_scene.realtime;

							// Elo-style rating update with K = 40 on the two cup counts. For
							// example, with self 1200 and enemy 1000: expectA = 1/(1+10^-0.5) ≈
							// 0.76, so winA = floor(9.6) = 9 and loseA = floor(-30.4) = -31;
							// expectB ≈ 0.24, so winB = 30 and loseB = -10. Flooring makes losses
							// round away from zero.
							int scoreA = _digest.self.cups;
							int scoreB = _digest.enemy.cups;
							int kfactor = 40;	
							float expectA = 1.0f / (1.0f+ Mathf.Pow(10, (scoreB - scoreA) / 400.0f));						
							int winA = Mathf.FloorToInt(kfactor*(1f-expectA)*1f);
							int loseA = Mathf.FloorToInt(kfactor * (0f - expectA));						
							float expectB = 1.0f / (1.0f + Mathf.Pow(10, (scoreA - scoreB) / 400.0f));							
							int winB = Mathf.FloorToInt(kfactor*(1f - expectB));							
							int loseB = Mathf.FloorToInt(kfactor * (0f - expectB)*1f);


							// Any result other than Win, including results other than Lose, is
							// scored as a loss for self.
							if (_scene.result == EBattleResult.Win)
							{
								_digest.self.changecups = winA;
								_digest.enemy.changecups = loseB;
							}
							else
							{
								_digest.self.changecups = loseA;
								_digest.enemy.changecups = winB;
							}

                            byte[] content = _report.GetTimeline();
							// Sends the digest, the recorded timeline, the picked-up loot and
							// equipment, and the fragment counts in one request.
							int guid = GameConnection.Send(new MessageAttackEndReq { digest =_digest ,content = content,scenefragment = fragCount,harry = _getList,novelfragment = _bookFragCount,equip = _getEquipList});


                            // Two handlers are registered on the same request id: this one only
                            // logs a failed response, while the notification handler below applies
                            // the result.
                            GameConnection.RegisterWithSessionID<MessageResponse>(guid, delegate(object msg)
                            {
                                var rsp = msg as MessageResponse;
                                if (rsp.error_code != 0)
                                {
                                    _Print("fail to end battle");
                                }
                            });
                            GameConnection.RegisterWithSessionID<MessageAttackEndNoti>(guid, delegate(object msg) 
                            {
                                MessageAttackEndNoti noti = msg as MessageAttackEndNoti;
                                if (noti != null)
                                {

									// The server's cup change replaces the local estimate in the
									// report, and the same value is added to the stored cup total.
									// The daily best is raised only when the new total is higher.
									changeCups = noti.changecups;

                                    int nCups = PlayerManager.mainPlayer.properties.GetInteger("杯数");
                                    int nTodayMaxCups = PlayerManager.mainPlayer.properties.GetInteger("今日最高杯数");
									nCups += changeCups;
                                    PlayerManager.mainPlayer.properties.SetInteger("杯数", nCups);

                                    if (nCups > nTodayMaxCups)
                                    {
                                        PlayerManager.mainPlayer.properties.SetInteger("今日最高杯数", nCups);
                                    }

									changeResources.AddRange(noti.harry);
									changeResources.AddRange(noti.asset);
									changeResources.AddRange(noti.equip);

									_report.GetDigest().self.changecups = changeCups ;

									_report.GetDigest().harry = noti.harry;
									_report.GetDigest().asset = noti.asset;



                                    // The report is saved and added only after the digest holds
                                    // the server's numbers, and Resulted is raised last.
                                    _report.Save();
                                    PlayerManager.AddReport(_report);

                                    _OnResulted();
                                }
                            });
                            break;
                        }
                    default: { break; }
                }
            }            
        }
        
        private void _Print(string msg)
        {
            Debug.Log(msg);
        }

        private void _OnResulted()
        {
            if (Resulted != null)
            {
                Resulted(this, System.EventArgs.Empty);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private float _GetSceneTime()
        {
            // Events before the fight runs are stamped 0, so a replay sets them up at once.
            return ((int)_scene.state >= (int)(ME.Scene.EBattleState.Run) ? _scene.now : 0f);
        }

        public override void AddToDeadList(long build_guid)
        {
            // Keeps each guid in the dead list only once, however many times it is reported.
            if (!_digest.deadlist.Contains(build_guid))
            {
                _digest.deadlist.Add(build_guid);
            }
        }

		/// <summary>
		/// Handles deaths in three ways. A Leader drops 5% of each enemy resource, with a 19 in 99
		/// chance of a book fragment. A Home drops the rest of the resources, the enemy's equipment
		/// and any book fragment not yet dropped. A dying Dropper counts as a pickup, and in
		/// harvest the last one ends the battle.
		/// </summary>
		public override void OnSoldierDie(PlanetSoldier soldier)
		{
			base.OnSoldierDie(soldier);
			if (soldier.data.kind == ESoldierKind.Leader)
			{
				List<ClientKeyValue> dropperList = CalcDropperList(false);
                //通知掉落
                StartCoroutine(_DropInternal(soldier, dropperList));	

                // Random.Range on ints excludes its upper bound, so it returns 1 to 99 and values
                // 1 to 19 pass.
                if (_enemyPlayer.template.novelfragment > 0 && !_bookFragDropped && UnityEngine.Random.Range(1, 100) < 20)
                {
                    _bookFragDropped = true;
                    DropBookFrag(soldier);
                }
			}

			if (soldier.data.kind == ESoldierKind.Home)
			{
                List<ClientKeyValue> dropperList = CalcDropperList(true);

                StartCoroutine(_DropInternal(soldier, dropperList));

                StartCoroutine(DropEquip(soldier, _digest.enemy.equipid));

                // Unlike the Leader path, this does not set _bookFragDropped, so a fragment can
                // drop here even when a Leader already dropped one.
                if (_enemyPlayer.template.novelfragment > 0 && !_bookFragDropped)
                {
                    DropBookFrag(soldier);
                }
			}
			//掉落捡入物表
			if (soldier.data.type == ESoldierType.Dropper)
			{
				//战报
				ME.Scene.DropData datadrop = GameData.LoadDropDataByActor(soldier.data.actor);
				if (datadrop!=null) 
				{
					// Takes the first uncollected pile whose key matches the drop's attribute type
					// and whose value lies within the drop's min and max, then moves it to the
					// collected list.
					for (int i = 0; i < _dropList.Count; i++) 
					{
						if (_dropList [i].key == datadrop.attrType && _dropList[i].value >= datadrop.attrValueMin && _dropList[i].value <= datadrop.attrValueMax) 
						{
							_getList.Add (_dropList [i]);
							Debug.LogFormat ("捡到:{0}   数量:{1}", _dropList [i].key, _dropList [i].value);
							_dropList.RemoveAt (i);
							break;
						}
					}

					if (datadrop.attrType == GameData.GetIntPref("行者之书掉落物ID"))
					{
                        _bookFragCount += _enemyPlayer.template.novelfragment;
					}

					//装备
					if (soldier.id >= GameData.GetIntPref("掉落装备ID"))
					{
						// Only the first queued equipment entry under the matching key is
						// collected per pickup, so repeated drops of one key are taken in order.
						foreach (KeyValuePair<int,List<ClientKeyValue>> equipList in _dropEquipDic)
						{
							if (equipList.Key == datadrop.attrType && equipList.Value.Count > 0)
							{
								_getEquipList.Add (equipList.Value [0]);
								Debug.LogFormat ("捡到:{0}   数量:{1}", equipList.Value [0].key, equipList.Value [0].value);
                                equipList.Value.RemoveAt(0);
								break;
							}
						}

						if (_equipFxIdDic.ContainsKey(soldier))
						{
							soldier.StopFx(_equipFxIdDic[soldier]);
						}
					}

				}
				else
				{
					Debug.Log("掉落配置有问题！！！！");
				}

                // When the last drop is picked up during harvest, all uncollected piles are
                // counted as collected and the battle is won after 1 second.
                if (_scene.state == ME.Scene.EBattleState.Harvest && _scene.dropCount == 0)
                {
                    _getList.AddRange(_dropList);

                    _scene.End(EBattleResult.Win, 1.0f);
                }
            }
            if (_scene.state == ME.Scene.EBattleState.Harvest)
            {
                // Points the planet indicator at a remaining dropper so the player can find the
                // next pile.
                var drop = _scene.FindAlivedSoldierByType(ESoldierType.Dropper);
                if (drop != null)
                {
                    BattleController controller = _controller as BattleController;
                    if (controller != null)
                    {
                        controller.SetPlanetIndicatorTarget(drop);
                    }
                } 
            }
		}

		/// <summary>
		/// 计算掉落物表
		/// </summary>
		/// <returns>The dropper list.</returns>
		List<ClientKeyValue> CalcDropperList(bool isEnd)
		{
            // Splits each enemy resource into random piles, appends them to _dropList and returns
            // them. Example for a value of 1000 when isEnd is false: 5% gives 50; key 301 with 50
            // gives 3 piles. The first pile is drawn from 1 to 32 (max 33 excluded), the second
            // from what is left, and the last takes the remainder, so the piles always add up to
            // 50.
            List<ClientKeyValue> resultList = new List<ClientKeyValue>();
			List<ClientKeyValue> tempList = _digest.enemy.resources;

			if (tempList!=null)
			{
				for (int i = 0; i < tempList.Count; i++) 
				{
					//单种资源数量
					int count = 0;
					int reslutcount = 0;
					if(isEnd)
					{
                        // At the end, the 5% already dropped for each boss is taken off; for
                        // example, 1000 with 3 bosses gives 1000 - 50 × 3 = 850.
                        reslutcount = (int)tempList[i].value - (int)(tempList[i].value * 0.05f) * _bossCount;
					}
					else
					{
                        reslutcount = (int)(tempList[i].value * 0.05f);
					}
					int resources = (int)tempList [i].key;
					//掉落挖矿机
					if (resources == 301) 
					{//黄金
						if (reslutcount > 10000) 
						{
							count = 5;
						} 
						else if (reslutcount > 100) 
						{
							count = 4;
						} 
						else 
						{
							count = 3;
						}
					}

					// Keys outside 301 and 302 to 4106 keep count 0. The split loop then does not
					// run, and the whole amount drops as one pile.
					if (resources <= 4106 && resources > 301) 
					{//燃料芯片
						if (reslutcount > 100) 
						{
							count = 5;
						} 
						else if (reslutcount > 10) 
						{
							count = 4;
						} else {
							count = 3;
						}
					}

					// End-of-battle drops use five times as many piles; for example, 850 of key
					// 301 gives 4 × 5 = 20 piles.
					if(isEnd)
					{
						count *= 5;
					}

					//随机挖矿机数量
					for (int j = 0; j < count-1; j++)
					{
                        int tempCount = Random.Range(1, (int)((float)reslutcount / (float)(count - j) * 2));
						resultList.Add (new ClientKeyValue(){ key = resources, value= tempCount});
						reslutcount -= tempCount;
					}

					resultList.Add (new ClientKeyValue(){ key = resources, value= reslutcount});

				}
			}
            _dropList.AddRange(resultList);

            return resultList;
        }

		void _HomeExplosion()
		{
			// The Home is made to die after a 1 second delay; a map without one only logs.
			PlanetSoldier nearestHome = _scene.FindSoldierByKind(ESoldierKind.Home);
			if (nearestHome != null)
			{
				nearestHome.DieDelayed(1f);
			}
			else
			{
				Debug.Log("这张图没有老家！！");
			}
		}

		/// <summary>
		/// Launches one drop spell per list entry, waiting one frame after each launch. Entries
		/// with no drop data are logged and skipped without a wait.
		/// </summary>
		IEnumerator _DropInternal(PlanetSoldier soldier,List<ClientKeyValue> list)
		{
			for(int i =0,icount = list.Count;i < icount;++i)
			{
				ME.Scene.DropData data = GameData.LoadDropDataByResource((int)list[i].key,(int)list[i].value);
				if (data!=null)
				{
					_scene.LaunchBackgroundSpell(soldier,data.skill,new SkillLaunchParameter(0,false));
					yield return 1;
				}
				else
				{
					Debug.Log("掉落配置有问题！！！！");
				}
			}
		}

        /// <summary>
        /// For each equipment entry, the drop data is looked up by the equipment's part key (0 when
        /// the equipment data is missing). The entry is queued in _dropEquipDic under that key,
        /// where pickups in OnSoldierDie look for it. Known equipment then waits 1 second and plays
        /// a quality effect on a dropper in the equipment id range.
        /// </summary>
        IEnumerator DropEquip(PlanetSoldier soldier, List<pelvavio.ClientKeyValue> list)
		{
			for(int i =0,icount = list.Count;i < icount;++i)
			{
				EquipData equip = GameData.LoadEquipData((int)list[i].key);
				int key = 0;
				if (equip != null)
				{
					key = equip.partXml;
				}

				ME.Scene.DropData data = GameData.LoadDropDataByResource(key,(int)list[i].value);
				if (data != null) 
				{
					_scene.LaunchBackgroundSpell (soldier, data.skill, new SkillLaunchParameter (0, false));
					if (!_dropEquipDic.ContainsKey (key)) 
					{
						_dropEquipDic.Add (key, new List<pelvavio.ClientKeyValue> ());
					}
					_dropEquipDic [key].Add (list [i]);
				} 
				else 
				{
					Debug.Log ("掉落配置有问题！！！！");
				}
				if (equip != null) {
					//特效屏蔽,延迟时间
					yield return new WaitForSeconds (1f);

					{
						int _equipFxId = 0;
						//采集器出兵口
						_scene.ForEachSoldier_unsafe_func
						(
							delegate(PlanetSoldier drop)
							{
								// The delegate returns true for a dropper whose id is within the
								// equipment drop range and false for every other soldier.
								if(drop.type == ESoldierType.Dropper && drop.id >= GameData.GetIntPref("掉落装备ID") && drop.id <= GameData.GetIntPref("掉落装备最大ID"))
								{
									switch (equip.quality)
									{
									case EQuality.Common:
										_equipFxId = GameData.GetIntPref ("白装特效ID");
										drop.PlayFx (_equipFxId);
										break;
									case EQuality.Uncommon:
										_equipFxId = GameData.GetIntPref ("蓝装特效ID");
										drop.PlayFx (_equipFxId);
										break;
									case EQuality.Rare:
										_equipFxId = GameData.GetIntPref ("紫装特效ID");
										drop.PlayFx (_equipFxId);
										break;
									case EQuality.Epic:
										_equipFxId = GameData.GetIntPref ("橙装特效ID");
										drop.PlayFx (_equipFxId);
										break;
									default:
										break;
									}
									// Qualities without an effect leave the id at 0 and nothing is
									// recorded. A dropper keeps the first effect id recorded for
									// it.
									if (_equipFxId != 0)
									{
										if (!_equipFxIdDic.ContainsKey (drop)) 
										{
											_equipFxIdDic.Add (drop, _equipFxId);
										}
									}
									return true;
								}
								return false;
							}
						);
					}
				}
			}
		}

		/// <summary>
		/// Launches a drop carrying the enemy's full fragment count; the count is credited only
		/// when that drop is picked up in OnSoldierDie.
		/// </summary>
		void DropBookFrag(PlanetSoldier soldier)
		{
            if (_enemyPlayer.template.novelfragment > 0)
            {
                ME.Scene.DropData data = GameData.LoadDropDataByResource(GameData.GetIntPref("行者之书掉落物ID"), _enemyPlayer.template.novelfragment);

                if (data != null)
                {
                    _scene.LaunchBackgroundSpell(soldier, data.skill, new SkillLaunchParameter(0, false));
                }
                else
                {
                    Debug.Log("掉落配置有问题！！！！");
                }
            }
		}

		/// <summary>
		/// Makes every living Monster-category soldier explode, one per frame, so the explosions
		/// are spread out.
		/// </summary>
		IEnumerator _SoldierExplosion()
		{
			List<PlanetSoldier> soldiers = _scene.FindSoldiersByCat(ESoldierCat.Monster);
			if (soldiers != null) 
			{
				for (int i = 0, icount = soldiers.Count; i < icount; ++i)
				{
					if (soldiers [i].isAlive) 
					{
						soldiers [i].OnExplode ();
					}
					yield return 1;
				}
			}
		}

        /// <summary>
        /// Takes an event from the factory, lets the caller fill it, and writes it to the report
        /// with the current scene time. The event is released only after it has been written.
        /// Without a scene the event is not made, and a fatal log is written instead.
        /// </summary>
        public override void CreateEvent<T1>(System.Action<T1> apply)
        {
            if (_scene != null)
            {
                int evt_id;
                T1 evt = SkirmishEventFactory.Create<T1>(out evt_id);
                if (evt != null)
                {
                    apply(evt);
                    _report.WriteEvent(_GetSceneTime(), evt_id, evt);
                    SkirmishEventFactory.Release<T1>(evt);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Skirmish, "SkirmishSession.CreateEvent no scene");
            }
        }

        /// <summary>
        /// Same as the one-argument form, passing one extra object to the fill callback.
        /// </summary>
        public override void CreateEvent<T1, T2>(T2 obj, System.Action<T1, T2> apply)
        {
            if (_scene != null)
            {
                int evt_id;
                T1 evt = SkirmishEventFactory.Create<T1>(out evt_id);
                if (evt != null)
                {
                    apply(evt, obj);
                    _report.WriteEvent(_GetSceneTime(), evt_id, evt);
                    SkirmishEventFactory.Release<T1>(evt);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Skirmish, "SkirmishSession.CreateEvent no scene");
            }
        }

        /// <summary>
        /// Same as the one-argument form, passing two extra objects to the fill callback.
        /// </summary>
        public override void CreateEvent<T1, T2, T3>(T2 obj1, T3 obj2, System.Action<T1, T2, T3> apply)
        {
            if (_scene != null)
            {
                int evt_id;
                T1 evt = SkirmishEventFactory.Create<T1>(out evt_id);
                if (evt != null)
                {
                    apply(evt, obj1, obj2);
                    _report.WriteEvent(_GetSceneTime(), evt_id, evt);
                    SkirmishEventFactory.Release<T1>(evt);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Skirmish, "SkirmishSession.CreateEvent no scene");
            }
        }
    }
}
