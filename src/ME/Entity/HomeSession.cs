/*
 * Runs the non-combat home scene. On staging it subscribes to the main player's soldier, bitmap,
 * upgrade and boss-mission events, mirrors that player into the local player, and rebuilds the
 * scene soldiers from templates. It then creates a HomeController and places bosses already in an
 * upgrade slot. Soldiers pass through _InitializeSceneSoldier, which attaches bubbles, guard
 * spawns and interactive components, and hides still-locked NPCs while recording them in
 * lockedNPCMap. When the stepwise-unlock UI closes with both queues empty, touch and the
 * EventSystem are frozen, and TryUnlockSceneFunction, FinishUnlock and DelayMove loop through
 * unlock items until none remain. OnDestroy removes the subscriptions made in OnSceneStaging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ME.Utils;

namespace ME.Entity
{
    public class HomeSession : Session
    {
        public override bool isCombatLogic
        {
            get { return false; }
        }

        public override bool isLayerAvailable
        {
            get { return false; }
        }

        public override string GetRootGUI()
        {
            return "主界面";
        }


        /// <summary>
        /// Holds the main player captured at staging, so OnDestroy unsubscribes from that same
        /// instance even if PlayerManager.mainPlayer has changed since; it is nulled after
        /// unsubscribing.
        /// </summary>
        private Player _pPlayer;

        // boss假动画相关
        private PlanetSoldier[] _boss;

        /// <summary>
        /// If there is no main player, no events are subscribed and null is still passed to
        /// SetPrototype. SetPrototype runs before ResetSceneSoldiers so the rebuild works from the
        /// captured player.
        /// </summary>
        public override void OnSceneStaging()
        {

            base.OnSceneStaging();
            _pPlayer = PlayerManager.mainPlayer;
            if (_pPlayer != null)
            {
                _pPlayer.SoldierAdded += player_SoldierAdded;
                _pPlayer.SoldierMoved += player_SoldierMoved;
                _pPlayer.SoldierGuardIdChanged += player_SoldierGuardIdChanged;
                _pPlayer.Register0("BitmapChanged", player_BitmapChanged, false);

                _pPlayer.Register1("UpgradeBegin", player_UpgradeBegin, false);
                _pPlayer.Register1("UpgradeStop", player_UpgradeStop, false);
                _pPlayer.Register1("UpgradeEnd", player_UpgradeEnd, false);

                // Roster boss-mission start and end events drive the boss animation coroutines,
                // which index the _boss array allocated in LoadUpgradingBossSoldier.
                _pPlayer.roster.bossUpgardeStartHandler += OnBossTaskStart;
                _pPlayer.roster.bossUpgradeEndHandler += OnBossTaskEnd;
            }
            _localPlayer.SetPrototype(_pPlayer);

            ResetSceneSoldiers();
            CreateController<HomeController>();

            // Listens for every UI close; HandleOnStepwiseUnlockUIClosed filters by name, so only
            // the stepwise-unlock screen starts the unlock sequence.
            ME.UI.UIManager.RegisterEvt("OnClose", new Action<object, object>(HandleOnStepwiseUnlockUIClosed), false);
            LoadUpgradingBossSoldier();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            GameTrace.BatchCommand_Always();

            // Cleared before the soldier pass so _InitializeSceneSoldier records each locked NPC
            // afresh; its ContainsKey check would otherwise skip ids left from an earlier load.
            lockedNPCMap.Clear();
            // Every scene soldier gets the same setup as newly added ones before the scene is
            // prepared and begun.
            _scene.ForEachSoldier_unsafe(_InitializeSceneSoldier);
            _scene.Prepare();
            _scene.Begin();
        }

        protected override void OnDestroy()
        {
            // Mirrors each subscription from OnSceneStaging; the null check matches staging, where
            // nothing was subscribed without a main player.
            base.OnDestroy();
            if (_pPlayer != null)
            {
                _pPlayer.SoldierAdded -= player_SoldierAdded;
                _pPlayer.SoldierMoved -= player_SoldierMoved;
                _pPlayer.SoldierGuardIdChanged -= player_SoldierGuardIdChanged;
                _pPlayer.Unregister0("BitmapChanged", player_BitmapChanged);

                _pPlayer.Unregister1("UpgradeBegin", player_UpgradeBegin);
                _pPlayer.Unregister1("UpgradeStop", player_UpgradeStop);
                _pPlayer.Unregister1("UpgradeEnd", player_UpgradeEnd);

                _pPlayer.roster.bossUpgardeStartHandler -= OnBossTaskStart;
                _pPlayer.roster.bossUpgradeEndHandler -= OnBossTaskEnd;
                _pPlayer = null;
            }

            ME.UI.UIManager.UnregisterEvt("OnClose", new Action<object, object>(HandleOnStepwiseUnlockUIClosed));
        }

        /// <summary>
        /// Pushes the player's bitmap data onto the PlanetSoldierBitmap component that
        /// _InitializeSceneSoldier adds to the Home-kind soldier; each missing link only logs a
        /// warning. It is also called directly right after that component is added, so the home
        /// shows current data without waiting for the event.
        /// </summary>
        void player_BitmapChanged()
        {
            if (_localPlayer != null)
            {
                var home = _localPlayer.FindSoldierByKind(ESoldierKind.Home);
                if (home != null)
                {
                    var bitmap = home.GetComponent<PlanetSoldierBitmap>();
                    if (bitmap != null)
                    {
                        bitmap.SetData(_pPlayer);
                    }
                    else
                    {
                        Debug.LogWarning("no bitmap model");
                    }
                }
                else
                {
                    Debug.LogWarning("no home");
                }
            }
            else
            {
                Debug.LogWarning("no player proto");
            }
        }

        /// <summary>
        /// Keeps the scene copy in step with a moved prototype soldier: the local soldier is found
        /// by prototype and repositioned. Then _InitializeSoldierComponents runs, which for an
        /// existing spawn sends the guards to points around the new position.
        /// </summary>
        void player_SoldierMoved(object sender, EventArgs e)
        {
            var protoSoldier = sender as PlayerSoldier;
            if (protoSoldier != null)
            {
                var soldier = this._localPlayer.FindSoldierByPrototype(protoSoldier);
                if (soldier != null)
                {
                    soldier.SetPosition2d(protoSoldier.position2d);
                    _InitializeSoldierComponents(soldier);
                }
            }
        }

        /// <summary>
        /// A newly added prototype soldier is first imported as a building template, then a scene
        /// soldier is created from that template's localid with _InitializeSceneSoldier as the
        /// callback.
        /// </summary>
        void player_SoldierAdded(object sender, EventArgs e)
        {
            var soldier = sender as PlayerSoldier;
            if (soldier != null)
            {
                var building = _localPlayer.ImportAsBuilding(soldier);
                _localPlayer.CreateSoldierByTemplate(building.localid, null, _InitializeSceneSoldier);
            }
        }

        /// <summary>
        /// Copies the new guard id and level from the prototype into the template; a guard id of 0
        /// spawns nothing. Unlike _InitializeSoldierComponents, Run is called here even when the
        /// spawn component already exists.
        /// </summary>
        void player_SoldierGuardIdChanged(object sender, EventArgs e)
        {
            var protoSoldier = sender as PlayerSoldier;
            if (protoSoldier != null)
            {
                var soldier = this._localPlayer.FindSoldierByPrototype(protoSoldier);
                if (soldier != null && soldier.template != null)
                {
                    soldier.template.guard_id = soldier.prototype.GetGuardId();
                    soldier.template.guard_level = soldier.prototype.GetGuardLevel();
                    if (soldier.template.guard_id != 0)
                    {
                        PlanetSoldierSpawn spawn = soldier.GetComponent<PlanetSoldierSpawn>();
                        if (spawn == null)
                        {
                            spawn = soldier.gameObject.AddComponent<PlanetSoldierSpawn>();
                        }
                        spawn.Run(soldier, soldier.template.guard_id, soldier.template.guard_level, 5.0f);                            
                    }
                }
            }
        }

        void player_UpgradeBegin(object co)
        {

        }

        void player_UpgradeStop(object co)
        {

        }

        /// <summary>
        /// The cooling-upgrade record names the prototype soldier in who; the matching local
        /// soldier is upgraded.
        /// </summary>
        void player_UpgradeEnd(object co)
        {
            var protoSoldier = co as PlayerSoldierCoolingUpgrade;
            if (protoSoldier != null)
            {
                var soldier = this._localPlayer.FindSoldierByPrototype(protoSoldier.who);
                if (soldier != null)
                {
                    soldier.Upgrade();
                }
            }
        }

        /// <summary>
        /// The roster passes the mission info as sender; its monster and slot ids are cast to int
        /// for the coroutine, which can wait between animation steps.
        /// </summary>
        void OnBossTaskStart(object ob, EventArgs ar)
        {
            pelvavio.game.ClientBossMissionInfo bossTask = ob as pelvavio.game.ClientBossMissionInfo;
            if (bossTask != null)
            {
                StartCoroutine(_BossTaskStart((int)bossTask.monstierid, (int)bossTask.missionslotid));
            }

        }

        void OnBossTaskEnd(object ob, EventArgs ar)
        {
            pelvavio.game.ClientBossMissionInfo bossTask = ob as pelvavio.game.ClientBossMissionInfo;
            if (bossTask != null)
            {
                StartCoroutine(_BossTaskEnd((int)bossTask.monstierid, (int)bossTask.missionslotid));
            }
        }

        /// <summary>
        /// Spawns the slot's boss at the BossStart point, plays the appearance effect, waits two
        /// seconds, then walks it to the point named Boss plus the slot id, e.g. Boss1 for slot 1.
        /// LoadUpgradingBossSoldier places already-upgrading bosses on those same Boss points.
        /// </summary>
        System.Collections.IEnumerator _BossTaskStart(int bossId, int slotId)
        {

            PlayerBoss boss = _pPlayer.roster.GetBoss(bossId);
            // The level defaults to 1 when the roster has no boss with this id.
            int level = 1;
            if (boss != null)
            {
                level = boss.level;
            }
            _boss[slotId] = _scene.CreateSoldierById(0, _localPlayer, bossId, level);
            var pointStart = _scene.FindPointByName("BossStart");

            if (pointStart != null && _boss[slotId] != null)
            {
                _boss[slotId].LoadUpgradeScript(string.Empty);
                _boss[slotId].SetPosition2d(new Vector3(pointStart.x, 0, pointStart.z));
                _boss[slotId].Focus(false);
                // The effect id is read from a GameData integer preference rather than fixed in
                // code.
                _boss[slotId].PlayFx(GameData.GetIntPref("Boss出现特效"));
            }

            yield return new WaitForSeconds(2);

            var pointTo = _scene.FindPointByName("Boss" + slotId.ToString());
            if (pointTo != null)
            {
                _boss[slotId].MoveToPoint(new Vector3(pointTo.x, 0, pointTo.z));
            }
        }

        /// <summary>
        /// Takes the soldier stored for the slot by _BossTaskStart or LoadUpgradingBossSoldier,
        /// moves it to the BossEnd point with the upgrade effect, and destroys it two seconds
        /// later.
        /// </summary>
        System.Collections.IEnumerator _BossTaskEnd(int bossId, int slotId)
        {
            var boss = _boss[slotId];
            var pointEnd = _scene.FindPointByName("BossEnd");
            if (boss != null && pointEnd != null)
            {
                boss.SetPosition2d(new Vector3(pointEnd.x, 0, pointEnd.z));
                boss.Focus(false);
                boss.PlayFx(GameData.GetIntPref("Boss升级特效"));
            }
            yield return new WaitForSeconds(2);
            if (boss != null)
            {
                boss._AutoDestroy(null);
            }
        }

        /// <summary>
        /// Template filter for CreateAllSoldiersByTemplate; both branches return true, so every
        /// template, main or not, is created.
        /// </summary>
        bool _ReadTemplate(SoldierTemplate template)
        {
            if (template.asMain)
            {
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Per-soldier setup used by the full rebuild, OnSceneLoaded, newly added soldiers and
        /// buildings rebuilt during unlock. Buildings get a bubble and their prototype's placement
        /// and guards, and the Home kind also gets the bitmap. Creatures are hidden when locked or
        /// given a bubble otherwise. Any soldier whose first service is scene interaction also gets
        /// a PlanetSceneObject.
        /// </summary>
        void _InitializeSceneSoldier(PlanetSoldier soldierInst)
        {
            var prototype = soldierInst.prototype;

            if (soldierInst.type == ESoldierType.Building)
            {
                PlanetSoldierBubble.Setup(soldierInst);
                if (prototype != null)
                {
                    // Only buildings backed by a prototype take its position, rotation and forward
                    // and get guard spawns; others keep their current placement.
                    soldierInst.SetDimensions(prototype.position2d, Quaternion.Euler(prototype.rotation), prototype.forward);
                    _InitializeSoldierComponents(soldierInst);
                }

                if (soldierInst.kind == ESoldierKind.Home)
                {
                    soldierInst.gameObject.AddComponent<PlanetSoldierBitmap>();
                    player_BitmapChanged();
                }

                // Applies to the extra-equipment-shop building while equipShopCount is 0 or 1: it
                // idles, and once its actor model loads, a child named by a string preference is
                // hidden.
                if (soldierInst.HasMode(ESoldierMode.BuyExtraEquipShopBuilding) && PlayerManager.mainPlayer.forge.equipShopCount <= 1)
                {
                    soldierInst.PlayAnim(AnimationHelper.Idle());
                    PlanetSoldierLoadedEvent plsevt = soldierInst.gameObject.AddComponent<PlanetSoldierLoadedEvent>();
                    // Hiding waits for the loaded event because the child only exists after the
                    // actor proxy loads; a missing child is ignored.
                    plsevt.ActorProxyLoadedEvent += (GameObject obj) =>
                    {
                        var entryName = GameData.GetStrPref("建筑激活特效名");
                        var tr = obj.transform.DeepFind(entryName);
                        if(tr != null)
                        {
                            tr.gameObject.SetActive(false);
                        }
                    };
                }
            }
            else if (soldierInst.type == ESoldierType.Creature)
            {
                // A locked NPC is parked at the origin, pushed into the hidden state and made
                // unclickable. Its original position and StateFactor are kept so
                // _ForceUnlockSceneNPC or OnUnlockMoveDone can put it back and Pull the state.
                if (PlayerManager.IsNPCLocked(soldierInst.id))
                {
                    Vector3 attacchedPos = soldierInst.position2d;

                    // The id check keeps the first recorded position; a second pass for the same
                    // id would otherwise record Vector3.zero, where the soldier was just parked.
                    if (!lockedNPCMap.ContainsKey(soldierInst.id))
                    {
                        NPCInfo info;
                        info = new NPCInfo();
                        info.pos = attacchedPos;
                        info.soldier = soldierInst;
                        soldierInst.SetPosition2d(Vector3.zero);
                        StateFactor state = new StateFactor(EVolatileState._Hidden);
                        state.PushTo(soldierInst);
                        info.state = state;
                        soldierInst.SetInternalTags(ESoldierInternalTags.Unclickable);
                        lockedNPCMap.Add(soldierInst.id, info);
                    }

                }
                else
                {
                    PlanetSoldierBubble.Setup(soldierInst);
                    // xxxxx 问卷魔王：硬编码
                    if (soldierInst.id == 63)
                    {
                        // For soldier id 63, the callback returns true and attaches a new-task
                        // marker for a questionnaire that is not done and whose level is at most
                        // the player's level. It returns false for any other questionnaire.
                        GameData.ForEachQuestionnaireData(
                            (QuestionnaireData data) =>
                            {
                                if (!PlayerManager.IsQuestionDone(data.id) && data.level <= PlayerManager.mainPlayer.level)
                                {
                                    PlanetSoldierNewTask.Setup(soldierInst);
                                    return true;
                                }
                                return false;
                            }
                            );
                    }
                }
                
                // 购买训练实验室npc
                if (soldierInst.HasMode(ESoldierMode.BuyExtraTraining))
                {
                    // Soldier 79 stays visible only while system 90000005 is unlocked, and any
                    // other soldier with this mode only while it is still locked; soldier 79 is
                    // also hidden once maxBossSlot reaches 2. Example: system unlocked with
                    // maxBossSlot 1 makes 79 idle, while the other NPC gets unlock false and is
                    // hidden.
                    bool unlock = PlayerManager.IsSystemUnlock(90000005);
                    bool isMonster = (soldierInst.id == 79);
                    unlock = isMonster ? unlock : !unlock;
                    if (!unlock || (isMonster && PlayerManager.mainPlayer.roster.maxBossSlot >= 2))
                    {
                        soldierInst.SetPosition2d(Vector3.zero);
                        StateFactor state = new StateFactor(EVolatileState._Hidden);
                        state.PushTo(soldierInst);
                    }
                    else
                    {
                        soldierInst.PlayAnim(AnimationHelper.Idle());
                    }
                }
            }

            // loading场景交互对象
            var service = soldierInst.GetService(0);
            // Only service slot 0 is checked for the scene-interaction type.
            if (service != null && service.data.serviceType == ServiceData.ServiceType.场景交互)
            {
                var interactive = soldierInst.gameObject.AddComponent<ME.Scene.PlanetSceneObject>();
                interactive.Setup(soldierInst);
            }
        }

        /// <summary>
        /// Refreshes the template's guard id and level from the prototype, so a prototype must
        /// exist whenever a template does. With a non-zero guard id, the first call adds and runs a
        /// PlanetSoldierSpawn. Later calls give each existing guard the camp behaviour and an
        /// intent point up to 5 units away on x and z. For example, a soldier at (10,0,20) sends
        /// guards somewhere between (5,0,15) and (15,0,25).
        /// </summary>
        void _InitializeSoldierComponents(PlanetSoldier soldierInst)
        {
            if (soldierInst == null)
            {
                return;
            }

            if (soldierInst.template != null)
            {
                soldierInst.template.guard_id = soldierInst.prototype.GetGuardId();
                soldierInst.template.guard_level = soldierInst.prototype.GetGuardLevel();
                if (soldierInst.template.guard_id != 0)
                {
                    var spawn = soldierInst.GetComponent<PlanetSoldierSpawn>();
                    if(spawn == null)
                    {
                        spawn = soldierInst.gameObject.AddComponent<PlanetSoldierSpawn>();
                        spawn.Run(soldierInst, soldierInst.template.guard_id, soldierInst.template.guard_level, 5.0f);
                    }
                    else
                    {
                        spawn.ForEachSlave_unsafe(soldier =>
                        {
                            soldier.LoadBehaviour("general/家园营地小兵");
                            soldier.SetIntentPoint(soldierInst.position2d + new Vector3(UnityEngine.Random.Range(-5.0f, 5.0f), 0, UnityEngine.Random.Range(-5.0f, 5.0f)));
                        });
                    }
                }
            }
            
        }

        /// <summary>
        /// Clears the local player's soldiers and recreates one per accepted template, each going
        /// through _InitializeSceneSoldier.
        /// </summary>
        public override void ResetSceneSoldiers()
        {
            _localPlayer.Clear();
            _localPlayer.CreateAllSoldiersByTemplate(
                _ReadTemplate, _InitializeSceneSoldier);
        }

        /// <summary>
        /// Allocates two boss slots. For each slot below roster.maxBossSlot with an active mission,
        /// it places that mission's boss at level 10 directly on its Boss point, with no entry
        /// animation. The point name uses missionslotid while the array uses the loop index.
        /// </summary>
        void LoadUpgradingBossSoldier()
        {
            _boss = new PlanetSoldier[2];
            PlayerRoster roster = PlayerManager.mainPlayer.roster;
            int maxSlot = roster.maxBossSlot;
            for (int i = 0; i < maxSlot; ++i)
            {
                pelvavio.game.ClientBossMissionInfo bossTask = roster.GetUpgradInfoBySlot(i);
                if (bossTask != null)
                {
                    _boss[i] = _scene.CreateSoldierById(0, _localPlayer, (int)bossTask.monstierid, 10);
                    var pointStart = _scene.FindPointByName("Boss" + bossTask.missionslotid.ToString());
                    if (pointStart != null && _boss[i] != null)
                    {
                        _boss[i].LoadUpgradeScript(string.Empty);
                        _boss[i].SetPosition2d(new Vector3(pointStart.x, 0, pointStart.z));                       
                    }
                }
            }
        }


        //解锁统一处理
        Dictionary<int, NPCInfo> lockedNPCMap = new Dictionary<int, NPCInfo>();
        /// <summary>
        /// Found by name on first use and cached, so input can be turned off and back on during the
        /// unlock sequence.
        /// </summary>
        GameObject lockedUISystemObj = null;
        /// <summary>
        /// Non-null while an unlock item is playing; TryUnlockSceneFunction starts a new item only
        /// when it is null, and FinishUnlock clears it.
        /// </summary>
        StepwiseUnlockData curUnlockData = null;

        /// <summary>
        /// Everything needed to restore a hidden locked NPC: its original position, the soldier,
        /// and the hidden StateFactor to Pull.
        /// </summary>
        struct NPCInfo
        {
            public Vector3 pos;
            public PlanetSoldier soldier;
            public StateFactor state;
        }

        
        /// <summary>
        /// Starts the unlock sequence only when the closed UI has the stepwise-unlock name and the
        /// unlocked queues fetched with 2 and 3 are both empty.
        /// </summary>
        void HandleOnStepwiseUnlockUIClosed(object name, object frame)
        {
            string uiname = name as string;
            if(uiname == "逐步解锁")
            {
                var originQueue = PlayerManager.GetUnlockedQueue(2);
                var unlockQueue = PlayerManager.GetUnlockedQueue(3);
                if(originQueue.Count + unlockQueue.Count == 0)
                {
                    StartStepwiseUnlockEvent();
                    TryUnlockSceneFunction();
                }
            }
        }

        /// <summary>
        /// Restores every recorded NPC that is no longer locked, without the walk-in used by
        /// TryUnlockSceneFunction.
        /// </summary>
        public void ForceUnlockSceneNPCs()
        {
            _scene.ForEachSoldier_unsafe(_ForceUnlockSceneNPC);
        }

        void _ForceUnlockSceneNPC(PlanetSoldier soldier)
        {
            var figureId = soldier.id;
            // The map holds only NPCs hidden at load, and the lock check keeps still-locked ones
            // hidden.
            if(lockedNPCMap.ContainsKey(figureId) && !PlayerManager.IsNPCLocked(figureId))
            {
                NPCInfo info = lockedNPCMap[soldier.id];
                info.soldier.SetPosition2d(info.pos);
                info.state.Pull();
                info.soldier.ClearInternalTags(ESoldierInternalTags.Unclickable);
                PlanetSoldierBubble.Setup(info.soldier);
                lockedNPCMap.Remove(figureId);
            }
        }

        //请求解锁,序列化ui关闭，解锁处于爆点的建筑和npc
        public void TryUnlockSceneFunction()
        {
            // Plays one unlock item per call; GetFirstUnlockItem(false) yields its id or -1. With
            // no item, or while curUnlockData is still set, input is unfrozen and the last unlock
            // is finished. A locked NPC takes the walk-in path ending in OnUnlockMoveDone, a
            // building-only item goes through DelayUnlockBuilding, and an item with neither
            // finishes at once. Every path reaches FinishUnlock, which schedules the next call.
            int firstid = PlayerManager.GetFirstUnlockItem(false);
            if (curUnlockData == null && firstid != -1)
            {
                HomeController ctrler = GameStory.GetController<HomeController>();
                curUnlockData = GameData.LoadStepwiseUnlockData(firstid);
                int figureid = curUnlockData.soldierID;
                //xxxxx guide item 2：硬编码
                if (figureid == 35)
                {
                    // For soldier id 35, soldier 81 is replaced by a new soldier 79 at the same
                    // position, rotation and forward, and the old one is hidden at the origin.
                    PlanetSoldier oldone = ctrler.GetPlanetSoldier(81);
                    PlanetSoldier monster = _scene.CreateSoldierById(0, this._localPlayer, 79, 1);
                    monster.SetPosition2d(oldone.position2d);
                    monster.SetRotation(oldone.rotation);
                    monster.SetForward(oldone.forward, true);
                    oldone.SetPosition2d(Vector3.zero);
                    StateFactor state = new StateFactor(EVolatileState._Hidden);
                    state.PushTo(oldone);
                }
                // A locked NPC gets a level-10 copy placed at its recorded position, unclickable
                // and focused. When the copy's intent exits, OnUnlockMoveDone reveals the hidden
                // original and destroys the copy.
                if (lockedNPCMap.ContainsKey(figureid))
                {
                    PlanetSoldier npc = _scene.CreateSoldierById(0, this._localPlayer, curUnlockData.soldierID, 10);
                    NPCInfo info = lockedNPCMap[npc.id];
                    Vector3 pos = info.pos;
                    if (npc != null)
                    {
                        npc.SetPosition2d(new Vector3(pos.x, 0, pos.z));
                        npc.Focus(false);
                    }
                    npc.SetInternalTags(ESoldierInternalTags.Unclickable);
                    npc.MoveToPoint(pos);
                    npc.Focus(false);
                    npc.Register2("IntentExited", OnUnlockMoveDone, false);
                }
                else
                {
                    int buildingID = curUnlockData.buildingID;
                    if (buildingID != 0)
                    {
                        PlanetSoldier oldying = ctrler.GetPlanetSoldier(buildingID);
                        oldying.Focus(false);
                        StartCoroutine(DelayUnlockBuilding(oldying));
                    }
                    else//针对 door 没有建筑
                    {
                        FinishUnlock();
                    }
                }                
            }
            else
            {
                EndStepwiseUnlockEvent();
                PlayerManager.FinishLastUnlock();//in case of GC_UnlockNextSystem failed
            }
        }

        /// <summary>
        /// After two seconds, plays the repair effect on the old building and creates the new
        /// building at level 1 with the old one's position, rotation and forward. It runs the
        /// normal setup on the new building and hides the old one. curUnlockData is read after the
        /// wait, so it must still be set; FinishUnlock clears it only after this step.
        /// </summary>
        System.Collections.IEnumerator DelayUnlockBuilding(PlanetSoldier building)
        {
            yield return new WaitForSeconds(2.0f);
            int buildingID = curUnlockData.buildingID;
            if (building != null)
            {
                int repairFx = GameData.GetIntPref("建筑修复特效ID");
                building.PlaySceneObjectEffect(repairFx);
                PlanetSoldier newying = _scene.CreateSoldierById(0, this._localPlayer, buildingID, 1);
                newying.SetPosition2d(building.position2d);
                newying.SetRotation(building.rotation);
                newying.SetForward(building.forward, true);
                _InitializeSceneSoldier(newying);
                StateFactor hiddenState = new StateFactor(EVolatileState._Hidden);
                hiddenState.PushTo(building);
            }
            FinishUnlock();
        }

        /// <summary>
        /// arg0 is the moving copy and arg1 the intention that ended. The handler unregisters
        /// itself first so it runs once. It then restores and animates the real NPC, destroys the
        /// copy after 0.2 seconds, drops the map entry and continues with the building step as
        /// TryUnlockSceneFunction does.
        /// </summary>
        void OnUnlockMoveDone(object arg0, object arg1)
        {
            PlanetSoldier soldier = arg0 as PlanetSoldier;
            IIntention intention = arg1 as IIntention;
            Debug.Log("移动完成" + intention.ToString());
            
            soldier.Unregister2("IntentExited", OnUnlockMoveDone);
            HomeController ctrler = GameStory.GetController<HomeController>();
            // The copy was created with the hidden NPC's id, so looking up the copy's id finds the
            // original's record.
            NPCInfo info = lockedNPCMap[soldier.id];
            info.soldier.SetPosition2d(info.pos);
            info.soldier.PlayAnim("NPCtanhuang");
            info.state.Pull();
            info.soldier.ClearInternalTags(ESoldierInternalTags.Unclickable);
            PlanetSoldierBubble.Setup(info.soldier);

            StartCoroutine(DelayDestory(soldier));

            if (lockedNPCMap.ContainsKey(soldier.id))
            {
                lockedNPCMap.Remove(soldier.id);
            }

            int buildingID = curUnlockData.buildingID;
            if (buildingID != 0)
            {
                PlanetSoldier building = ctrler.GetPlanetSoldier(buildingID);
                building.Focus(false);
                StartCoroutine(DelayUnlockBuilding(building));
            }
            else//针对 door 没有建筑
            {
                FinishUnlock();
            }
        }

        System.Collections.IEnumerator DelayDestory(PlanetSoldier soldier)
        {
            yield return new WaitForSeconds(0.2f);
            soldier._AutoDestroy(null);
        }

        /// <summary>
        /// Clears curUnlockData, which must be null for TryUnlockSceneFunction to start another
        /// item, then reports completion to PlayerManager and schedules the next attempt two
        /// seconds later through DelayMove.
        /// </summary>
        void FinishUnlock()
        {
            Debug.Log(curUnlockData.id + "解锁项已经完成。npc：" + curUnlockData.soldierID + " build" +curUnlockData.buildingID);
            curUnlockData = null;
            PlayerManager.GetFirstUnlockItem(true);
            PlayerManager.FinishUnlock();//无条件完成此解锁

            StartCoroutine(DelayMove());
        }

        System.Collections.IEnumerator DelayMove()
        {
            yield return new WaitForSeconds(2.0f);
            TryUnlockSceneFunction();
        }

        /// <summary>
        /// Freezes touch and disables the EventSystem object for the whole sequence;
        /// EndStepwiseUnlockEvent reverses both.
        /// </summary>
        public void StartStepwiseUnlockEvent()
        {
            Debug.Log("xxxxxxxxxxxxxxxxx开始逐步解锁，锁定操作");
            ME.UI.EventFallback.FreezeTouch();
            SetUISystemEnable(false);
        }

        public void EndStepwiseUnlockEvent()
        {
            Debug.Log("fffffffffffffffffff逐步解锁完成，解除锁定操作");
            ME.UI.EventFallback.UnfreezeTouch();
            SetUISystemEnable(true);
            
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so the cached reference is what lets a
        /// disabled EventSystem be re-enabled.
        /// </summary>
        void SetUISystemEnable(bool enableFlag)
        {
            if(lockedUISystemObj == null)
            {
                lockedUISystemObj = GameObject.Find("EventSystem");
            }
            lockedUISystemObj.SetActive(enableFlag);
        }
    }
}
