using System;
using System.Collections.Generic;
using GameServer;
using ME;
using ME.Entity;
using ME.UI;
using pelvavio;
using pelvavio.game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The social jobs from the start: each runs the home scene, then the handlers its screens' buttons call.
    [Collection("Lua")]
    public class SocialTests
    {
        static MainUI Home(GameRun run)
        {
            Until(() => { var m = UnityEngine.Object.FindObjectOfType<MainUI>(); return m != null && m.isActiveAndEnabled; }, 900);
            return UnityEngine.Object.FindObjectOfType<MainUI>();
        }

        static void Until(Func<bool> done, int frames = 150)
        {
            Start.Host.Run(frames, 1f / 30f, done);
        }

        static T Shown<T>() where T : Component
        {
            T ui = null;
            Until(() => (ui = UnityEngine.Object.FindObjectOfType<T>()) != null);
            Assert.NotNull(ui);
            return ui;
        }

        static void Select(UnityEngine.UI.Toggle toggle, Action<UnityEngine.UI.Toggle> handler)
        {
            toggle.isOn = true;
            handler(toggle);
        }

        [Fact] public void VisitFriend() { GameRun.Fresh(typeof(SocialTests), nameof(VisitFriendBody)); }
        static void VisitFriendBody()
        {
            using (var run = new GameRun())
            {
                Home(run).OpenFriends();
                var friends = Shown<FriendUI>();
                Until(() => friends.GetComponentInChildren<FriendItem>() != null);
                friends.GetComponentInChildren<FriendItem>().ClickFriendItem();
                var pop = friends.GetComponentInChildren<PopInteractList>();
                pop.OnClickInteractButton(pop.GetComponentsInChildren<PopInteractButton>()[1].gameObject); // 访问
                Until(() => Controller.friendGalaxySwitch.state == SwitchBase.EState.InGalaxy);
                Character alice = run.server.FindCharacter(PlayerManager.nowVisitingFriendID);
                Assert.Equal("Alice", alice.name);
                var galaxy = Controller.friendGalaxySwitch;
                galaxy.ToPlanet(galaxy.planets[1].transform); // the tap on friend_star1
                Until(() => GameStory.GetSession<VisitSession>() != null);
                Assert.Equal("Alice", PlayerManager.friendBattleDetail.name);
                Assert.Equal(4002, GameStory.GetSession<VisitSession>().StarID);
            }
        }

        [Fact] public void MailClaim() { GameRun.Fresh(typeof(SocialTests), nameof(MailClaimBody)); }
        static void MailClaimBody()
        {
            using (var run = new GameRun())
            {
                Home(run).OpenMailbox();
                var box = Shown<MailboxUI>();
                Select(box.toggles[3], box.OnToggleValueChange);
                Until(() => box.GetComponentInChildren<MailItem>() != null);
                box.GetComponentInChildren<MailItem>().GetReward();
                Until(() => PlayerManager.GetAllMail()[0].haveGot && PlayerManager.mainPlayer.properties.GetInteger("金币数量") > 0);
                Assert.Equal(500, PlayerManager.mainPlayer.properties.GetInteger("金币数量"));
                Assert.Equal(MailRewardStatus.kRewardGot, run.user.mails[0].reward_status);
                Assert.Equal(20, run.user.assets[303]);
            }
        }

        [Fact] public void FriendRequestAccepted() { GameRun.Fresh(typeof(SocialTests), nameof(FriendRequestAcceptedBody)); }
        static void FriendRequestAcceptedBody()
        {
            using (var run = new GameRun())
            {
                Home(run).OpenFriends();
                var friends = Shown<FriendUI>();
                Select(friends.toggles[1], friends.OnToggleValueChange);
                friends.searchNameField.text = "Bob";
                friends.SearchRoles();
                Until(() => friends.addFriendScroll.GetComponentInChildren<FriendItem>() != null);
                friends.addFriendScroll.GetComponentInChildren<FriendItem>().SendFriendRequire();
                Character bob = run.server.GetCharacters("stranger")[0];
                Until(() => bob.friendRequests.Count > 0);
                // Bob accepts, as his own client would.
                run.server.Handle(new Connection(null) { character = bob }, new MessageReqFriendRequireAccept { CharID = run.user.charid, Accept = 1 });
                Select(friends.toggles[0], friends.OnToggleValueChange);
                Until(() => PlayerManager.FindFriend(bob.charid));
                Assert.Contains(run.user.charid, bob.friends);
                Assert.Equal(2, friends.friendListScroll.totalCount);
            }
        }

        [Fact] public void RankingAndCupReward() { GameRun.Fresh(typeof(SocialTests), nameof(RankingAndCupRewardBody)); }
        static void RankingAndCupRewardBody()
        {
            using (var run = new GameRun())
            {
                Home(run).OnClickRankingButton();
                var ranking = Shown<RankingUI>();
                Until(() => PlayerManager.RnakingCount > 0);
                Assert.Equal(new[] { "Alice", "tester", "Bob" }, PlayerManager.TestGetRanking().ConvertAll(r => r.name));
                RankReward.OnRewardClaim(4001); // the reached reward's claim
                Until(() => RankReward.claimedRewards.Contains(4001) && PlayerManager.mainPlayer.properties.GetInteger("金币数量") > 0);
                Assert.Equal(new List<int> { 4001 }, run.user.cupRewards);
                Assert.Equal(200, PlayerManager.mainPlayer.properties.GetInteger("金币数量"));
            }
        }

        [Fact] public void ChatComesBack() { GameRun.Fresh(typeof(SocialTests), nameof(ChatComesBackBody)); }
        static void ChatComesBackBody()
        {
            using (var run = new GameRun())
            {
                var main = Home(run);
                main.OnChatButton();
                main.chatUI.input.text = "hello";
                main.chatUI.Send();
                Until(() => PlayerManager.chatCount > 0);
                Assert.Equal("[tester] hello", main.chatUI.content.text);
            }
        }

        [Fact] public void NameChanged() { GameRun.Fresh(typeof(SocialTests), nameof(NameChangedBody)); }
        static void NameChangedBody()
        {
            using (var run = new GameRun())
            {
                var main = Home(run);
                UIManager.LoadProxy("取名界面");
                var naming = Shown<NameUI>();
                naming.inputField.text = "Ty?";
                naming.ConfirmName(); // refused: a forbidden character
                Assert.Equal("tester", PlayerManager.mainPlayer.name);
                naming.inputField.text = "Neo";
                naming.ConfirmName();
                Until(() => run.user.name == "Neo");
                Assert.Equal("Neo", main.playername.text);
            }
        }

        // The rules the friend requests rest on: the limits of the prefs 好友上限 and 好友请求上限 (2 each).
        [Fact]
        public void FriendRequestLimits()
        {
            var server = new Server();
            Character a = server.AddCharacter("a", "A", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Character b = server.AddCharacter("b", "B", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Character c = server.AddCharacter("c", "C", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Character d = server.AddCharacter("d", "D", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Character e = server.AddCharacter("e", "E", Sex.enmSex_Male, Profession.enmProfession_Warrior);
            Assert.Equal(0u, Server.FriendRequestError(a, b));
            server.Handle(new Connection(null) { character = a }, new MessageReqFriendRequire { CharID = b.charid });
            Assert.Equal(Server.ErrInRequestList, Server.FriendRequestError(a, b));
            server.Handle(new Connection(null) { character = c }, new MessageReqFriendRequire { CharID = b.charid });
            Assert.Equal(Server.ErrTargetRequestFull, Server.FriendRequestError(d, b));
            server.MakeFriends(c, a);
            server.MakeFriends(c, d);
            Assert.Equal(Server.ErrFriendFull, Server.FriendRequestError(c, e));
            Assert.Equal(Server.ErrTargetFriendFull, Server.FriendRequestError(e, c));
            // Accepting past the limit is refused and the request stays.
            var accept = server.Handle(new Connection(null) { character = b }, new MessageReqFriendRequireAccept { CharID = c.charid, Accept = 1 });
            Assert.Equal(Server.ErrTargetFriendFull, ((MessageResponse)accept[0]).error_code);
            Assert.Equal(2, b.friendRequests.Count);
        }

        // The ranking: most cups first, equal cups by the older character, paged from start_time.
        [Fact]
        public void RankOrderAndPages()
        {
            var server = new Server();
            foreach (var cups in new[] { 10, 30, 30, 20 })
                server.AddCharacter("p" + cups, "P", Sex.enmSex_Male, Profession.enmProfession_Warrior).cup = cups;
            var page = (pelvavio.battle.MessageGetRankListNoti)server.Handle(new Connection(null) { character = server.GetAllCharacters()[0] },
                new pelvavio.battle.MessageGetRankListReq { start_time = 1, listlen = 2 })[0];
            Assert.Equal(new[] { 30, 20 }, page.list.ConvertAll(r => r.cup));
            Assert.Equal(new[] { 2, 3 }, page.list.ConvertAll(r => r.rank));
            Assert.True(page.list[0].charid > server.Ranking()[0].charid);
        }

        // Names: empty or carrying a line of forbidden_character.txt are refused.
        [Fact]
        public void NameChecks()
        {
            Assert.False(Server.NameAllowed(""));
            Assert.False(Server.NameAllowed("a?b"));
            Assert.True(Server.NameAllowed("Neo"));
        }
    }
}
