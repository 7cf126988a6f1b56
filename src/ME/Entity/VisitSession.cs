/*
 * Runs a visit battle against another player's imported planet and records it as a skirmish
 * report. Awake creates the report writer and its digest. MatchPlayer imports the friend battle
 * detail and calls _OnMatched, which first loads the enemy's scene. When called again after
 * loading, _OnMatched assigns soldiers to the enemy, loads home and resource soldiers and raises
 * Matched. Scene state changes drive the rest: Ready confirms the stage, Run counts bosses and
 * adds tasks, and End sends the digest and stores the report before raising Resulted. The
 * CreateEvent overloads write events into the report, timestamped with scene time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Entity
{
    public class VisitSession : Session
    {
        public event System.EventHandler Matched;
        public event System.EventHandler Resulted;

        /// <summary>
        /// Set to Finded by MatchPlayer and to Confirmed when the scene reaches Ready. isFinding,
        /// isMatched and _OnMatched read it.
        /// </summary>
        private ESkirmishStage _stage;
        private SkirmishReport _report;
        private pelvavio.battle.ClientBattleDigest _digest;
        private int _starID;

        public VisitSession()
        {
        }

        public int StarID
        {
            get { return _starID; }
        }

        public bool isFinding
        {
            get { return _stage == ESkirmishStage.Finding; }
        }

        public bool isMatched
        {
            get { return _stage == ESkirmishStage.Finded; }
        }

        public override string GetRootGUI()
        {
            return "战斗界面";
        }

        /// <summary>
        /// The deadlist is created here so that AddToDeadList can append to it.
        /// </summary>
        protected override void Awake()
        {
            _report = SkirmishReport.CreateWriter();
            _digest = _report.GetDigest();
            _digest.deadlist = new List<long>();
            base.Awake();
        }

        public void SetupBattleId(long battleId)
        {
            _digest.battleid = battleId;
        }

        /// <summary>
        /// Returns without changes when no friend battle detail is cached. Otherwise the star id is
        /// kept for the home attribute lookup in _OnMatched.
        /// </summary>
        public void MatchPlayer(int starID)
        {
            pelvavio.battle.ClientBattlePlayer detail = PlayerManager.friendBattleDetail;
            if (detail == null)
            {
                return;
            }

            _starID = starID;
            _enemyPlayer.ImportRemotePlayer(detail);
            _stage = ESkirmishStage.Finded;
            this._OnMatched();
        }

        /// <summary>
        /// Works in two passes. With no scene data yet and a Finded stage, it loads the enemy's
        /// scene and returns. OnSceneLoaded calls it again, and with data present and the scene
        /// Loaded or Prepare it completes setup. Any other combination only logs a warning.
        /// </summary>
        private void _OnMatched()
        {
            if (_stage == ESkirmishStage.Failed)
            {
                GameStory.StartHome();
            }
            else
            {
                if (_scene != null)
                {
                    if (_data == null)
                    {
                        if (_stage == ESkirmishStage.Finded)
                        {
                            _data = GameData.LoadSceneData(_enemyPlayer.sceneId);
                            _scene.Load(_data);
                            return;
                        }
                    }
                    else
                    {
						if(_scene.state == ME.Scene.EBattleState.Loaded || _scene.state == ME.Scene.EBattleState.Prepare)
						{
							if (_stage == ESkirmishStage.Finded)
							{
								_enemyPlayer.Clear();
								_digest.self = _localPlayer.template;
								_digest.enemy = _enemyPlayer.template;
								_enemyPlayer.Focus();

								_scene.ForEachSoldier_unsafe(delegate (PlanetSoldier soldier)
								{
									// Scene soldiers with ids 21, 22 or 23 are reassigned to the
									// enemy player.
									if (soldier.id == 21 || soldier.id == 22 || soldier.id == 23)
									{
										soldier.SetPlayer(_enemyPlayer);
									}
								});

								// Falls back to random resource soldier groups when the enemy
								// template lists none.
								List<int> group = _digest.enemy.groupid;
								if (group == null || group.Count <= 0)
								{
									group = this.RandomResourcePlanetSoldierGroups();
								}

								// The home is loaded only if star data exists for _starID.
								var data = GameData.LoadStarData(_starID);
								if (data != null)
								{
									this.LoadResourcePlanetHome(_enemyPlayer, data.attrType);
								}
								this.LoadResourcePlanetSoldier(_enemyPlayer, group);
								if (this.Matched != null)
								{
									this.Matched(this, System.EventArgs.Empty);
								}
								return;
							}
						}
						Debug.LogWarningFormat("VisitSession.stage {0} {1}", _stage, _scene.state);
                    }
                }
            }
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();
            _localPlayer.SetPrototype(PlayerManager.mainPlayer);

            _scene.RegisterEvt("StateChanged", _scene_StateChanged);
            _scene.RegisterEvt("MainSoldierPut", OnMainSoldierPut, true);
            CreateController<VisitController>();
        }

        /// <summary>
        /// _OnMatched runs before CreateBosses and Prepare, so on the second pass the enemy is set
        /// up before bosses are built.
        /// </summary>
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            this._OnMatched();
            this.CreateBosses();
            _scene.Prepare();
            _scene._AttachLedHolder();
            _scene._AttachLed();
        }

        /// <summary>
        /// With no bosses it returns early. Otherwise it reads entries 0 to 2, so a non-empty list
        /// must hold at least three. Afterwards, creature soldiers with a non-zero cat get name
        /// tags.
        /// </summary>
        protected void CreateBosses()
        {
            if (_enemyPlayer.template.bosses == null || _enemyPlayer.template.bosses.Count <= 0)
            {
                return;
            }
            List<pelvavio.battle.ClientEnemyBoss> list = _enemyPlayer.template.bosses;
            this._scene._CreateBoss(list[0].boss, list[0].level, list[1].boss, list[1].level, list[2].boss, list[2].level);
            this._scene._ActivateFirst();
            this._scene.ForEachSoldier_unsafe(delegate(PlanetSoldier soldier)
            {
                if (soldier.type == ESoldierType.Creature && (int)soldier.cat != 0)
                {
                    PlanetSoldierName name = PlanetSoldierName.Setup(soldier);
                    name.available = true;
                }
            });
        }

        private void OnMainSoldierPut(object sender)
        {
            _enemyPlayer.ForEachSoldier(delegate(PlanetSoldier soldier)
            {
                PlanetSoldierName name = soldier.GetName();
                if (name != null)
                {
                    name.available = false;
                }
            });
        }

        private int _bossCount;

        /// <summary>
        /// Counts bosses with a positive id as the stars needed, so boss ids 5, 0 and 7 give
        /// _bossCount 2. With none, the battle ends as a win at once and the home explodes. The
        /// added tasks are: reach _bossCount stars, a time limit from the PVP preference, an added
        /// star for each enemy boss death (hidden, repeating), and a loss on hero death.
        /// </summary>
        private void _OnSceneRun()
        {
            _bossCount = 0;
            for (int i = 0, icount = _enemyPlayer.template.bosses.Count; i < icount; ++i)
            {
                if (_enemyPlayer.template.bosses[i].boss > 0)
                {
                    _bossCount++;
                }
            }

            if (_bossCount == 0)
            {
                _scene.End(ME.Scene.EBattleResult.Win, 1.0f);
                this._HomeExplosion();
            }

            _scene.SetGStar(_bossCount);
            _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.Stars, ME.Scene.EBattleResult.AskStars, ME.Scene.ETaskHint.None, 0, 0, _bossCount));
            _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.Time, ME.Scene.EBattleResult.AskStars, ME.Scene.ETaskHint.None, GameData.GetIntPref("PVP时间"), 0, 1));
            _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.EnemyBossDie, ME.Scene.EBattleResult.AddStar, ME.Scene.ETaskHint.Hidden | ME.Scene.ETaskHint.Repeat));
            _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.HeroDie, ME.Scene.EBattleResult.Lose, ME.Scene.ETaskHint.Hidden));
            _scene.RegisterEvt("OnTaskAchieved", this._taskAchieved, false);
        }

        /// <summary>
        /// Only EnemyHeroDie tasks change the digest; other task types are ignored.
        /// </summary>
        void _taskAchieved(object sender, object task_obj)
        {
            ME.Scene.PlanetTask task = task_obj as ME.Scene.PlanetTask;
            if (task != null)
            {
                switch (task.type)
                {
                    case ME.Scene.ETaskType.EnemyHeroDie:
                        {
                            _digest.herodead = true;
                        } break;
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
                    }break;
                    case ME.Scene.EBattleState.Run:
                    {
                        this._OnSceneRun();
                    }break;
                    // The digest takes the stars, the win flag, the current game time and the
                    // scene's real time, with type 1 and no cup change for either side. It is then
                    // sent together with the recorded timeline. A non-zero error code in the
                    // response is only logged.
                    case ME.Scene.EBattleState.End:
                    {
						_digest.stars = _scene.stars;
						_digest.win = _scene.result == ME.Scene.EBattleResult.Win;
						_digest.start_time = GameTime.seconds;
						_digest.time = (int)_scene.realtime;
						_digest.type = 1;
						_digest.self.changecups = 0;
						_digest.enemy.changecups = 0;
						byte[] bts = _report.GetTimeline();
                        int err = GameConnection.Send(new pelvavio.battle.MessageNonPVPAttackEndReq
                        {
                            digest = _digest,
                            content = bts
                        });
						GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(err, delegate (object msg)
						{
							pelvavio.MessageResponse response = msg as pelvavio.MessageResponse;
							if (response.error_code != 0)
							{
								_Print(string.Format("fail to end battle"));
							}
						}, true);
                        // The stored report gets zero cup change and empty harry and asset lists
                        // before it is saved and added to the player's reports.
                        _report.GetDigest().self.changecups = 0;
                        _report.GetDigest().harry = new List<pelvavio.ClientKeyValue>();
                        _report.GetDigest().asset = new List<pelvavio.ClientKeyValue>();
                        _report.Save();
                        PlayerManager.AddReport(_report);

                        this._OnResulted();
                    }break;
                }
            }
        }

        private void _Print(string msg)
        {
            Debug.Log(msg);
        }

        private void _OnResulted()
        {
            if (this.Resulted != null)
            {
                this.Resulted(this, System.EventArgs.Empty);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Events before Run are stamped at 0; later ones use the scene's now.
        /// </summary>
        private float _GetSceneTime()
        {
            return _scene.state >= ME.Scene.EBattleState.Run ? _scene.now : 0.0f;
        }

        /// <summary>
        /// Each guid is kept only once; duplicates are ignored.
        /// </summary>
        public override void AddToDeadList(long build_guid)
        {
            if (!_digest.deadlist.Contains(build_guid))
            {
                _digest.deadlist.Add(build_guid);
            }
        }

        /// <summary>
        /// When a leader dies and stars have reached _bossCount, the home dies after one second,
        /// monsters explode one per frame and the main soldier receives buff 19 on itself.
        /// </summary>
        public override void OnSoldierDie(PlanetSoldier soldier)
        {
            base.OnSoldierDie(soldier);

            if (soldier.data.kind == ESoldierKind.Leader && _scene.stars >= _bossCount)
            {
                this._HomeExplosion();
                this.StartCoroutine(this._SoldierExplosion());
                var hard = _controller.GetMainSoldier();
                if (hard != null)
                    hard.CreateBuff(19, hard);
            }
        }

        private void _HomeExplosion()
        {
            var home = _scene.FindSoldierByKind(ESoldierKind.Home);
            if (home != null)
            {
                home.DieDelayed(1.0f);
            }
            else
            {
                Debug.Log("这张图没有老家！！");
            }
        }

        /// <summary>
        /// Walks the list captured at the start and yields one frame after each entry. Dead
        /// soldiers are skipped but still take a frame.
        /// </summary>
        System.Collections.IEnumerator _SoldierExplosion()
        {
            var soldiers = _scene.FindSoldiersByCat(ESoldierCat.Monster);
            if (soldiers != null)
            {
                for (int i = 0, icount = soldiers.Count; i < icount; ++i)
                {
                    var soldier = soldiers[i];
                    if (soldier.isAlive)
                    {
                        soldier.OnExplode();
                    }
                    yield return 1;
                }
            }
        }

        /// <summary>
        /// The event object comes from SkirmishEventFactory with its id, is filled by apply,
        /// written at the current scene time and released back to the factory. A null from the
        /// factory writes nothing. Without a scene, a fatal log is written instead.
        /// </summary>
        public override void CreateEvent<T1>(System.Action<T1> apply)
        {
            if (_scene != null)
            {
                int id;
                T1 obj = SkirmishEventFactory.Create<T1>(out id);
                if (obj != null)
                {
                    apply(obj);
                    _report.WriteEvent(this._GetSceneTime(), id, obj);
                    SkirmishEventFactory.Release(obj);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Visit, "VisitSession.CreateEvent no scene");
            }
        }

        /// <summary>
        /// Same flow as the single-type overload, with obj passed to apply alongside the new event.
        /// </summary>
        public override void CreateEvent<T1, T2>(T2 obj, System.Action<T1, T2> apply)
        {
            if (_scene != null)
            {
                int id;
                T1 ev;
                ev = SkirmishEventFactory.Create<T1>(out id);
                if (ev != null)
                {
                    apply(ev, obj);
                    _report.WriteEvent(this._GetSceneTime(), id, ev);
                    SkirmishEventFactory.Release(ev);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Visit, "VisitSession.CreateEvent no scene");
            }
        }

        /// <summary>
        /// Same flow again, with both extra arguments passed to apply after the event.
        /// </summary>
        public override void CreateEvent<T1, T2, T3>(T2 obj1, T3 obj2, System.Action<T1, T2, T3> apply)
        {
            if (_scene != null)
            {
                int id;
                T1 ev;
                ev = SkirmishEventFactory.Create<T1>(out id);
                if (ev != null)
                {
                    apply(ev, obj1, obj2);
                    _report.WriteEvent(this._GetSceneTime(), id, ev);
                    SkirmishEventFactory.Release(ev);
                }
            }
            else
            {
                GameLog.Fatal(ELogCat.Visit, "VisitSession.CreateEvent no scene");
            }
        }
    }
}
