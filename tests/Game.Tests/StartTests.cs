using ME;
using ME.Entity;
using pelvavio;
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
            var server = new GameServer.Server();
            server.Start(7000); // row 1 of resources/data/config/server
            try
            {
                // Earlier tests may have read string bundles before the start's language and tables were set.
                ME.Localization.StringProvider.g.Clear();
                server.AddCharacter("tester", "tester", Sex.enmSex_Male, Profession.enmProfession_Warrior);
                Start.Host.Build(ESocialType.Specified, "tester", 1, EGameOptions.Null);
                Start.Host.Run(900, 1f / 30f, () => MainShown());

                Assert.True(GameInstance.isReady);
                Assert.Equal("tester", PlayerManager.mainPlayer.name);
                Assert.NotNull(PlayerManager.mainPlayer.GetMainSoldier());
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Assert.True(MainShown());
            }
            finally
            {
                server.Stop();
                EngineLoop.Reset();
            }
        }

        static bool MainShown()
        {
            var main = Object.FindObjectOfType<ME.UI.MainUI>();
            return main != null && main.isActiveAndEnabled;
        }
    }
}
