using ME;
using ME.Entity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The start runs the game's one Lua state, as the Lua tests do: never at the same time.
    [Collection("Lua")]
    public class StartTests
    {
        // The whole start: tables and scripts load, the account server sends the client to the gateway,
        // the login makes the player, and the home scene starts with the main screen as its root.
        [Fact]
        public void StartReachesHomeAgainstServerStandIn()
        {
            GameRun.Fresh(typeof(StartTests), nameof(ReachesHome));
        }

        static void ReachesHome()
        {
            using (new GameRun())
            {
                Start.Host.Run(900, 1f / 30f, () => MainShown());

                Assert.True(GameInstance.isReady);
                Assert.Equal("tester", PlayerManager.mainPlayer.name);
                Assert.NotNull(PlayerManager.mainPlayer.GetMainSoldier());
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Assert.True(MainShown());
            }
        }

        static bool MainShown()
        {
            var main = Object.FindObjectOfType<ME.UI.MainUI>();
            return main != null && main.isActiveAndEnabled;
        }
    }
}
