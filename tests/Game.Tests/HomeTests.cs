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
            }
        }
    }
}
