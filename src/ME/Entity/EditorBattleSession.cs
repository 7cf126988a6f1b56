/*
 * Sets up the editor's battle session. Staging gives the local player the main player's prototype,
 * adds the turn controller and builds every enemy soldier from templates. Loading then loads the
 * enemy's resources and prepares the scene. Both steps hand each soldier to one callback,
 * _OnInitializeSoldier, which fits buildings with guard spawners, marks the home, and turns a
 * non-building main soldier to a random heading. Guard id and level are copied from the soldier's
 * prototype onto its template before any spawner reads them.
 */
using System;
using UnityEngine;

using LuaInterface;

namespace ME.Entity
{
    public class EditorBattleSession : Session
    {
        public EditorBattleSession()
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
            // 回合控制器
            this.CreateController<EditorBattleController>();
            // Enemy soldiers are created with null as the first argument, and each one goes
            // through _OnInitializeSoldier as it is made.
            _enemyPlayer.CreateAllSoldiersByTemplate(null, new Action<PlanetSoldier>(_OnInitializeSoldier));
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            // 加载敌方单位
            LoadResourcePlanetSoldier(_enemyPlayer, new Action<PlanetSoldier>(_OnInitializeSoldier));
            _scene.Prepare();
        }

        /// <summary>
        /// Buildings get guard setup, and only the Home kind also gets a bitmap bound to the main
        /// player and Focus(false). A non-building main soldier only gets a random facing, and any
        /// other soldier is left as it is.
        /// </summary>
        private void _OnInitializeSoldier(PlanetSoldier who)
        {
            if (who.type == ESoldierType.Building)
            {
                _InitializeSoldierComponents(who);
                // 建筑家园
                if (who.kind == ESoldierKind.Home)
                {
                    who.gameObject.AddComponent<PlanetSoldierBitmap>().SetData(PlayerManager.mainPlayer);
                    who.Focus(false);
                }
            }
            else if (who.isMain)
            {
                // The x and z values are each drawn from -1 to 1 with y at 0, so the facing stays
                // on the ground plane.
                who.SetForward(new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f)), true);
            }
        }

        private void _InitializeSoldierComponents(PlanetSoldier soldierInst)
        {
            // A null soldier is ignored.
            if (soldierInst == null) {
                return;
            }
            if (soldierInst.template != null)
            {
                // Guard data from the prototype overwrites the template's fields on every call. A
                // guard_id of 0 leaves any spawner untouched.
                soldierInst.template.guard_id = soldierInst.prototype.GetGuardId();
                soldierInst.template.guard_level = soldierInst.prototype.GetGuardLevel();
                if (soldierInst.template.guard_id != 0)
                {
                    PlanetSoldierSpawn spawn = soldierInst.GetComponent<PlanetSoldierSpawn>();
                    // On the first call for a soldier the spawner is added and started with the
                    // guard id and level. A repeat call finds the component and instead reloads
                    // every slave's behaviour and sends it to a random point within 5 on x and z.
                    // For example, a position of (10,0,10) gives a point between (5,0,5) and
                    // (15,0,15).
                    if (spawn == null)
                    {
                        spawn = soldierInst.gameObject.AddComponent<PlanetSoldierSpawn>();
                        spawn.Run(soldierInst, soldierInst.template.guard_id, soldierInst.template.guard_level, 5f);
                    }
                    else
                    {
                        spawn.ForEachSlave_unsafe((soldier)=> {
                            soldier.LoadBehaviour("general/家园营地小兵");
                            soldier.SetIntentPoint(soldierInst.position2d + new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, UnityEngine.Random.Range(-5f, 5f)));
                        });
                    }
                }
            }
        }

    }
}
