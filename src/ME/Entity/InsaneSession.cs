/*
 * Runs a boss battle scene: staging mirrors the main player and listens for scene state changes.
 * Once loaded, the scene's Leader is replaced by an enemy copy at the player's level whose hit
 * points start at a stored fraction of maximum. State changes add the battle tasks when ready and
 * report the boss's remaining fraction when the battle ends.
 */
namespace ME.Entity
{
    public class InsaneSession : Session
    {
        PlanetSoldier _boss;

        public override string GetRootGUI()
        {
            return "战斗界面";
        }        

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();
            _localPlayer.SetPrototype(PlayerManager.mainPlayer);
            CreateController<InsaneController>();
            _scene.RegisterEvt("StateChanged", _scene_StateChanged, false);
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            _scene.Prepare();

            GetBoss();
        }

        /// <summary>
        /// The placed leader is killed and rebuilt for the enemy player at the same spot and
        /// forward. For example, a maximum of 5000 with a stored fraction of 0.4 starts at 2000 hit
        /// points, and the HP bar is hidden.
        /// </summary>
        void GetBoss()
        {
            PlanetSoldier boss = _scene.FindSoldierByKind(ESoldierKind.Leader);
            if (boss != null)
            {
                boss.OnDie();
                _boss = _scene.CreateSoldierById(0, GetEnemyPlayer(), boss.id, PlayerManager.mainPlayer.level,
                    null, null, ESoldierInternalTags.None, boss.position2d, UnityEngine.Quaternion.identity, boss.forward, 1f);
                if (_boss != null)
                {
                    float HPProcess = PlayerManager.curEVPBossHPProcess;
                    _boss.SetHitPoint_Internal(_boss.hitPointMax * HPProcess);
                    _boss.HideHud_hp();
                }
            }
        }

        void _scene_StateChanged(object sender)
        {
            if (_scene != null)
            {
                switch (_scene.state)
                {
                    // When the scene is ready, it adds a time task from the mission's battleTime
                    // if the mission data loads, and always adds a boss-death task.
                    case ME.Scene.EBattleState.Ready:
                        var mission = GameData.LoadEVPMissionData(PlayerManager.curEVPMissionID);
                        if (mission != null)
                        {
                            _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.Time, ME.Scene.EBattleResult.AskStars, ME.Scene.ETaskHint.None, mission.battleTime, 0, 1));
                        }
                        _scene.AddTask(new ME.Scene.PlanetTask(ME.Scene.ETaskType.EnemyBossDie, ME.Scene.EBattleResult.AskStars, ME.Scene.ETaskHint.None, 1, 0, 1));
                        break;
                    case ME.Scene.EBattleState.Run:
                        break;
                    // Reports the same fraction form that was read at load, e.g. 1200 of 5000
                    // gives 0.24; with no boss, 0 is sent.
                    case ME.Scene.EBattleState.End:
                        if (_boss != null)
                        {
                            PlayerManager.SC_EndEVPBattle(_boss.hitPoint / _boss.hitPointMax);
                        }
                        else
                        {
                            PlayerManager.SC_EndEVPBattle(0.0f);
                        }
                        break;
                    case ME.Scene.EBattleState.Destroy:
                        PlayerManager.DestroyEVPBattle();
                        break;
                    default:
                        break;
                }
            }
        }

    }
}
