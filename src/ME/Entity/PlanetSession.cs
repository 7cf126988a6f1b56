/*
 * Runs the planet home scene by mirroring the main player's soldier data onto the scene. Staging
 * subscribes to the player's soldier-added, moved, guard-change, upgrade and boss-change
 * notifications, ties the local scene player to the main player, recreates the main soldier and
 * creates a HomeController, and OnDestroy removes the same subscriptions. When the scene has
 * loaded, it initializes the soldiers already there, places the home planet and resource soldiers
 * from star scene data, builds the bosses, and then prepares and begins the scene. Each handler
 * finds the scene soldier built from the changed player soldier and updates its position, guard
 * spawner or level.
 */
using UnityEngine;
using System.Collections.Generic;
using ME.Media.Super24;
using ME.UI;
using ME.Scene;

namespace ME.Entity
{
    public class PlanetSession : Session
    {
        /// <summary>
        /// Main player captured at staging and cleared in OnDestroy after its handlers are removed.
        /// The same instance must be used for both so every unsubscription matches a subscription.
        /// </summary>
        private Player _pPlayer;
        /// <summary>
        /// Created at staging. CreateBosses destroys every entry and clears the list before it
        /// rebuilds the bosses.
        /// </summary>
        private List<PlanetSoldier> _boss;

        public PlanetSession()
        {

        }

        /// <summary>
        /// Turns off the level layer that the base Session allows by default.
        /// </summary>
        public override bool isLayerAvailable { get { return false; } }
        /// <summary>
        /// The base OnSceneStaging loads the GUI proxy named by this key.
        /// </summary>
        public override string GetRootGUI()
        {
            return "主界面";
        }

        public override void OnSceneStaging()
        {
            // Runs first so that the scene is handed to this session, its tasks are cleared and
            // the GUI proxy is started before any listener or soldier is set up.
            base.OnSceneStaging();

            // Must exist before the boss-change handler is attached, because CreateBosses iterates
            // it.
            _boss = new List<PlanetSoldier>();

            // attach the listener
            _pPlayer = PlayerManager.mainPlayer;
            // Without a main player no listener is attached. OnDestroy checks the same field, so
            // it only removes what was added.
            if (_pPlayer != null)
            {
                _pPlayer.SoldierAdded += player_SoldierAdded;
                _pPlayer.SoldierMoved += player_SoldierMoved;
                _pPlayer.SoldierGuardIdChanged += player_SoldierGuardIdChanged;
                // Upgrade notifications are keyed by strings, and each key must match the one
                // passed to Unregister1 in OnDestroy.
                _pPlayer.Register1("UpgradeBegin", player_UpgradeBegin);
                _pPlayer.Register1("UpgradeStop", player_UpgradeStop);
                _pPlayer.Register1("UpgradeEnd", player_UpgradeEnd);
                // Any boss change rebuilds all three boss slots through CreateBosses.
                _pPlayer.bossChangeHandler += CreateBosses;
            }

            // Ties the local scene player to the main player before soldiers are rebuilt and
            // looked up by prototype.
            _localPlayer.SetPrototype(_pPlayer);

            // Clears the local player and recreates its main soldier, which
            // _InitializeSceneSoldier later moves next to the home building.
            ResetSceneSoldiers();

            // create the session controller
            CreateController<HomeController>();
        }
        public override void OnSceneLoaded()
        {
            // The base call enables the GUI proxy that was loaded, disabled, during staging.
            base.OnSceneLoaded();

            GameTrace.BatchCommand_Always();

            // Soldiers already in the scene go through the same initializer as those created
            // below, so buildings get bubbles and the home building is focused.
            _scene.ForEachSoldier_unsafe(_InitializeSceneSoldier);
            
            // The home planet is loaded only when the main player owns a star for this scene. The
            // star's attribute type selects the model preference.
            PlayerStar star = _pPlayer.GetStarBySceneID(_scene.id);
            if (star != null)
                LoadResourcePlanetHome(_localPlayer,star.data.attrType,_InitializeSceneSoldier);

            
            // Resource soldiers come from randomly chosen groups whose total food stays within the
            // scene's limit.
            LoadResourcePlanetSoldier(_localPlayer, _InitializeSceneSoldier);
            
            // Called directly with null arguments because the method ignores them. The same method
            // also runs as the boss-change handler.
            CreateBosses(null,null);
            
            // The scene is prepared and begun only after all soldiers and bosses exist.
            _scene.Prepare();
            _scene.Begin();

            _scene._AttachLedHolder();
            _scene._AttachLed();
        }

