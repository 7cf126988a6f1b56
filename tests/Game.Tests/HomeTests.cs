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
    public class HomeTests : IDisposable
    {
        readonly GameServer.Server _server = new GameServer.Server();
        readonly GameServer.Character _tester;

        public HomeTests()
        {
            _server.Start(7000);
            ME.Localization.StringProvider.g.Clear();
            _tester = _server.AddCharacter("tester", "tester", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Start.Host.Build(ESocialType.Specified, "tester", 1, EGameOptions.Null);
            Start.Host.Run(900, 1f / 30f, () => Main() != null && Main().isActiveAndEnabled);
        }

        public void Dispose()
        {
            _server.Stop();
            EngineLoop.Reset();
        }

        static MainUI Main() { return UnityEngine.Object.FindObjectOfType<MainUI>(); }

        static Player player { get { return PlayerManager.mainPlayer; } }

        static void Until(Func<bool> done) { Start.Host.Run(300, 1f / 30f, done); }

        // Job 1: the HUD shows the server's values after login, and an asset change from the server moves them.
        [Fact]
        public void HudShowsServerValues()
        {
            MainUI main = Main();
            Assert.Equal("tester", main.playername.text);
            Assert.Equal(1000, player.properties.GetInteger("金币数量"));
            Assert.Equal("50", main.gemValue.text);
            Assert.Equal(1, PlayerManager.mainSoldier.level);
            Assert.Equal(30f / 200f, main.expBar.value, 3);

            _server.Push(_tester, _server.ChangeAssets(_tester, new KeyValuePair<int, long>(301, 234)));
            Until(() => player.properties.GetInteger("金币数量") == 1234 && !main.goldChanger.isChanging);
            Assert.Equal(1234, main.goldChanger.DisplayValue);
        }
    }
}
