using System.Linq;
using ME;
using ME.Entity;
using ME.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle jobs from the start (story, skirmish and its replay, the level editor, boss assignment), and the
    // scene's rules they rest on (armor and the hero's death, a spell's cost and cooldown, the harvest buff, tasks).
    [Collection("Lua")]
    public class BattleTests
    {
        // Steps the battle's frames without the wall clock (nothing waits on a socket meanwhile).
        static void StepUntil(System.Func<bool> done, int frames)
        {
            for (int i = 0; i < frames && !done(); i++)
                EngineLoop.Step(Start.Play.FrameTime);
        }

        // The first episode's scene from home, past its prepare screen, running.
        static PlanetScene RunningStoryScene()
        {
            Start.Play.Run(new[] { "wait-for 主界面/buttons/pve" });
            GameStory.StartStoryBattle(0, 0);
            Start.Play.Run(new[] { "wait-for battle_prepare(Clone)/Start", "wait 30" });
            PlanetScene scene = GameStory.GetScene();
            scene.Ready();
            StepUntil(() => scene.state == EBattleState.Run, 30 * 3);
            return scene;
        }

        [Fact]
        public void StoryBattleIsWonByItsTasksAndPassedOnTheServer()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(StoryBattle));
        }

        static void StoryBattle()
        {
            using (var run = new GameRun())
            {
                Start.Play.Run(new[] {
                    "wait-for 主界面/buttons/pve", "click 主界面/buttons/pve", "wait-for 战斗选择界面/PVE", "click 战斗选择界面/PVE",
                    "wait-for PVE界面/Attack", "click stage1", "click PVE界面/Attack", "wait-for battle_prepare(Clone)/Start", "wait 30",
                    "click battle_prepare(Clone)/Start", "wait-for battle_run(Clone)/skills/skill0", "wait 150",
                    "click battle_run(Clone)/skills/skill0" });
                // The second episode is locked until the first is passed: its item refuses the click, the first is attacked.
                Assert.Equal(0, GameStory.GetSession<StorySession>().episode);
                PlanetScene scene = GameStory.GetScene();
                PlanetSoldier hero = scene.FindSoldierById(101);
                // The skill button's spell is cast once the hero reaches a target: it costs energy and cools down.
                StepUntil(() => hero.energy < 100f, 30 * 10);
                Assert.Equal(80f, hero.energy);
                Assert.True(hero.shapes.GetSpell(0).isCooling);

                StepUntil(() => scene.state == EBattleState.End, 30 * 90);
                Assert.Equal(EBattleResult.Win, scene.result);
                Assert.Equal(3, scene.stars);

                Start.Play.Run(new[] { "wait-for battle_settlement(Clone)/Exit", "click battle_settlement(Clone)/Exit", "wait-for 主界面/buttons/pve" });
                Assert.Equal(3, run.user.copyStars[3001]);
                // The first clear pays the award the settlement showed: 60 gems, 120 exp (30 before, 200 passes Lv.1).
                Assert.Equal(50 + 60, run.user.home.Get((int)pelvavio.AttrType.enmAttrType_Diamonds));
                Assert.Equal(50 + 60, PlayerManager.mainPlayer.properties.GetInteger(PropertyAlias.Gem));
                Assert.Equal(30 + 120, PlayerManager.mainSoldier.GetInteger("经验"));
                Assert.True(PlayerManager.mainStory.IsPassed(0, 0));
                Assert.True(PlayerManager.mainStory.IsAvailable(0, 1));
                Assert.NotNull(GameStory.GetSession<HomeSession>());

                // Won again, the passed first episode leaves the second one unpassed.
                Start.Play.Run(new[] {
                    "wait 90", "click 主界面/buttons/pve", "wait-for 战斗选择界面/PVE", "click 战斗选择界面/PVE",
                    "wait-for PVE界面/Attack", "click stage0", "click PVE界面/Attack", "wait-for battle_prepare(Clone)/Start", "wait 30",
                    "click battle_prepare(Clone)/Start", "wait-for battle_run(Clone)/skills/skill0", "wait 150",
                    "click battle_run(Clone)/skills/skill0" });
                Assert.Equal(0, GameStory.GetSession<StorySession>().episode);
                scene = GameStory.GetScene();
                StepUntil(() => scene.state == EBattleState.End, 30 * 90);
                Assert.Equal(EBattleResult.Win, scene.result);
                Assert.False(PlayerManager.mainStory.IsPassed(0, 1));
            }
        }
        // Skirmish: 战斗选择界面's PVP with no rival picked returns home; the nebula's rival planet → its base → attack
        // (no 蛇兰 left: 秒钻界面 pays it in gems) → the battle's tasks end it → in the harvest the user taps a gold pile,
        // then an elixir one, and the hero takes them → the server moves the cups and the loot by its answer and both
        // keep the report; then its replay from the mailbox.
        [Fact]
        public void SkirmishMovesCupsAndItsReportReplays()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(Skirmish));
        }

        static void Skirmish()
        {
            using (var run = new GameRun())
            {
                GameServer.Character rival = run.server.GetAllCharacters().Find(c => c != run.user && !run.user.friends.Contains(c.charid));
                run.user.home.assets[(int)pelvavio.AttrType.enmAttrType_Snorch] = 0;
                // 战斗选择界面's PVP with no rival picked yet: the match fails and home returns.
                Start.Play.Run(new[] { "wait-for 主界面/buttons/pve", "click 主界面/buttons/pve", "wait-for 战斗选择界面/PVP",
                    "click 战斗选择界面/PVP", "wait 150" });
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Start.Play.Run(new[] {
                    "wait-for 主界面/buttons/battle", "click 主界面/buttons/battle", "wait 150", "tap galaxy/fengwo1_1/pvp" + rival.charid,
                    "wait-for battle_prepare(Clone)/Start", "wait 30", "click battle_prepare(Clone)/Start", "wait-for 秒钻界面/sure",
                    "click 秒钻界面/sure", "wait-for battle_run(Clone)" });
                Assert.Equal(50 - GameServer.Server.IntPref("蛇兰价格"), run.user.home.Get((int)pelvavio.AttrType.enmAttrType_Diamonds));
                int[] kinds = { 301, 302 };
                string[] stores = { PropertyAlias.Gold, PropertyAlias.Elixir };
                int[] before = { PlayerManager.mainPlayer.properties.GetInteger(stores[0]), PlayerManager.mainPlayer.properties.GetInteger(stores[1]) };
                PlanetScene scene = GameStory.GetScene();
                float fightEnd = 0f;
                StepUntil(() => { if (scene.state < EBattleState.Harvest) fightEnd = scene.now; return scene.state == EBattleState.Harvest; }, 30 * 100);
                StepUntil(() => scene.state == EBattleState.Harvest && scene.dropCount >= 30, 30 * 100);
                // The gold pile nearest the hero, then the elixir one, each tapped until the hero has taken it.
                PlanetSoldier hero = scene.FindSoldierById(101);
                foreach (int kind in new[] { 6001, 6002 })
                {
                    PlanetSoldier pile = null;
                    scene.ForEachSoldier_unsafe(s => { if (s.id == kind && s.isAlive && (pile == null || hero.DistanceToPosition(s.position2d) < hero.DistanceToPosition(pile.position2d))) pile = s; });
                    Start.Play.Run(new[] { "tap objects/" + pile.localId });
                    StepUntil(() => !pile.isAlive, 30 * 20);
                }
                StepUntil(() => scene.state == EBattleState.End, 30 * 60);
                Assert.Equal(EBattleResult.Win, scene.result);

                Start.Play.Run(new[] { "wait-for battle_settlement(Clone)/Exit" });
                // 100 cups against 40: the win is worth 16 (the expected score 0.59), the loss costs 17.
                Assert.Equal(116, run.user.cup);
                Assert.Equal(23, rival.cup);
                Assert.Single(run.user.reports);
                Assert.Same(run.user.reports[0], rival.reports[0]);
                Assert.Equal(16, GameStory.GetSession<SkirmishSession>().changeCups);
                // The saved report stamps the fight's events with the scene's time as they happen, not 0 until the harvest.
                SkirmishReport report = SkirmishReport.CreateReader(run.user.reports[0]);
                var times = new System.Collections.Generic.List<float>();
                float time;
                while (report.ReadEvent(out time, out _, out _))
                    times.Add(time);
                report.Close();
                Assert.Contains(times, t => t > 0f && t < fightEnd);
                // What the hero took (the settlement's loot) is on the client's stores after Exit (the HUD's and the safe
                // store's), is the report's, and is off the rival's.
                var took = GameStory.GetSession<SkirmishSession>().changeResources.ToList();
                Start.Play.Run(new[] { "click battle_settlement(Clone)/Exit", "wait 120" });
                for (int i = 0; i < kinds.Length; i++)
                {
                    long taken = took.Where(kv => kv.key == kinds[i]).Sum(kv => kv.value);
                    Assert.True(taken > 0);
                    Assert.Equal(before[i] + taken, PlayerManager.mainPlayer.properties.GetInteger(stores[i]));
                    Assert.Equal(before[i] + taken, PlayerManager.mainPlayer.GetResource(kinds[i]));
                    Assert.Equal(taken, run.user.reports[0].harry.Where(kv => kv.key == kinds[i]).Sum(kv => kv.value));
                    Assert.Equal(1000 - taken, rival.home.Get(kinds[i]));
                }

                // Replay: the mailbox's attack report → 战报回放界面 plays its events, sped up, paused and resumed → 战报结果界面 → home.
                Start.Play.Run(new[] { "click 主界面/buttons/mail",
                    "wait-for 邮箱界面/tabs/attack", "click 邮箱界面/tabs/attack", "wait 30", "click reportItem(Clone)/replay",
                    "wait-for 战报回放界面/speed", "click 战报回放界面/speed" });
                var replay = GameStory.GetSession<SkirmishPlaySession>();
                Assert.NotNull(replay);
                Assert.Equal(2f, Time.timeScale);
                // Paused, the clock stands; resumed, it runs at the chosen speed.
                Start.Play.Run(new[] { "click 战报回放界面/pause" });
                Assert.Equal(0f, Time.timeScale);
                Start.Play.Run(new[] { "click 战报回放界面/pause" });
                Assert.Equal(2f, Time.timeScale);
                Start.Play.Run(new[] { "wait-for 战报结果界面/Quit" });
                Assert.Equal(0f, Time.timeScale);
                Start.Play.Run(new[] { "click 战报结果界面/Quit", "wait 60" });
                Assert.Equal(1f, Time.timeScale);
                Assert.NotNull(GameStory.GetSession<HomeSession>());
            }
        }

        // A strike's damage is reduced by the receiver's armor; the hero's death is counted by the episode's HeroDie
        // task, whose result ends the battle as lost; the lost copy stays unpassed on the server.
        [Fact]
        public void ArmorTakesItsShareAndHeroDeathLosesTheBattle()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(HeroDeath));
        }

        static void HeroDeath()
        {
            using (var run = new GameRun())
            {
                PlanetScene scene = RunningStoryScene();
                PlanetSoldier hero = scene.FindSoldierById(101);

                // A scout's strike: (power 1 + strength 12) less the hero's armor share, 4 / (4 + 100 x level 1).
                Skill strike = scene.FindSoldierById(3001).shapes.GetAttack(0);
                float before = hero.hitPoint;
                Damage.CreateBySkill(strike, hero, strike.data, strike.data.GetLevelData(0), EEquipPart.Count, 1f, 1f, 1f, false);
                Assert.Equal(13f * (1f - 4f / 104f), before - hero.hitPoint, 3);

                hero.ApplyHitPoint(-hero.hitPoint);
                hero.OnDie();
                StepUntil(() => scene.state == EBattleState.End, 30 * 5);
                Assert.Equal(EBattleResult.Lose, scene.result);
                Assert.Equal(0, scene.stars);
                Start.Play.Run(new[] { "wait 30" });
                Assert.False(run.user.copyStars.ContainsKey(3001));
                Assert.False(PlayerManager.mainStory.IsPassed(0, 0));
            }
        }

        // The spell (skill 3004: energy 20, cooldown 6 s) takes its cost and cools down; a use while cooling or short
        // of energy is refused, one after is cast. The episode's tasks give stars: two scouts down one (EnemyDie 3001,
        // objective 2), a first star within 60 s another (StarTime), the boss's death one more and the win.
        [Fact]
        public void SkillCooldownAndCostAndStarsFromTasks()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(SkillAndStars));
        }

        static void SkillAndStars()
        {
            using (new GameRun())
            {
                PlanetScene scene = RunningStoryScene();
                PlanetSoldier hero = scene.FindSoldierById(101);
                var scouts = scene.FindSoldiersByCat(ESoldierCat.Monster);
                System.Action<PlanetSoldier> kill = s => { if (s.isAlive) { s.ApplyHitPoint(-s.hitPoint); s.OnDie(); } EngineLoop.Step(Start.Play.FrameTime); };
                kill(scouts[0]);
                Assert.Equal(0, scene.stars);

                Skill spell = hero.shapes.GetSpell(0);
                Assert.Equal(ESkillUseResult.Pass, hero.UseSpellWithUsage(0));
                StepUntil(() => spell.isCooling, 30 * 20);
                Assert.Equal(80f, hero.energy);
                StepUntil(() => !spell.isCasting, 30);
                Assert.Equal(ESkillUseResult.NotReady, hero.UseSpellWithUsage(0));
                StepUntil(() => !spell.isCooling, 30 * 7);
                hero.SetEnergy(19f);
                Assert.Equal(ESkillUseResult.NoEnergy, hero.UseSpellWithUsage(0));
                hero.SetEnergy(20f);
                Assert.Equal(ESkillUseResult.Pass, hero.UseSpellWithUsage(0));
                StepUntil(() => spell.isCooling, 30 * 20);
                Assert.Equal(0f, hero.energy);

                kill(scouts[1]);
                Assert.Equal(2, scene.stars);
                // A scene whose object is inactive runs no coroutine: its end comes at once.
                scene.gameObject.SetActive(false);
                kill(scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader)[0]);
                Assert.Equal(EBattleState.End, scene.state);
                Assert.Equal(EBattleResult.Win, scene.result);
                Assert.Equal(3, scene.stars);
            }
        }

        // The harvest's buff on the hero (19, as the sessions give it when the enemies are down): while it lasts the
        // hero is invincible, a strike takes nothing; once it ends strikes hurt again.
        [Fact]
        public void HarvestBuffMakesTheHeroInvincible()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(HarvestBuff));
        }

        static void HarvestBuff()
        {
            using (new GameRun())
            {
                PlanetScene scene = RunningStoryScene();
                PlanetSoldier hero = scene.FindSoldierById(101);
                Skill strike = scene.FindSoldierById(3001).shapes.GetAttack(0);
                System.Func<float> hurt = () =>
                {
                    float before = hero.hitPoint;
                    Damage.CreateBySkill(strike, hero, strike.data, strike.data.GetLevelData(0), EEquipPart.Count, 1f, 1f, 1f, false);
                    return before - hero.hitPoint;
                };

                Buff buff = hero.CreateBuff(19, hero);
                Assert.True(hero.isInvicible);
                Assert.Equal(0f, hurt());
                buff.End();
                Assert.False(hero.isInvicible);
                Assert.True(hurt() > 0f);
            }
        }

        // A task counts only while enabled; it is achieved once at its objective, or on every count past
        // it when it repeats.
        [Fact]
        public void TaskIsAchievedAtItsObjective()
        {
            var once = new PlanetTask(ETaskType.EnemyDie, EBattleResult.AddStar, ETaskHint.None, 3001, 0, 2);
            var repeat = new PlanetTask(ETaskType.EnemyBossDie, EBattleResult.AddStar, ETaskHint.Repeat);
            int onceAchieved = 0, repeatAchieved = 0;
            once.Achieved += (s, e) => onceAchieved++;
            repeat.Achieved += (s, e) => repeatAchieved++;

            once.Commit();
            Assert.Equal(0, once.achieved);
            once.Start();
            repeat.Start();
            for (int i = 0; i < 3; i++)
            {
                once.Commit();
                repeat.Commit();
            }
            Assert.Equal(2, once.achieved);
            Assert.Equal(1, onceAchieved);
            Assert.Equal(3, repeatAchieved);
        }

        // The level editor opens a scene file; the user's changes there through the editor's window and keys (a soldier
        // row placed at a tapped point, another selected and deleted, one scaled, the terrain raised with the brush),
        // written by the game's writer (v30) into a copy of resources/, are read back by the game's reader when the
        // editor opens the scene again.
        [Fact]
        public void EditorChangeIsWrittenAndReadBack()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(EditorRoundTrip));
        }

        static void EditorRoundTrip()
        {
            string copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "editor-" + System.Guid.NewGuid().ToString("N"));
            foreach (string f in System.IO.Directory.GetFiles(Resources.RootPath, "*", System.IO.SearchOption.AllDirectories))
            {
                string to = System.IO.Path.Combine(copy, System.IO.Path.GetRelativePath(Resources.RootPath, f));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(to));
                System.IO.File.Copy(f, to);
            }
            Resources.RootPath = copy;
            try
            {
                using (new GameRun())
                {
                    Start.Play.Run(new[] { "wait-for 主界面/buttons/pve" });
                    GameStory.StartEditor(3001);
                    // The camera settles, then a right-button drag brings the scene's soldiers into view.
                    StepUntil(() => false, 200);
                    Start.Play.Run(new[] { "key Mouse1 swipe 640 650 640 133", "wait 10", "key Mouse1 swipe 640 650 640 133", "wait 60",
                        "editor editLayer Soldier", "editor SetActivator 2101 2", "swipe 1000 250 1000 150", "wait 10", "tap 1000 150", "wait 10",
                        "key Mouse1 tap 900 250", "wait 10", "tap 640 165", "key Delete", "wait 10",
                        "tap 640 165", "key RightShift key Equals 2",
                        "editor editLayer Terrain", "editor terrainEditMode TerrainHeight", "wait 10", "tap 300 150", "wait 5" });
                    PlanetScene scene = GameStory.GetScene();
                    Assert.Null(scene.FindSoldier(new Vector3(100, 0, 100), 1f, null));
                    Assert.Equal(3, scene.soldiersCount);
                    Assert.True(scene.grid.ReadHeight(19, 29) > 0f);

                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(copy, "data", "scenes", "data_3001.bytes"), new PlanetSceneWriter(scene).Write());
                    Resources.RootPath = copy;
                    GameStory.StartEditor(3001);
                    Start.Play.Run(new[] { "wait 60" });

                    scene = GameStory.GetScene();
                    Assert.Equal(30, scene.version);
                    Assert.Equal(3, scene.soldiersCount);
                    PlanetSoldier placed = scene.FindSoldierById(2101);
                    Assert.Equal(new Vector3(122, 0, 79), placed.position2d);
                    Assert.Equal(2, placed.level);
                    Assert.Null(scene.FindSoldier(new Vector3(100, 0, 100), 1f, null));
                    Assert.Equal(1.2f, scene.FindSoldierById(3001).scale, 3);
                    Assert.Equal(1f, scene.FindSoldierById(21).scale, 3);
                    Assert.True(scene.grid.ReadHeight(19, 29) > 0f);
                    Assert.Equal(1, scene.decoratorsCount);
                }
            }
            finally
            {
                System.IO.Directory.Delete(copy, true);
            }
        }

        // Boss assignment: colony → the galaxy's 布置Boss界面 → edit → an owned star's first slot takes the pool's boss →
        // leaving edit, the server holds the layout; then the friend's galaxy shows her boss on her star.
        [Fact]
        public void BossPlacedOnAStarIsHeldAndAFriendsBossesShow()
        {
            GameRun.Fresh(typeof(BattleTests), nameof(AssignBoss));
        }

        static void AssignBoss()
        {
            using (var run = new GameRun())
            {
                run.user.home.stars[1002] = new GameServer.HomeStar { id = 1002, scene = 1002 };
                run.Play("wait-for 主界面/buttons/colony", "wait 30", "click buttons/colony", "wait-for 布置Boss界面/panel/edit",
                    "click 布置Boss界面/panel/edit", "click planetTemplate_1/bossItem_0", "click pool/bossItem(Clone)",
                    "click 布置Boss界面/panel/edit", "wait 10");
                Assert.Equal(new[] { 3101, 0, 0 }, run.user.starBosses[1002]);
                Assert.Equal(3101, PlayerManager.mainPlayer.GetStar(1002).GetBossID(0));

                // Home from the galaxy, then the friend's.
                run.Play("click 布置Boss界面/panel/home", "wait 60");
                Assert.Equal(SwitchBase.EState.OnPlanet, Controller.galaxySwitch.state);
                run.Play("click buttons/friends", "wait-for 好友界面", "wait 10",
                    "click grid/friendItem(Clone)", "wait 5", "click buttons/buttonTemplate(Clone)", "wait-for 好友领地Boss界面", "wait 10");
                var slots = System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<ME.UI.AssignBossItem>(), i => i.isSlot);
                Assert.Equal(new[] { 3101, -1, -1 }, System.Array.ConvertAll(slots, i => i.bossId));

                // Home from the friend's galaxy once its flight in is done.
                run.Play("wait 20", "click 好友领地Boss界面/panel/home", "wait 60");
                Assert.Null(ME.UI.UIManager.Find("好友领地Boss界面"));
                Assert.Equal(SwitchBase.EState.OnPlanet, Controller.friendGalaxySwitch.state);

                // Home while still editing: the slot cleared in edit is saved and the galaxy leaves edit.
                run.Play("click buttons/colony", "wait-for 布置Boss界面/panel/edit", "click 布置Boss界面/panel/edit",
                    "click planetTemplate_1/bossItem_0", "click 布置Boss界面/panel/home", "wait 60");
                Assert.Equal(new[] { 0, 0, 0 }, run.user.starBosses[1002]);
                Assert.False(Controller.galaxySwitch.isAssignBoss);
                Assert.Equal(1f, Controller.galaxySwitch.mainPlanet.GetComponent<MeshRenderer>().material.GetColor(ME.Utils.ShaderEx.TintColorID).a);
            }
        }
    }
}
