/*
 * Runs a battle-screen session that uses the main player as prototype for both the local and the
 * enemy side. Staging creates a SandboxController and then builds every templated enemy soldier,
 * passing each one through _OnInitializeSoldier. Loading only prepares the scene. Buildings get
 * guard spawners and the home building gets a bitmap from the main player, while main soldiers
 * that are not buildings face a random direction.
 */
using UnityEngine;
using ME.Media.Super24;
using ME.Scene;
using ME.Sheet;

namespace ME.Entity
{
    public class SandboxSession : Session
    {
        public SandboxSession()
        {
        }

        public override string GetRootGUI()
        {
            return "战斗界面";
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();

            _localPlayer.SetPrototype(PlayerManager.mainPlayer);
            // The enemy side gets the same prototype, so its soldiers are built from the main
            // player's own data.
            _enemyPlayer.SetPrototype(PlayerManager.mainPlayer);

            CreateController<SandboxController>();

            // Enemy soldiers are created during staging, and the scene is prepared afterwards in
            // OnSceneLoaded.
            _enemyPlayer.CreateAllSoldiersByTemplate(null, _OnInitializeSoldier);
        }
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            _scene.Prepare();
        }

        void _OnInitializeSoldier(PlanetSoldier who)
        {
            if(who.type == ESoldierType.Building)
            {
                _InitializeSoldierComponents(who);
                if (who.kind == ESoldierKind.Home)
                {
                    // The home building gets a bitmap filled from the main player and is
                    // unfocused, unlike PlanetSession, which focuses it.
                    who.gameObject.AddComponent<PlanetSoldierBitmap>().SetData(PlayerManager.mainPlayer);
                    who.Focus(false);
                }
            }
            else if(who.isMain)
            {
                // Random x and z in -1..1 with y fixed at 0 give a random horizontal facing.
                who.SetForward(new Vector3(Random.Range(-1.0f, 1.0f), 0.0f, Random.Range(-1.0f, 1.0f)), true);
            }
        }


        /// <summary>
        /// Performs the same guard-spawner refresh as PlanetSession: a new spawner is added and
        /// run, while an existing one only has its slaves reloaded and sent near the soldier.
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
    }
}
