using System;
using System.Linq;
using ME;
using ME.Entity;
using ME.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The account and system jobs from the start, each in a fresh load of the game.
    [Collection("Lua")]
    public class SystemTests
    {
        static T Shown<T>() where T : Component
        {
            var c = Object.FindObjectOfType<T>();
            return c != null && c.gameObject.activeInHierarchy ? c : null;
        }

        static void Run(int frames, Func<bool> until)
        {
            Start.Host.Run(frames, 1f / 30f, until);
        }

        // Server 0: the actor stage offline with its actors; a tap on the right half picks the woman (a name from
        // her list); creating a character is refused offline, and the input unlocks.
        [Fact]
        public void OfflineStartShowsTheActorStage() { GameRun.Fresh(typeof(SystemTests), nameof(Offline)); }

        static void Offline()
        {
            try
            {
                Start.Host.Build(ESocialType.Null, null, 0, EGameOptions.Null);
                Start.Play.Run(new[] { "wait-for 选职界面", "wait 2", "tap 1000 360", "click button" });
                Assert.True(GameConnection.IsOffline());
                Assert.Contains(Shown<LoginUI>().input.text, Resources.Load<TextAsset>("data/config/name_female").text);
                Assert.False(GameConnection.IsPending<pelvavio.account.MessageCreateCharNoti>());
                // The refusal unlocks the input for another try.
                Assert.True(Shown<LoginUI>().input.interactable);
                Assert.True(Shown<LoginUI>().button.interactable);
            }
            finally
            {
                EngineLoop.Reset();
            }
        }

        // A new account online: the class pick screen, an empty name refused, then 法师 and the typed name make the
        // character on the server and the home screen comes with it, the mage wearing its profession's staff.
        [Fact]
        public void NewAccountCreatesItsCharacter() { GameRun.Fresh(typeof(SystemTests), nameof(CreateCharacter)); }

        static void CreateCharacter()
        {
            using (var run = new GameRun(null, EGameOptions.CreateRoleByClass, ESocialType.Null))
            {
                // The stage picks the man once loaded, and his name list fills the input.
                Run(300, () => Shown<LoginUI>() != null && Shown<LoginUI>().input.text != "");
                Shown<LoginUI>().input.text = " ";
                run.Play("click button");
                Assert.Empty(run.server.GetAllCharacters());
                run.Play("click toggles/1", "type input 新人甲", "click button", "wait-for 主界面");
                Assert.Equal("新人甲", Assert.Single(run.server.GetAllCharacters()).name);
                Assert.Equal("新人甲", PlayerManager.mainPlayer.name);
                Run(60, () => PlayerManager.mainPlayer.profession.GetEquipByPart(EEquipPart.Hand) != null);
                Assert.Equal(5005, PlayerManager.mainPlayer.profession.GetEquipByPart(EEquipPart.Hand).id);
            }
        }

        // The server drops the connection: the scene freezes under 断线界面, the game reconnects after its wait and
        // logs in again, the scene goes on. A server that no longer knows the character refuses the login:
        // 重连界面 tries again after its 100 s, and the login goes through once the character is back.
        [Fact]
        public void DroppedConnectionReconnects() { GameRun.Fresh(typeof(SystemTests), nameof(Reconnect)); }

        static void Reconnect()
        {
            GameServer.Server server = null;
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面");
                run.server.Drop(run.user);
                run.Play("wait-for 断线界面");
                Assert.False(GameStory.GetScene().isPlaying);
                Run(300, () => run.server.FindConnection(run.user) != null);
                Assert.True(GameStory.GetScene().isPlaying);
                Assert.Null(Shown<DisconnectUI>());

                Run(60, null);
                run.server.Stop();
                server = new GameServer.Server();
                server.Start(7000);
                run.Play("wait-for 重连界面");
                var c = server.AddCharacter("tester", "tester", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior);
                for (int i = 0; i < 100 * 30; i++) EngineLoop.Step(1f / 30f);
                Run(60, () => server.FindConnection(c) != null);
                Assert.Null(Shown<ReloadUI>());
                Assert.NotNull(server.FindConnection(c));
                server.Stop();
            }
        }

        // UseGuide with a new character: guide 1's two lines of dialogue before home, saved on the server; home;
        // guide 2 highlights the gem, then its click prompt on the settings button passes the user's click on.
        [Fact]
        public void TutorialGuidesRunAndAreSaved() { GameRun.Fresh(typeof(SystemTests), nameof(Tutorial)); }

        static void Tutorial()
        {
            using (var run = new GameRun(null, EGameOptions.UseGuide, ESocialType.Null))
            {
                run.Play("wait-for 选职界面", "wait 2", "type input 新兵", "click button", "wait-for dialog(Clone)", "wait 20");
                Assert.Equal("欢迎来到这颗星球，指挥官！", Shown<TutorialUIDialog>().dialogText.text);
                Assert.Null(Shown<MainUI>());
                run.Play("click dialog(Clone)", "wait 20", "click dialog(Clone)", "wait-for 主界面", "wait-for highlight(Clone)");
                var c = Assert.Single(run.server.GetAllCharacters());
                Assert.Equal(new[] { 1 }, c.guides);
                run.Play("click highlight(Clone)", "wait-for pointer", "click pointer", "wait 5");
                Assert.Equal(new[] { 1, 2 }, c.guides);
                Assert.Null(Shown<TutorialUI>());
                Assert.NotNull(Shown<SettingsUI>());
            }
        }

        // Signed in through Ixnelix: the gem button's 充值界面 lists recharge.xml's rows; buying one ends unpaid
        // with no gems. Settings: music off (a first start has music and sound on), English from the language list
        // (the screen's strings change), and closing sends the settings the server keeps.
        [Fact]
        public void RechargeStaysUnpaidAndSettingsAreKept() { GameRun.Fresh(typeof(SystemTests), nameof(RechargeAndSettings)); }

        static void RechargeAndSettings()
        {
            using (var run = new GameRun(Ixnelix.IxnelixSdk.LocalAccount, EGameOptions.Null, ESocialType.Ixnelix))
            {
                run.Play("wait-for 主界面", "click top/gem/buy", "wait-for 充值界面", "wait 2");
                int gems = PlayerManager.mainPlayer.properties.GetInteger("钻石数量");
                Assert.Equal(new[] { "￥6", "￥30" }, Array.ConvertAll(Object.FindObjectsOfType<ReChargeItem>(), i => i.price.text));
                run.Play("click price", "wait 5", "click 充值界面/close");
                Assert.Equal(gems, PlayerManager.mainPlayer.properties.GetInteger("钻石数量"));

                run.Play("click buttons/settings", "wait-for 设置界面", "click music", "click languageButton", "click list/en/toggle", "wait 2");
                Assert.Equal("Music", GameObject.Find("设置界面/music/Label").GetComponent<UnityEngine.UI.Text>().text);
                // Every bundle reloaded in English: the HUD's tips (item bundle); the screens' paths from the xx overlay.
                Assert.StartsWith("Star gems", Object.FindObjectOfType<MainUI>().gemTipsObj.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
                Assert.Equal("gui/充值界面", Strings.GetUIPath("充值界面"));
                run.Play("click language/close", "wait 10", "click 设置界面/close", "wait 10");
                Assert.Equal("0;1;True;en", run.user.setting);
            }
        }

        // UseConsole with the Unity log category: the console's button shows the log, NEXT pages on; a Lua line
        // sent through GameTrace runs in the game's Lua state, and gmhelp writes the GM list to the console. The dev
        // panel's OneKey calls the cheat Lua functions: their GM requests raise the hero's level and the assets.
        [Fact]
        public void ConsolePagesTheLogAndRunsLua() { GameRun.Fresh(typeof(SystemTests), nameof(LuaConsole)); }

        static void LuaConsole()
        {
            using (var run = new GameRun("tester", EGameOptions.UseConsole | EGameOptions.UseDevButtons))
            {
                Object.FindObjectOfType<DORRELIO.GameLog>().logCat = ELogCat.Unity;
                run.Play("wait-for 主界面", "gui CONSOLE", "wait 1");
                Func<int> index = () => int.Parse(GUI.drawn.First(d => d.StartsWith("Label: MSG_INDEX: ")).Substring(18));
                int first = index();
                run.Play("gui NEXT", "wait 1");
                Assert.Equal(first + 1, index());
                GameTrace.SendCommand(":PlayerManager.SetVisitingFriendID(10002)");
                Assert.Equal(10002, PlayerManager.nowVisitingFriendID);
                GameTrace.SendCommand("gmhelp");
                for (int i = 0; i < 150 && GUI.drawn.Contains("Button: NEXT"); i++)
                    run.Play("gui NEXT", "wait 1");
                Assert.Contains(GUI.drawn, d => d.Contains("gmhelp"));
                run.Play("click dev/OneKey", "wait-for 升级界面/close");
                Assert.Equal(2, run.user.level);
                Assert.Equal(1000 + 10000, run.user.home.Get(301));
                Assert.Equal(1000 + 10000, PlayerManager.mainPlayer.properties.GetInteger(PropertyAlias.Gold));
                // Its equipment material reaches the stars' store the client reads (装备合成界面's count).
                Run(60, () => PlayerManager.mainPlayer.GetResource(305) == 200 + 1000);
                Assert.Equal(200 + 1000, PlayerManager.mainPlayer.GetResource(305));
            }
        }

        // --log Unity,NET: the network's lines reach the log callback the debug console reads; with NET left out
        // the same connection lines stay silent at the reconnect.
        [Fact]
        public void LogCategoriesPickWhatIsWritten() { GameRun.Fresh(typeof(SystemTests), nameof(LogCategories)); }

        static void LogCategories()
        {
            var server = new GameServer.Server();
            server.Start(7000);
            var lines = new System.Collections.Generic.List<string>();
            try
            {
                var c = server.AddCharacter("tester", "tester", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior);
                Start.Host.Build(ESocialType.Specified, "tester", 1, EGameOptions.Null, ELogCat.Unity | ELogCat.NET);
                DORRELIO.GameLog.LogCallback += m => lines.Add(m.text);
                Start.Play.Run(new[] { "wait-for 主界面" });
                Assert.Contains(lines, l => l.Contains("[NET]"));

                Object.FindObjectOfType<DORRELIO.GameLog>().logCat = ELogCat.Unity;
                lines.Clear();
                server.Drop(c);
                Run(300, () => server.FindConnection(c) != null);
                Assert.NotNull(server.FindConnection(c));
                Assert.DoesNotContain(lines, l => l.Contains("[NET]"));
            }
            finally
            {
                server.Stop();
                EngineLoop.Reset();
            }
        }

        // What the game keeps on the device outlives a start: the intro flag the first start sets, a red point
        // kept under the character's id; the next start (a new server, the same character id) reads them back.
        [Fact]
        public void LocalSaveOutlivesTheStart()
        {
            TwoStartsOnOneDevice(nameof(FirstStart), nameof(NextStart));
        }

        // Two starts, each in a fresh load of the game, sharing one device folder (UNITY_STUB_ROOT) of their own.
        static void TwoStartsOnOneDevice(string first, string second)
        {
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "system-device-" + Guid.NewGuid().ToString("N"));
            string before = Environment.GetEnvironmentVariable("UNITY_STUB_ROOT");
            Environment.SetEnvironmentVariable("UNITY_STUB_ROOT", root);
            try
            {
                GameRun.Fresh(typeof(SystemTests), first);
                GameRun.Fresh(typeof(SystemTests), second);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_STUB_ROOT", before);
                System.IO.Directory.Delete(root, true);
            }
        }

        static void FirstStart()
        {
            Assert.False(PlayerPrefs.HasKey("_INTRO_PLAYED"));
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面");
                Assert.Equal(1, PlayerPrefs.GetInt("_INTRO_PLAYED"));
                ME.UI.RedPointUtils.SetSaveState("Equipment6001");
            }
        }

        static void NextStart()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面");
                Assert.True(ME.UI.RedPointUtils.GetSaveState("Equipment6001"));
                Assert.False(ME.UI.RedPointUtils.GetSaveState("Equipment6002"));
            }
        }

        // Home's music: of the five looping tracks GameAudio starts, the home track is the one turned up, and the settings'
        // music toggle turns the tracks off and on again. A button carrying PlaySound plays sound.xml's row 3 (the
        // code's default) by its path; an effect.xml row its sound.
        [Fact]
        public void HomePicksItsMusicAndButtonsTheirSound() { GameRun.Fresh(typeof(SystemTests), nameof(Audio)); }

        static void Audio()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "wait 5");
                var tracks = Object.FindObjectsOfType<ME.Media.Audio.AudioProxy>();
                Assert.Contains(tracks, t => t.path == "sound/threaded/家园" && t.volume == 1f);
                Assert.DoesNotContain(tracks, t => t.path == "sound/threaded/开始战斗" && t.volume > 0f);
                run.Play("click buttons/settings", "wait-for 设置界面");
                // The music toggle: the tracks play at their layer's volume, 0 when off and the home track's 0.24 when on.
                var sources = Array.Find(tracks, t => t.path == "sound/threaded/家园").GetComponents<AudioSource>();
                run.Play("click music", "wait 2");
                Assert.All(sources, t => Assert.Equal(0f, t.volume));
                run.Play("click music", "wait 2");
                Assert.Contains(sources, t => t.volume == 0.24f);
                // The sound toggle: a button's click sound plays at the UI volume, 0 when off and 1 when on; a sound by id at 1.
                var button = GameObject.Find("设置界面/languageButton").GetComponent<PlaySound>();
                run.Play("click sound", "wait 2");
                Assert.Equal(new[] { 0f, 1f }, new[] { Played(button.Play), Played(() => GameAudio.Play(3)) });
                run.Play("click sound", "wait 2");
                Assert.Equal(new[] { 1f, 1f }, new[] { Played(button.Play), Played(() => GameAudio.Play(3)) });
                Assert.Contains(Object.FindObjectsOfType<ME.Media.Audio.AudioProxy>(), p => p.path == "sound/ui/点击按钮");
                // An effect row of effect.xml played in the scene: its sound by its path.
                Assert.True(GameStory.GetScene().PlayFx(0, 6001).isValid);
                Assert.Contains(Object.FindObjectsOfType<ME.Media.Audio.AudioProxy>(), p => p.path == "sound/fx/家园欢迎");
            }
        }

        // The volume of the sound that play starts, on the newest source of GameAudio's object.
        static float Played(Action play)
        {
            play();
            AudioSource[] sources = GameObject.Find("/Audio").GetComponents<AudioSource>();
            return sources[sources.Length - 1].volume;
        }

        // The downloader's start: the manifest and packages made from resources/ come over HTTP into the cache,
        // a package whose checksum fails is fetched again, and home is reached with the screens from the gui
        // package. The next start takes the packages from the cache and fetches only the manifest.
        [Fact]
        public void PackagesDownloadOnceIntoTheCache()
        {
            TwoStartsOnOneDevice(nameof(FirstDownload), nameof(CachedStart));
        }

        static GameServer.PackageServer Downloading(GameRun run)
        {
            var packages = new GameServer.PackageServer(Resources.RootPath, System.IO.Path.Combine(Application.RootPath, "cdn"));
            packages.Start(7001);
            var activity = Object.FindObjectOfType<ME.Assets.RequestActivity>();
            activity.requestMode = ME.Assets.ERequestMode.Downloader;
            activity.storageOrder = ME.Assets.EStorageOrder.RequestAndResources;
            activity.cacheServerUrl = packages.Url;
            return packages;
        }

        static void FirstDownload()
        {
            using (var run = new GameRun())
            {
                var packages = Downloading(run);
                packages.spoilOnce = "gui";
                run.Play("wait-for 主界面");
                packages.Stop();
                Assert.Equal(2, packages.served["gui"]);
                Assert.Equal(1, packages.served["data/config"]);
                Assert.Equal(ME.Assets.Dynamic.EPackageState.Latest, ME.Assets.RequestActivity.manifestData.GetPackageInfo("gui").state);
            }
        }

        static void CachedStart()
        {
            using (var run = new GameRun())
            {
                var packages = Downloading(run);
                run.Play("wait-for 主界面");
                packages.Stop();
                Assert.Equal(new[] { "manifest" }, packages.served.Keys);
            }
        }

        // A package cut short in the cache is resumed from where it stopped (a Range from its size), then signed
        // by its MD5; its bytes decrypt to the zip of the folder's files.
        [Fact]
        public void DownloadResumesAPartialPackage()
        {
            string cache = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "system-dl-" + Guid.NewGuid().ToString("N")) + "/";
            var packages = new GameServer.PackageServer(Resources.RootPath, cache + "cdn");
            packages.Start(7001);
            try
            {
                ME.Assets.PackageConfig.PackageCachePath = cache;
                var info = packages.manifest.GetPackageInfo("gui");
                byte[] full = packages.GetPackage("gui");
                System.IO.Directory.CreateDirectory(cache);
                info.Create();
                System.IO.File.WriteAllBytes(info.localPath, full.Take(full.Length / 2).ToArray());
                info.AppendSize(full.Length / 2);

                var downloader = new ME.Assets.Dynamic.Downloader(packages.Url + "Android/bundle/");
                downloader.OpenRequest(info);
                for (int i = 0; i < 500 && !info.isDone; i++) System.Threading.Thread.Sleep(10);
                downloader.Close();

                Assert.Equal(new long[] { full.Length / 2 }, packages.ranges);
                Assert.Equal(ME.Assets.Dynamic.EPackageState.Latest, info.state);
                Assert.Equal(full, System.IO.File.ReadAllBytes(info.localPath));
                var bundle = AssetBundle.LoadFromMemory(Crypto.Decrypt(full));
                Assert.True(bundle.Contains("设置界面"));
            }
            finally
            {
                packages.Stop();
                ME.Assets.PackageConfig.PackageCachePath = null;
                System.IO.Directory.Delete(cache, true);
            }
        }

        // With the server gone, each failed try closes the connection again and the next waits 3 s longer:
        // tries at 3, 9 and 18 s after the drop, each failure under another 断线界面.
        [Fact]
        public void ReconnectWaitsLongerEachTry() { GameRun.Fresh(typeof(SystemTests), nameof(ReconnectBackoff)); }

        static void ReconnectBackoff()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面");
                run.server.Stop();
                Func<float, int> screensAfter = seconds =>
                {
                    for (float end = Time.time + seconds; Time.time < end; )
                    {
                        EngineLoop.Step(1f / 30f);
                        System.Threading.Thread.Sleep(1);
                    }
                    return Object.FindObjectsOfType<DisconnectUI>().Length;
                };
                Assert.Equal(1, screensAfter(2f));
                Assert.Equal(2, screensAfter(2f));
                Assert.Equal(2, screensAfter(4f));
                Assert.Equal(3, screensAfter(2f));
                Assert.Equal(4, screensAfter(10f));
            }
        }
    }
}
