using System;
using ME;
using ME.Entity;
using ME.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The account and system jobs from the start (issue 18).
    [Collection("Lua")]
    public class SystemTests
    {
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.Step(1f / 30f);
        }

        static T Shown<T>() where T : Component
        {
            var c = Object.FindObjectOfType<T>();
            return c != null && c.gameObject.activeInHierarchy ? c : null;
        }

        // Runs the start against a server stand-in on 7000 (row 1 of the server table), the user's account given or the machine's.
        static void Online(GameServer.Server server, string user, EGameOptions options, Func<bool> until)
        {
            ME.Localization.StringProvider.g.Clear();
            Start.Host.Build(user != null ? ESocialType.Specified : ESocialType.Null, user, 1, options);
            Start.Host.Run(900, 1f / 30f, until);
        }

        // Server 0: the actor stage offline, its actors made and the male picked (a name from his list);
        // creating a character is refused there.
        [Fact]
        public void OfflineStartShowsTheActorStage()
        {
            try
            {
                ME.Localization.StringProvider.g.Clear();
                Start.Host.Build(ESocialType.Null, null, 0, EGameOptions.Null);
                Frames(120);
                var ui = Shown<LoginUI>();
                Assert.True(GameConnection.IsOffline());
                Assert.NotNull(ui);
                Assert.Contains(ui.input.text, Resources.Load<TextAsset>("data/config/name_male").text);
                ui.OnClickOK();
                Assert.False(GameConnection.IsPending<pelvavio.account.MessageCreateCharNoti>());
            }
            finally
            {
                GameConnection.MarkAsOnline(false);
                EngineLoop.Reset();
            }
        }

        // A new account online: the class pick screen, an empty name refused, then the typed name makes the
        // character on the server and the home screen comes with it.
        [Fact]
        public void NewAccountCreatesItsCharacter()
        {
            var server = new GameServer.Server();
            server.Start(7000);
            try
            {
                Online(server, null, EGameOptions.Null, () => Shown<LoginUI>() != null);
                Frames(2);
                var ui = Shown<LoginUI>();
                ui.input.text = " ";
                ui.OnClickOK();
                Assert.Empty(server.GetAllCharacters());
                ui.input.text = "新人甲";
                ui.OnClickOK();
                Start.Host.Run(600, 1f / 30f, () => Shown<MainUI>() != null);
                Assert.Equal("新人甲", Assert.Single(server.GetAllCharacters()).name);
                Assert.Equal("新人甲", PlayerManager.mainPlayer.name);
                Assert.NotNull(Shown<MainUI>());
            }
            finally
            {
                server.Stop();
                EngineLoop.Reset();
            }
        }

        static bool Home()
        {
            return Shown<MainUI>() != null;
        }

        // The server drops the connection: the scene freezes under 断线界面, the game reconnects after its wait and
        // logs in again, the scene goes on. A server that no longer knows the character refuses the login:
        // 重连界面 tries again after its 100 s, and the login goes through once the character is back.
        [Fact]
        public void DroppedConnectionReconnects()
        {
            var server = new GameServer.Server();
            server.Start(7000);
            try
            {
                var c = server.AddCharacter("tester", "tester", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior);
                Online(server, "tester", EGameOptions.Null, Home);
                server.Drop(c);
                Start.Host.Run(30, 1f / 30f, () => Shown<DisconnectUI>() != null);
                Assert.False(GameStory.GetScene().isPlaying);
                Start.Host.Run(300, 1f / 30f, () => server.FindConnection(c) != null);
                Assert.True(GameStory.GetScene().isPlaying);
                Assert.Null(Shown<DisconnectUI>());

                Start.Host.Run(60, 1f / 30f, null);
                server.Stop();
                server = new GameServer.Server();
                server.Start(7000);
                Start.Host.Run(300, 1f / 30f, () => Shown<ReloadUI>() != null);
                Assert.NotNull(Shown<ReloadUI>());
                c = server.AddCharacter("tester", "tester", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior);
                Frames(100 * 30);
                Start.Host.Run(60, 1f / 30f, () => server.FindConnection(c) != null);
                Assert.Null(Shown<ReloadUI>());
                Assert.NotNull(server.FindConnection(c));
            }
            finally
            {
                server.Stop();
                EngineLoop.Reset();
            }
        }
    }
}
