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
    }
}
