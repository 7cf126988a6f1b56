using System;
using System.Collections.Generic;
using ME;
using ME.Entity;
using ME.UI;
using pelvavio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The home base jobs from the start against the in-process server stand-in.
    [Collection("Lua")]
    public class HomeTests
    {
        // The start up to the main screen of the home scene.
        static GameRun Home(Action<GameServer.Character> setup = null)
        {
            var run = new GameRun();
            if (setup != null)
                setup(run.user);
            Until(() => Main() != null && Main().isActiveAndEnabled);
            return run;
        }

        static MainUI Main() { return UnityEngine.Object.FindObjectOfType<MainUI>(); }

        static Player player { get { return PlayerManager.mainPlayer; } }

        static void Until(Func<bool> done) { Start.Host.Run(900, 1f / 30f, done); }

        // Job 1: the HUD shows the server's values after login, and an asset change from the server moves them.
        [Fact]
        public void HudShowsServerValues() { GameRun.Fresh(typeof(HomeTests), nameof(Hud)); }

        static void Hud()
        {
            using (GameRun run = Home())
            {
                MainUI main = Main();
                Assert.Equal("tester", main.playername.text);
                Assert.Equal(1000, player.properties.GetInteger("金币数量"));
                Assert.Equal("50", main.gemValue.text);
                Assert.Equal(1, PlayerManager.mainSoldier.level);
                Assert.Equal(30f / 200f, main.expBar.value, 3);
                // the loaded home scene, with no decorators queued, has its reach map for the 5 agent types
                Assert.Equal(5, GameStory.GetScene().grid.GetPlanetCellWrapped(0, 0).reachfire.Count);

                run.server.Push(run.user, run.server.ChangeAssets(run.user, new KeyValuePair<int, long>(301, 234)));
                Until(() => player.properties.GetInteger("金币数量") == 1234 && !main.goldChanger.isChanging);
                Assert.Equal(1234, main.goldChanger.DisplayValue);
            }
        }
        // Job 2: shop → a building card → tap a free place → it stands, the server holds it and took the gold.
        [Fact]
        public void ShopBuildsABuilding() { GameRun.Fresh(typeof(HomeTests), nameof(Shop)); }

        static void Shop()
        {
            using (GameRun run = Home())
            {
                run.Play("click buttons/shop", "wait-for BuildingID2003", "click BuildingID2003/front/buy", "wait 10");
                Tap(new Vector3(40, 0, 40));
                Until(() => player.FindSoldierByKind(ESoldierKind.ElixirCollector) != null);
                run.Play("wait 10");
                Assert.Equal(850, player.properties.GetInteger("金币数量"));
                Assert.Contains(run.user.home.buildings, b => b.id == 2003 && b.x == 40 && b.z == 40);
                Assert.NotNull(GameStory.GetScene().FindSoldierById(2003));

                // tap it → its menu → speed up with gems → level 1
                Tap(new Vector3(40, 0, 40));
                run.Play("wait-for funItems/加速", "click funItems/加速", "wait-for 建筑完成界面/sure", "click 建筑完成界面/sure");
                Until(() => player.FindSoldierByKind(ESoldierKind.ElixirCollector).level == 1);
                Assert.Equal(49, player.properties.GetInteger("钻石数量"));
                Assert.Contains(run.user.home.buildings, b => b.id == 2003 && b.level == 1 && b.cdEnd == 0);

                // the gold collector: upgrade (row 2 costs 300) → cooling → speed up → level 2
                Tap(new Vector3(32, 0, 24));
                run.Play("wait-for funItems/升级", "click funItems/升级", "wait-for 建筑升级界面/upgrade", "click 建筑升级界面/upgrade", "wait 10");
                Assert.NotNull(player.FindCoolingUpgrade(player.FindSoldierByKind(ESoldierKind.GoldCollector)));
                Assert.Equal(550, player.properties.GetInteger("金币数量"));
                Tap(new Vector3(32, 0, 24));
                run.Play("wait-for funItems/加速", "click funItems/加速", "wait-for 建筑完成界面/sure", "click 建筑完成界面/sure");
                Until(() => player.FindSoldierByKind(ESoldierKind.GoldCollector).level == 2);

                // the storage: upgrade (400) and cancel → the gold comes back
                Tap(new Vector3(24, 0, 32));
                run.Play("wait-for funItems/升级", "click funItems/升级", "wait-for 建筑升级界面/upgrade", "click 建筑升级界面/upgrade", "wait 10");
                Assert.Equal(150, player.properties.GetInteger("金币数量"));
                Tap(new Vector3(24, 0, 32));
                run.Play("wait-for funItems/取消", "click funItems/取消", "wait-for 建筑取消界面/sure", "click 建筑取消界面/sure", "wait 10");
                Assert.Equal(550, player.properties.GetInteger("金币数量"));
                Assert.Null(player.FindCoolingUpgrade(player.FindSoldierByKind(ESoldierKind.GoldStorage)));

                // collect from the gold collector → gold up
                Tap(new Vector3(32, 0, 24));
                run.Play("wait-for funItems/收集", "click funItems/收集");
                Until(() => player.properties.GetInteger("金币数量") > 550);
                Assert.Equal(run.user.home.Get(301), player.properties.GetInteger("金币数量"));
            }
        }

        // Job 2's harmless mistake: an upgrade with too little gold → 秒钻界面 offers the missing gold's gems → paying
        // them starts the upgrade, the server taking the gold held and the gems.
        [Fact]
        public void UpgradeShortOfGoldPaysGems() { GameRun.Fresh(typeof(HomeTests), nameof(ShortOfGold)); }

        static void ShortOfGold()
        {
            using (GameRun run = Home(c => c.home.assets[301] = 120))
            {
                Tap(new Vector3(32, 0, 24));
                run.Play("wait-for funItems/升级", "click funItems/升级", "wait-for 建筑升级界面/upgrade", "click 建筑升级界面/upgrade", "wait-for 秒钻界面/sure");
                int gems = GameTransaction.GetGemForResource(301, 300 - 120);
                Assert.Equal(gems.ToString(), Shown<RichUI>().costDiamond.text);
                run.Play("click 秒钻界面/sure", "wait 10");
                Assert.Null(UIManager.Find("秒钻界面"));
                Assert.NotNull(player.FindCoolingUpgrade(player.FindSoldierByKind(ESoldierKind.GoldCollector)));
                Assert.NotEqual(0, run.user.home.buildings.Find(b => b.id == GameServer.Server.GoldCollectorId).cdEnd);
                Assert.Equal(0, run.user.home.Get(301));
                Assert.Equal(50 - gems, run.user.home.Get(303));
                Assert.Equal(50 - gems, player.properties.GetInteger("钻石数量"));
            }
        }

        // A tap on the screen where the map cell at wrap2d shows (its middle: a tap finds the cell under it) through the
        // main camera, once the camera is at rest (it eases in on the home and on a bought building); then the frames it takes.
        internal static void Tap(Vector3 wrap2d)
        {
            Transform camera = Camera.main.transform;
            Vector3 last = Vector3.zero;
            Start.Host.Run(90, 1f / 30f, () => { bool still = camera.position == last; last = camera.position; return still; });
            Vector3 ground = Vector3.zero, normal = Vector3.zero;
            GameStory.GetScene().represent.TranslatePosition(wrap2d + new Vector3(0.5f, 0f, 0.5f), ref ground, ref normal);
            Vector3 p = Camera.main.WorldToScreenPoint(ground);
            Start.Play.Run(new[] { string.Format("tap {0} {1}", (int)p.x, (int)p.y), "wait 10" });
        }

        static T Shown<T>() where T : UnityEngine.Object
        {
            Until(() => UnityEngine.Object.FindObjectOfType<T>() != null);
            return UnityEngine.Object.FindObjectOfType<T>();
        }
        // Job 4: a camp's menu → 营地驻扎界面 → a monster stands guard; the capsule → two monsters queued and saved;
        // an item's info → 小兵信息界面.
        [Fact]
        public void CampGuardAndCapsuleQueue() { GameRun.Fresh(typeof(HomeTests), nameof(CampAndCapsule)); }

        static void CampAndCapsule()
        {
            using (GameRun run = Home())
            {
                Tap(new Vector3(16, 0, 24));
                run.Play("wait-for funItems/驻扎", "click funItems/驻扎", "wait-for 小兵2102/button", "click 小兵2102/button", "click 营地驻扎界面/sure");
                Until(() => player.FindSoldierByKind(ESoldierKind.Camp).GetGuardId() == 2102);
                Assert.Equal(2102, player.FindSoldierByKind(ESoldierKind.Camp).GetGuardId());
                Assert.Equal(2102, run.user.home.buildings.Find(b => b.id == GameServer.Server.CampId).guard);
                Assert.True(GameObject.Find("小兵2102").GetComponent<CampMonsterItem>().checkMark.activeSelf);
                run.Play("click 营地驻扎界面/close");

                Tap(new Vector3(24, 0, 16));
                run.Play("wait-for funItems/胶囊", "click funItems/胶囊", "wait-for 小兵Item2101/button",
                    "click 小兵Item2101/button", "click 小兵Item2101/button", "click 小兵Item2102/button", "click 胶囊界面/close");
                Until(() => player.queue.GetQueueSlot(1).id == 2102);
                Assert.Equal(2102, player.queue.GetQueueSlot(1).id);
                Assert.Equal(2, player.queue.GetQueueSlot(0).count);
                Assert.Equal(2, run.user.home.capsule[0].value);
                Assert.Equal(2102, run.user.home.capsule[1].key);

                Tap(new Vector3(24, 0, 16));
                run.Play("wait-for funItems/胶囊", "click funItems/胶囊", "wait-for 小兵Item2102/info", "click 小兵Item2102/info", "wait-for 小兵信息界面");
                Assert.Equal(2102, UnityEngine.Object.FindObjectOfType<SoldierInfoUI>().data.id);
            }
        }
        // Job 5 (level up): an exp change past the level → the level goes up and 升级界面 shows it.
        [Fact]
        public void ExpPastTheLevelOpensLevelUp() { GameRun.Fresh(typeof(HomeTests), nameof(LevelUp)); }

        static void LevelUp()
        {
            using (GameRun run = Home())
            {
                run.server.Push(run.user, run.server.GainExp(run.user, 200));
                run.Play("wait-for 升级界面/level", "wait 2", "screen");
                Assert.Equal(2, PlayerManager.mainSoldier.level);
                Assert.Equal(30, PlayerManager.mainSoldier.GetInteger("经验"));
                Assert.Equal(2, run.user.level);
                Assert.Equal(UIUtils.FormatLevel(2), UnityEngine.Object.FindObjectOfType<LevelUpUI>().level.text);
                run.Play("click 升级界面/close");
                Assert.Null(UIManager.Find("升级界面"));
            }
        }
        // Job 3: a building's 摆放 → the home editor (副星地形界面) → pick the building and drag it; a click on the screen's
        // UI (its kind toggle, already on) puts it down and the server holds its new place; back to the planet.
        [Fact]
        public void EditorMovesABuilding() { GameRun.Fresh(typeof(HomeTests), nameof(Editor)); }

        static void Editor()
        {
            using (GameRun run = Home())
            {
                Tap(new Vector3(32, 0, 24));
                run.Play("wait-for funItems/摆放", "click funItems/摆放", "wait-for 副星地形界面/back", "wait 30");
                Assert.NotNull(GameStory.GetSession<HomeEditorSession>());
                PlanetSoldier collector = GameStory.GetScene().FindSoldierById(GameServer.Server.GoldCollectorId);
                Assert.NotNull(collector);
                Tap(collector.position2d);
                Assert.Same(collector, GameStory.GetScene().picker.target);
                Vector3 from = Camera.main.WorldToScreenPoint(collector.transform.position);
                run.Play(string.Format("swipe {0} {1} {2} {3}", (int)from.x, (int)from.y, (int)from.x + 80, (int)from.y), "wait 30",
                    "click 副星地形界面/toggles/kind1", "wait 10");
                GameServer.HomeBuilding b = run.user.home.buildings.Find(x => x.id == GameServer.Server.GoldCollectorId);
                Assert.NotEqual(new Vector2(32, 24), new Vector2(b.x, b.z));
                Assert.Equal(new Vector2(b.x, b.z), new Vector2(player.FindSoldierByKind(ESoldierKind.GoldCollector).position2d.x, player.FindSoldierByKind(ESoldierKind.GoldCollector).position2d.z));
                run.Play("click 副星地形界面/back", "wait-for 主界面", "wait 10");
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Assert.Equal(new Vector2(b.x, b.z), new Vector2(GameStory.GetScene().FindSoldierById(GameServer.Server.GoldCollectorId).position2d.x, GameStory.GetScene().FindSoldierById(GameServer.Server.GoldCollectorId).position2d.z));
            }
        }
        // Job 5 (stars): the colony button → the galaxy → a locked star → 副星解锁界面 → open it: the server takes the
        // materials (its row's om) and the player owns the star.
        [Fact]
        public void ColonyOpensALockedStar() { GameRun.Fresh(typeof(HomeTests), nameof(OpenStar)); }

        static void OpenStar()
        {
            using (GameRun run = Home())
            {
                run.Play("wait 30", "click buttons/colony", "wait 60", "tap deputy1", "wait-for 副星解锁界面/open", "click 副星解锁界面/open", "wait 30");
                Assert.NotNull(player.GetStar(1002));
                Assert.True(run.user.home.stars.ContainsKey(1002));
                Assert.Equal(500, run.user.home.Get(301));
                Assert.Equal(500, player.properties.GetInteger("金币数量"));
            }
        }
        // Job 5 (science): the science building's menu → 科技界面 → upgrade a science of an owned star (its row's cost
        // and time) → speed it up with gems → its level goes up.
        [Fact]
        public void ScienceUpgradeAndSpeedUp() { GameRun.Fresh(typeof(HomeTests), nameof(Science)); }

        static void Science()
        {
            using (GameRun run = Home(c => c.home.stars[1002] = new GameServer.HomeStar { id = 1002, scene = 1002, sciences = { { 80010001, 1 }, { 80010004, 1 } } }))
            {
                Tap(new Vector3(16, 0, 32));
                run.Play("wait-for funItems/科技", "click funItems/科技", "wait-for 科技界面/toggles/gold", "click 科技界面/toggles/gold",
                    "wait-for item(Clone)/normal/upgrade", "wait 10", "click item(Clone)/normal/upgrade", "wait 10");
                Assert.Equal(700, run.user.home.Get(301));
                Assert.NotNull(player.FindStarScienceCoolingUpgrade(player.GetStar(1002), 80010004));
                run.Play("wait-for 科技界面/upgrading/clear", "wait 35", "click 科技界面/upgrading/clear", "wait 10");
                Assert.Equal(2, player.GetStar(1002).GetScienceLevel(80010004));
                Assert.Equal(2, run.user.home.stars[1002].sciences[80010004]);
                Assert.Equal(49, run.user.home.Get(303));
                // The science at its top level shows no clear and no timer; the screen's gems follow the HUD's.
                Until(() => Shown<DeputyStarScienceUI>().gemText.text == "49");
                Assert.DoesNotContain(Shown<DeputyStarScienceUI>().GetComponentsInChildren<DeputyStarScienceItem>(), i => i.clearGo.activeInHierarchy);
            }
        }
        // Job 5 (unlocks): a level that meets a system's open row → the next check (a snorch change here) queues its
        // stepwise unlock → 逐步解锁 shows the system, the client and the server hold it unlocked.
        [Fact]
        public void NewlyMetLevelShowsStepwiseUnlock() { GameRun.Fresh(typeof(HomeTests), nameof(Unlock)); }

        static void Unlock()
        {
            using (GameRun run = Home())
            {
                Assert.DoesNotContain(1001, PlayerManager.systemUnlockIDs);
                run.server.Push(run.user, run.server.GainExp(run.user, 200));
                run.Play("wait-for 升级界面/close", "click 升级界面/close");
                run.server.Push(run.user, run.server.ChangeAssets(run.user, new KeyValuePair<int, long>(304, 1)));
                run.Play("wait-for 逐步解锁", "wait 90", "screen");
                Assert.Contains(1001, PlayerManager.systemUnlockIDs);
                Assert.Contains(1001, run.user.home.openedFunc);
                Assert.True(GameObject.Find("逐步解锁").transform.Find("逐步解锁/dialog").gameObject.activeSelf);
            }
        }
    }
}
