using System;
using System.Collections.Generic;
using System.Reflection;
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
        static GameRun Home()
        {
            var run = new GameRun();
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
                Main().OnClickShopButton();
                Until(() => GameObject.Find("BuildingID2003") != null);
                GameObject.Find("BuildingID2003").transform.Find("front/buy").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                var home = GameStory.GetController<HomeController>();
                Until(() => home.isPicking);
                typeof(HomeController).GetMethod("OnPlayerClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(home, new object[] { null, new Vector3(40, 0, 40), Vector3.zero });
                Until(() => player.FindSoldierByKind(ESoldierKind.ElixirCollector) != null);
                Start.Host.Run(30, 1f / 30f, null);
                Assert.Equal(850, player.properties.GetInteger("金币数量"));
                Assert.Contains(run.user.home.buildings, b => b.id == 2003 && b.x == 40 && b.z == 40);
                Assert.NotNull(GameStory.GetScene().FindSoldierById(2003));

                // tap it → its menu → speed up with gems → level 1
                Tap(new Vector3(40, 0, 40), "加速");
                Shown<BuildingFinishUI>().OnSureButton();
                Until(() => player.FindSoldierByKind(ESoldierKind.ElixirCollector).level == 1);
                Assert.Equal(49, player.properties.GetInteger("钻石数量"));
                Assert.Contains(run.user.home.buildings, b => b.id == 2003 && b.level == 1 && b.cdEnd == 0);

                // the gold collector: upgrade (row 2 costs 300) → cooling → speed up → level 2
                Tap(new Vector3(32, 0, 24), "升级");
                Shown<BuildingUpgradeUI>().OnUpgradeButton();
                Until(() => player.FindCoolingUpgrade(player.FindSoldierByKind(ESoldierKind.GoldCollector)) != null);
                Assert.Equal(550, player.properties.GetInteger("金币数量"));
                Tap(new Vector3(32, 0, 24), "加速");
                Shown<BuildingFinishUI>().OnSureButton();
                Until(() => player.FindSoldierByKind(ESoldierKind.GoldCollector).level == 2);

                // the storage: upgrade (400) and cancel → the gold comes back
                Tap(new Vector3(24, 0, 32), "升级");
                Shown<BuildingUpgradeUI>().OnUpgradeButton();
                Until(() => player.properties.GetInteger("金币数量") == 150);
                Tap(new Vector3(24, 0, 32), "取消");
                Shown<BuildingCancleUI>().OnSureButton();
                Until(() => player.properties.GetInteger("金币数量") == 550);
                Assert.Null(player.FindCoolingUpgrade(player.FindSoldierByKind(ESoldierKind.GoldStorage)));

                // collect from the gold collector → gold up
                Tap(new Vector3(32, 0, 24), "收集");
                Until(() => player.properties.GetInteger("金币数量") > 550);
                Assert.Equal(run.user.home.Get(301), player.properties.GetInteger("金币数量"));
            }
        }

        // A tap on the building at wrap2d, then its menu item of that service.
        static void Tap(Vector3 wrap2d, string service)
        {
            typeof(HomeController).GetMethod("OnPlayerClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(GameStory.GetController<HomeController>(), new object[] { null, wrap2d, Vector3.zero });
            var target = GameStory.GetScene().picker.target;
            FieldInfo soldier = typeof(BuildingFunItem).GetField("soldier", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<BuildingFunItem> item = () => Array.Find(UnityEngine.Object.FindObjectsOfType<BuildingFunItem>(), i => i.name == service && soldier.GetValue(i) == target);
            Until(() => item() != null);
            item().OnClickButton();
        }

        static T Shown<T>() where T : UnityEngine.Object
        {
            Until(() => UnityEngine.Object.FindObjectOfType<T>() != null);
            return UnityEngine.Object.FindObjectOfType<T>();
        }
        // The server's rules the building jobs rest on: costs from the rows, refusals, cooling, collect amounts.
        [Fact]
        public void BuildingRulesFollowTheRows()
        {
            var server = new GameServer.Server();
            GameServer.Character c = server.AddCharacter("rules", "rules", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            var conn = new GameServer.Connection(null) { character = c };
            GameServer.HomeBuilding collector = c.home.buildings.Find(b => b.id == GameServer.Server.GoldCollectorId);

            // level 1 → 2 takes row 2's price and time; a second upgrade while cooling is refused
            server.Handle(conn, new pelvavio.game.MessageLevelUpBuildReq { guid = collector.guid });
            Assert.Equal(700, c.home.Get(301));
            Assert.InRange(collector.cdEnd - GameServer.Server.Now(), 59, 60);
            var refused = (MessageResponse)server.Handle(conn, new pelvavio.game.MessageLevelUpBuildReq { guid = collector.guid })[0];
            Assert.NotEqual(0u, refused.error_code);

            // speeding up costs the gems of the time left and gives the level
            server.Handle(conn, new pelvavio.game.MessageSpeedUpBuildReq { guid = collector.guid });
            Assert.Equal(2, collector.level);
            Assert.Equal(50 - GameTime.TimeToGem(60), c.home.Get(303));

            // row 3 costs 5000: too little gold is refused and nothing changes
            refused = (MessageResponse)server.Handle(conn, new pelvavio.game.MessageLevelUpBuildReq { guid = collector.guid })[0];
            Assert.Equal(2u, refused.error_code);
            Assert.Equal(700, c.home.Get(301));
            Assert.Equal(0, collector.cdEnd);

            // an upgrade whose time is up is done on the next request
            GameServer.HomeBuilding camp = c.home.buildings.Find(b => b.id == GameServer.Server.CampId);
            server.Handle(conn, new pelvavio.game.MessageLevelUpBuildReq { guid = camp.guid });
            camp.cdEnd = GameServer.Server.Now() - 1;
            server.Handle(conn, new pelvavio.game.MessageGetHomeInfoReq());
            Assert.Equal(2, camp.level);

            // collecting: the level's rate an hour (7200) for the time passed, up to the storages' room (3000 - gold)
            long now = GameServer.Server.Now();
            collector.collectedAt = now - 60;
            Assert.Equal(120, GameServer.Server.CollectAmount(c, collector, now));
            collector.collectedAt = now - 3600;
            Assert.Equal(3000 - 300, GameServer.Server.CollectAmount(c, collector, now));
        }
        // Job 4: a camp's menu → 营地驻扎界面 → a monster stands guard; the capsule → two monsters queued and saved;
        // an item's info → 小兵信息界面.
        [Fact]
        public void CampGuardAndCapsuleQueue() { GameRun.Fresh(typeof(HomeTests), nameof(CampAndCapsule)); }

        static void CampAndCapsule()
        {
            using (GameRun run = Home())
            {
                Tap(new Vector3(16, 0, 24), "驻扎");
                Shown<CampUI>();
                GameObject.Find("小兵2102").GetComponent<CampMonsterItem>().OnItemClick();
                UnityEngine.Object.FindObjectOfType<CampUI>().OngarrisonClick();
                Until(() => player.FindSoldierByKind(ESoldierKind.Camp).GetGuardId() == 2102);
                Assert.Equal(2102, run.user.home.buildings.Find(b => b.id == GameServer.Server.CampId).guard);
                Assert.True(GameObject.Find("小兵2102").GetComponent<CampMonsterItem>().checkMark.activeSelf);
                Shown<CampUI>().Close();

                Tap(new Vector3(24, 0, 16), "胶囊");
                Shown<CapsuleUI>();
                var a = GameObject.Find("小兵Item2101").GetComponent<CapsuleUIItem>();
                a.ClickItem();
                a.ClickItem();
                GameObject.Find("小兵Item2102").GetComponent<CapsuleUIItem>().ClickItem();
                UnityEngine.Object.FindObjectOfType<CapsuleUI>().Close();
                Until(() => player.queue.GetQueueSlot(1).id == 2102);
                Assert.Equal(2, player.queue.GetQueueSlot(0).count);
                Assert.Equal(2, run.user.home.capsule[0].value);
                Assert.Equal(2102, run.user.home.capsule[1].key);

                Tap(new Vector3(24, 0, 16), "胶囊");
                Shown<CapsuleUI>();
                GameObject.Find("小兵Item2102").GetComponent<CapsuleUIItem>().ShowInfo();
                Assert.Equal(2102, Shown<SoldierInfoUI>().data.id);
            }
        }

        // A capsule queue is held only with the character's own monsters, within the capsule's population and slots.
        [Fact]
        public void CapsuleQueueLimits()
        {
            var server = new GameServer.Server();
            GameServer.Character c = server.AddCharacter("rules", "rules", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            long capsule = c.home.buildings.Find(b => b.id == GameServer.Server.CapsuleId).guid;
            Func<int, long, ClientKeyValue> kv = (id, n) => new ClientKeyValue { key = id, value = n };
            Assert.Null(GameServer.Server.CheckCapsuleQueue(c, capsule, new List<ClientKeyValue> { kv(2101, 2), kv(2102, 2), kv(0, 0) }));
            Assert.NotNull(GameServer.Server.CheckCapsuleQueue(c, capsule, new List<ClientKeyValue> { kv(2101, 2), kv(2102, 3) }));
            Assert.NotNull(GameServer.Server.CheckCapsuleQueue(c, capsule, new List<ClientKeyValue> { kv(101, 1) }));
            Assert.NotNull(GameServer.Server.CheckCapsuleQueue(c, capsule, new List<ClientKeyValue> { kv(2101, 1), kv(0, 0), kv(0, 0), kv(0, 0) }));
        }
    }
}
