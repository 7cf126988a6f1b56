using ME;
using ME.Entity;
using ME.Scene;
using pelvavio.battle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The boss jobs from the start (the EVP co-op boss).
    [Collection("Lua")]
    public class BossTests
    {
        static void StepUntil(System.Func<bool> done, int frames)
        {
            for (int i = 0; i < frames && !done(); i++)
                UnityEngine.EngineLoop.Step(Start.Play.FrameTime);
        }

        // EVP: the nebula's EVP planet → the co-op boss scene, its leader turned into the enemy's boss → start (the
        // server opens the event) → the hero fights until the battle's clock ends it → the boss's health taken is the
        // player's share on the server → settlement → home, 发起者界面 → 邀请好友界面 → a friend invited; both closed, the
        // galaxy's EVP planet opens 发起者界面 again.
        [Fact]
        public void EvpBattleTakesItsShareAndInvitesAFriend()
        {
            GameRun.Fresh(typeof(BossTests), nameof(Evp));
        }

        static void Evp()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面/buttons/battle", "click 主界面/buttons/battle", "wait 150", "tap galaxy/fengwo1_3/evp1",
                    "wait-for evp_battle(Clone)/Start", "wait 30", "click evp_battle(Clone)/Start", "wait 30");
                PlanetScene scene = GameStory.GetScene();
                BasicEVPInfo evp = Assert.Single(run.user.evps);
                Assert.Equal((int)run.user.profession, Assert.Single(evp.players).profession);
                PlanetSoldier boss = scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader).Find(s => s.isAlive);
                StepUntil(() => scene.state == EBattleState.End, 30 * 70);
                Assert.Equal(60, (int)scene.now);
                Assert.True(boss.hitPoint < boss.hitPointMax);
                // The screen's boss panel and share follow its health.
                Assert.Equal(boss.hitPoint / boss.hitPointMax, boss.properties.GetFloatRef("HitPointProgress").value, 3);

                run.Play("wait-for evp_settlement(Clone)/Exit", "wait 10");
                Assert.Equal(Mathf.CeilToInt((1f - boss.hitPoint / boss.hitPointMax) * 10000), evp.players[0].percent);
                Assert.Equal(-1, evp.result);
                int friend = run.user.friends[0];
                // The fight's minute is over on the clock: the event lasts its row's activityTime, inviting goes on.
                evp.start_time -= 61;
                run.Play("click evp_settlement(Clone)/Exit", "wait-for EVP发起者界面/participants/p1", "wait 60", "click EVP发起者界面/participants/p1",
                    "wait-for EVP邀请好友界面/Invite", "click friendItem(Clone)", "click EVP邀请好友界面/Invite", "wait 10");
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Assert.Equal(friend, evp.players[1].id);
                Assert.Equal(-1, evp.players[1].profession);
                // Both screens close, and the galaxy takes a tap again: the EVP planet brings back 发起者界面.
                run.Play("click EVP邀请好友界面/Close", "click EVP发起者界面/Close", "wait 10");
                Assert.Null(ME.UI.UIManager.Find("EVP邀请好友界面"));
                Assert.Null(ME.UI.UIManager.Find("EVP发起者界面"));
                run.Play("click 主界面/buttons/battle", "wait 150", "tap galaxy/fengwo1_3/evp1", "wait-for EVP发起者界面/participants/p1");
                Assert.NotNull(ME.UI.UIManager.Find("EVP发起者界面"));
            }
        }

        // Boss roster: the lair's menu → 养成Boss界面: 霸主 opened for its row's materials; the hero at Lv.2, its upgrade
        // (the materials short paid in gems on 秒钻界面) cools, cleared for gems → Lv.2; 任务Boss界面: 督军's task started,
        // sped up: its exp given.
        [Fact]
        public void BossOpenedUpgradedAndSentOnATask()
        {
            GameRun.Fresh(typeof(BossTests), nameof(Roster));
        }

        static void Roster()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "wait 30", "tap 760 445", "wait-for funItems/养成Boss", "click funItems/养成Boss",
                    "wait-for 养成Boss界面/open", "click 养成Boss界面/open", "wait 10");
                Player player = PlayerManager.mainPlayer;
                PlayerBoss boss = player.roster.GetBoss(3102);
                Assert.Equal(1, boss.level);
                Assert.Contains(run.user.ownBosses, b => b.id == 3102 && b.level == 1);
                Assert.Equal(40, player.GetResource(4102));
                Assert.Equal(40, run.user.home.Get(4102));

                run.server.Push(run.user, run.server.GainExp(run.user, 200));
                run.Play("wait 5", "click 养成Boss界面/upgrade", "wait-for 秒钻界面/sure", "click 秒钻界面/sure", "wait 10");
                Assert.NotNull(player.FindBossCoolingUpgrade(boss));
                Assert.Equal(3102, run.user.upgradingBoss);
                Assert.Equal(0, player.GetResource(4102));
                Assert.Equal(50 - 5, run.user.home.Get((int)pelvavio.AttrType.enmAttrType_Diamonds));
                run.Play("wait 40", "click 养成Boss界面/rich", "wait 10");
                Assert.Equal(2, boss.level);
                Assert.Null(player.FindBossCoolingUpgrade(boss));
                Assert.Equal(2, run.user.ownBosses.Find(b => b.id == 3102).level);
                Assert.Equal(0, run.user.upgradingBoss);

                run.Play("click 养成Boss界面/close", "wait 5", "tap 760 445", "wait-for funItems/任务Boss", "click funItems/任务Boss",
                    "wait-for 任务Boss界面/tasks/t0", "click 任务Boss界面/tasks/t0", "click 任务Boss界面/detail/start", "wait 10");
                Assert.Equal(3101u, Assert.Single(run.user.bossMissions).monstierid);
                Assert.True(player.roster.IsBossOnTask(3101));
                run.Play("tap 760 445", "wait-for funItems/任务Boss", "click funItems/任务Boss", "wait-for 任务Boss界面/slots/s0/opened/busy/clear",
                    "wait 40", "click 任务Boss界面/slots/s0/opened/busy/clear", "wait 10");
                Assert.Empty(run.user.bossMissions);
                Assert.False(player.roster.IsBossOnTask(3101));
                Assert.Equal(60, player.roster.GetBoss(3101).exp);
                Assert.Equal(60, run.user.ownBosses.Find(b => b.id == 3101).exp);

                // Its close takes the screen away; opened again, it stands once.
                run.Play("tap 760 445", "wait-for funItems/任务Boss", "click funItems/任务Boss", "wait-for 任务Boss界面/close", "click 任务Boss界面/close", "wait 5");
                Assert.Null(ME.UI.UIManager.Find("任务Boss界面"));
                Assert.Empty(Object.FindObjectsOfType<ME.UI.BossTaskUI>());
                run.Play("tap 760 445", "wait-for funItems/任务Boss", "click funItems/任务Boss", "wait-for 任务Boss界面/close");
                Assert.Single(Object.FindObjectsOfType<ME.UI.BossTaskUI>());
            }
        }
    }
}