        /// <summary>
        /// Rebuilds the scene bosses from the star's three boss slots, and does nothing when the
        /// player has no star for this scene. A slot whose id has no boss in the roster is passed
        /// as id 0 and level 0. For example, slots holding roster bosses 12 at level 3, nothing,
        /// and 7 at level 1 produce _CreateBoss(12, 3, 0, 0, 7, 1).
        /// </summary>
        private void CreateBosses(object ob, System.EventArgs ar)
        {
            PlayerStar star = _pPlayer.GetStarBySceneID(_scene.id);
            if (star == null)
                return;


            for (int i = 0; i < _boss.Count; i++)
            {
                // DestroyImmediate removes each object within this call, so it is gone before
                // _CreateBoss runs.
                Object.DestroyImmediate(_boss[i]);
            }
            _boss.Clear();
            List<int> ids = new List<int>();
            List<int> lvs = new List<int>();
            // Exactly three slots are read, so the fixed six-argument call below can index both
            // lists from 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                int id = star.GetBossID(i);
                PlayerBoss boss = _pPlayer.roster.GetBoss(id);
                if (boss == null)
                {
                    ids.Add(0);
                    lvs.Add(0);
                }
                else
                {
                    ids.Add(boss.id);
                    lvs.Add(boss.level);
                }
            }

            _scene._CreateBoss(ids[0], lvs[0], ids[1], lvs[1], ids[2], lvs[2]);
        }

