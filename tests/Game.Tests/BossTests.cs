using ME;
using ME.Entity;
using ME.Scene;
using pelvavio.battle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The boss jobs from the start (the EVP co-op boss), then the rules they rest on.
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
        // player's share on the server → settlement → home, 发起者界面 → 邀请好友界面 → a friend invited.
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

                run.Play("wait-for evp_settlement(Clone)/Exit", "wait 10");
                Assert.Equal(Mathf.CeilToInt((1f - boss.hitPoint / boss.hitPointMax) * 10000), evp.players[0].percent);
                Assert.Equal(-1, evp.result);
                int friend = run.user.friends[0];
                run.Play("click evp_settlement(Clone)/Exit", "wait-for EVP发起者界面/participants/p1", "wait 60", "click EVP发起者界面/participants/p1",
                    "wait-for EVP邀请好友界面/Invite", "click friendItem(Clone)", "click EVP邀请好友界面/Invite", "wait 10");
                Assert.NotNull(GameStory.GetSession<HomeSession>());
                Assert.Equal(friend, evp.players[1].id);
                Assert.Equal(-1, evp.players[1].profession);
            }
        }

        // The event's rules on the server: one turn a fighter, shares of the boss's health up to the whole of it
        // (a win), friends only invited, up to the row's number of fighters, and the initiator's award once over.
        [Fact]
        public void EvpServerRules()
        {
            var server = new GameServer.Server();
            var conn = new GameServer.Connection(null) { character = server.AddCharacter("a", "a", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior) };
            var friend = new GameServer.Connection(null) { character = server.AddCharacter("b", "b", pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior) };
            System.Func<GameServer.Connection, ProtoBuf.IExtensible, uint> code = (c, req) => ((pelvavio.MessageResponse)server.Handle(c, req)[0]).error_code;

            Assert.Equal(0u, code(conn, new MessageBattleReqStartNewEVP { EVPtypeID = 1 }));
            Assert.Equal(GameServer.Server.ErrEvpNotEnded, code(conn, new MessageBattleReqStartNewEVP { EVPtypeID = 1 }));
            Assert.Equal(0u, code(conn, new MessageBattleReqEndNewEVP { Percent = 4500 }));
            Assert.Equal(2u, code(conn, new MessageBattleAddEVPPlayer { charids = { friend.character.charid } }));
            conn.character.friends.Add(friend.character.charid);
            Assert.Equal(0u, code(conn, new MessageBattleAddEVPPlayer { charids = { friend.character.charid } }));
            // Still running: no award yet.
            Assert.Equal(1u, code(conn, new MessageBattleReqGetEVPAward { EVPID = conn.character.charid }));

            var seen = (MessageBattleRetSelfEVPInfo)server.Handle(friend, new MessageBattleGetSelfEVPInfo())[0];
            Assert.Equal(-1, Assert.Single(seen.info.FriendInfo).players[1].profession);
            Assert.Equal(0u, code(friend, new MessageBattleReqStartFriEVP { EVPID = conn.character.charid }));
            Assert.Equal(0u, code(friend, new MessageBattleReqEndFriEVP { EVPID = conn.character.charid, Percent = 7000 }));
            BasicEVPInfo evp = conn.character.evps[0];
            Assert.Equal(1, evp.result);
            Assert.Equal(5500, evp.players[1].percent);

            // A win pays the base and extra rewards (302 x200, 303 x100); a loss the base part by the damage done.
            Assert.IsType<pelvavio.game.MessageAssetChangeNoti>(server.Handle(conn, new MessageBattleReqGetEVPAward { EVPID = conn.character.charid })[0]);
            Assert.Equal(1, evp.getaward);
            var row = GameServer.Server.Table<EVPMissionData>(GameData.EVPMissionPath).GetValue(1);
            Assert.Equal(new System.Collections.Generic.Dictionary<int, int> { { 302, 200 }, { 303, 100 } }, GameServer.Server.EvpAward(row, evp));
            evp.result = 0;
            evp.players[1].percent = 0;
            Assert.Equal(new System.Collections.Generic.Dictionary<int, int> { { 302, 90 } }, GameServer.Server.EvpAward(row, evp));
        }
    }
}