        /// <summary>
        /// The base cleanup runs first: it clears both scene players and destroys the controller
        /// and GUI, skipping that work on a repeated call. The unsubscriptions below mirror
        /// OnSceneStaging one for one, and clearing _pPlayer keeps a second call from repeating
        /// them.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_pPlayer != null)
            {
                _pPlayer.SoldierAdded -= player_SoldierAdded;
                _pPlayer.SoldierMoved -= player_SoldierMoved;
                _pPlayer.SoldierGuardIdChanged -= player_SoldierGuardIdChanged;
                _pPlayer.Unregister1("UpgradeBegin", player_UpgradeBegin);
                _pPlayer.Unregister1("UpgradeStop", player_UpgradeStop);
                _pPlayer.Unregister1("UpgradeEnd", player_UpgradeEnd);
                _pPlayer.bossChangeHandler -= CreateBosses;
                _pPlayer = null;
            }
        }

        /// <summary>
        /// The sender is the moved player soldier. Its scene counterpart takes the new 2D position
        /// first, so the guard refresh afterwards sends guards around the new position.
        /// </summary>
        private void player_SoldierMoved(object sender, System.EventArgs e)
        {
            PlayerSoldier newguy = sender as PlayerSoldier;
            if (newguy != null)
            {
                PlanetSoldier oldguy = _localPlayer.FindSoldierByPrototype(newguy);
                if (oldguy != null)
                {
                    oldguy.SetPosition2d(newguy.position2d);
                    _InitializeSoldierComponents(oldguy);
                }
            }
        }

        //监听建筑物新增事件，在星图上添加相应的建筑
        private void player_SoldierAdded(object sender, System.EventArgs e)
        {
            PlayerSoldier newguy = sender as PlayerSoldier;
            if (newguy != null)
            {
                // The new player soldier is imported as a building. A scene soldier is then
                // created from the returned local id and passed through the same initializer used
                // on scene load.
                pelvavio.battle.ClientBattleBuild build = this._localPlayer.ImportAsBuilding(newguy);

                this._localPlayer.CreateSoldierByTemplate(build.localid, null, this._InitializeSceneSoldier);
            }
        }

        /// <summary>
        /// Copies the prototype's guard id and level into the template. With a non-zero id, Run is
        /// called whether the spawner is new or already present, unlike
        /// _InitializeSoldierComponents, which only runs a newly added spawner. A guard id of 0
        /// leaves any existing spawner untouched.
        /// </summary>
        private void player_SoldierGuardIdChanged(object sender, System.EventArgs e)
        {
            PlayerSoldier newguy = sender as PlayerSoldier;
            if (newguy != null)
            {
                PlanetSoldier oldguy = _localPlayer.FindSoldierByPrototype(newguy);
                if (oldguy != null && oldguy.template != null)
                {
                    oldguy.template.guard_id = oldguy.prototype.GetGuardId();
                    oldguy.template.guard_level = oldguy.prototype.GetGuardLevel();
                    if (oldguy.template.guard_id != 0)
                    {
                        // A missing spawn component is added here, then the spawner is run.
                        var spawn = oldguy.GetComponent<PlanetSoldierSpawn>();
                        if (spawn == null)
                            spawn = oldguy.gameObject.AddComponent<PlanetSoldierSpawn>();
                        spawn.Run(oldguy, oldguy.template.guard_id, oldguy.template.guard_level, 5.0f);
                    }
                }
            }
        }

        private void player_UpgradeBegin(object co)
        {
        }

        private void player_UpgradeStop(object co)
        {
        }

        /// <summary>
        /// Only the end of an upgrade changes the scene. The scene soldier built from the upgraded
        /// player soldier is upgraded, and any other payload type is ignored.
        /// </summary>
        private void player_UpgradeEnd(object co)
        {
            PlayerSoldierCoolingUpgrade obj = co as PlayerSoldierCoolingUpgrade;
            if (obj != null)
            {
                PlanetSoldier oldguy = _localPlayer.FindSoldierByPrototype(obj.who);
                if (oldguy != null)
                {
                    oldguy.Upgrade();
                }
            }
        }

        private bool _ReadTemplate(SoldierTemplate template)
        {
            if (template.asMain)
            {
                return true;
            }


            return true;
        }

        /// <summary>
        /// Buildings get a bubble. The home building is also focused, and the local main soldier is
        /// placed 5 units toward negative z from it, so a home at (10, 0, 20) puts the main soldier
        /// at (10, 0, 15). This relies on ResetSceneSoldiers having created the main soldier during
        /// staging. Soldiers that are not buildings are left unchanged.
        /// </summary>
        private void _InitializeSceneSoldier(PlanetSoldier soldierInst)
        {
            if (soldierInst.type == ESoldierType.Building)
            {
                PlanetSoldierBubble.Setup(soldierInst);
                if (soldierInst.kind == ESoldierKind.Home)
                {
                    soldierInst.Focus(true);
                    _localPlayer.GetMainSoldier().SetPosition2d(soldierInst.position2d + new Vector3(0.0f, 0.0f, -5.0f));
                }
            }
        }

        /// <summary>
        /// Refreshes guard data from the prototype. With a non-zero guard id, a missing spawner is
        /// added and run. An existing spawner is not rerun; instead each of its slaves reloads its
        /// behaviour and is sent to a random point within 5 units on x and z, so a soldier at (0,
        /// 0, 0) gives a point inside (-5..5, 0, -5..5).
        /// </summary>
        private void _InitializeSoldierComponents(PlanetSoldier soldierInst)
        {
            if (soldierInst == null)
                return;

            if (soldierInst.template != null)
            {
                soldierInst.template.guard_id = soldierInst.prototype.GetGuardId();
                soldierInst.template.guard_level = soldierInst.prototype.GetGuardLevel();
                if (soldierInst.template.guard_id != 0)
                {

                    var spawn = soldierInst.GetComponent<PlanetSoldierSpawn>();
                    if (spawn == null)
                    {
                        spawn = soldierInst.gameObject.AddComponent<PlanetSoldierSpawn>();
                        spawn.Run(soldierInst, soldierInst.template.guard_id, soldierInst.template.guard_level, 5.0f);
                    }
                    else
                    {

                        spawn.ForEachSlave_unsafe(soldier =>
                        {
                            soldier.LoadBehaviour("general/家园营地小兵");
                            soldier.SetIntentPoint(soldierInst.position2d + new Vector3(Random.Range(-5.0f, 5.0f), 0.0f, Random.Range(-5.0f, 5.0f)));
                        });
                    }
                }
            }
        }

        public override void ResetSceneSoldiers()
        {
            // Empties the local player, then recreates only its main soldier from template 0, with
            // content read from a string preference.
            _localPlayer.Clear();

            var content = GameData.GetStrPref("手操BT");
            _localPlayer.CreateMainSoldierByTemplate(0, content, string.Empty);
        }
    }
}
