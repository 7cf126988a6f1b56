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
        [Fact] public void VisitFriend() { GameRun.Fresh(typeof(SocialTests), nameof(VisitFriendBody)); }
        static void VisitFriendBody()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "click buttons/friends", "wait-for 好友界面", "wait 10",
                    "click grid/friendItem(Clone)", "wait 5", "click buttons/buttonTemplate(Clone)", // 访问
                    "wait-for 好友领地Boss界面", "wait 30", "tap galaxy/friend_star1", "wait 60");
                Assert.Equal("Alice", run.server.FindCharacter(PlayerManager.nowVisitingFriendID).name);
                Assert.Equal("Alice", PlayerManager.friendBattleDetail.name);
                Assert.Equal(4002, GameStory.GetSession<VisitSession>().StarID);
            }
        }

        [Fact] public void MailClaim() { GameRun.Fresh(typeof(SocialTests), nameof(MailClaimBody)); }
        static void MailClaimBody()
        {
            using (var run = new GameRun())
            {
                long gold = run.user.home.Get(301), gems = run.user.home.Get(303);
                run.Play("wait-for 主界面", "click buttons/mail", "wait-for 邮箱界面", "click tabs/mail", "wait 20",
                    "click mailItem(Clone)/get", "wait 20");
                Assert.True(PlayerManager.GetAllMail()[0].haveGot);
                Assert.Equal(gold + 500, run.user.home.Get(301));
                Assert.Equal(gold + 500, PlayerManager.mainPlayer.properties.GetInteger("金币数量"));
                Assert.Equal(MailRewardStatus.kRewardGot, run.user.mails[0].reward_status);
                Assert.Equal(gems + 20, run.user.home.Get(303));
            }
        }

        [Fact] public void FriendRequestAccepted() { GameRun.Fresh(typeof(SocialTests), nameof(FriendRequestAcceptedBody)); }
        static void FriendRequestAcceptedBody()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "click buttons/friends", "wait-for 好友界面", "click tabs/addTab",
                    "type addPage/searchName Bob", "click addPage/search", "wait 20", "click addButtons/add", "wait 20");
                Character bob = run.server.GetCharacters("stranger")[0];
                Assert.Single(bob.friendRequests);
                // Bob accepts, as his own client would.
                run.server.Handle(new Connection(null) { character = bob }, new MessageReqFriendRequireAccept { CharID = run.user.charid, Accept = 1 });
                run.Play("click tabs/friendsTab", "wait 20");
                Assert.True(PlayerManager.FindFriend(bob.charid));
                Assert.Contains(run.user.charid, bob.friends);
                Assert.Equal(2, UnityEngine.Object.FindObjectOfType<FriendUI>().friendListScroll.totalCount);
            }
        }

        [Fact] public void RankingAndCupReward() { GameRun.Fresh(typeof(SocialTests), nameof(RankingAndCupRewardBody)); }
        static void RankingAndCupRewardBody()
        {
            using (var run = new GameRun())
            {
                long gold = run.user.home.Get(301);
                run.Play("wait-for 主界面", "click buttons/ranking", "wait-for 排行界面", "wait 20");
                Assert.Equal(new[] { "Alice", "tester", "Bob" }, PlayerManager.TestGetRanking().ConvertAll(r => r.name));
                run.Play("click tabs/rewardTab", "wait 5");
                // What rewardItem(Clone)/claim does past its full-bag check (the BagCapacity pref is the bag's).
                RankReward.OnRewardClaim(4001);
                run.Play("wait 20");
                Assert.Equal(new List<int> { 4001 }, run.user.cupRewards);
                Assert.Contains(4001, RankReward.claimedRewards);
                Assert.Equal(gold + 200, PlayerManager.mainPlayer.properties.GetInteger("金币数量"));
            }
        }

        [Fact] public void ChatComesBack() { GameRun.Fresh(typeof(SocialTests), nameof(ChatComesBackBody)); }
        static void ChatComesBackBody()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "click buttons/chat", "type chat/input hello", "click chat/send", "wait 20");
                Assert.Equal(1, PlayerManager.chatCount);
                Assert.Equal("[tester] hello", UnityEngine.Object.FindObjectOfType<MainUI>().chatUI.content.text);
            }
        }

        [Fact] public void NameChanged() { GameRun.Fresh(typeof(SocialTests), nameof(NameChangedBody)); }
        static void NameChangedBody()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面");
                UIManager.LoadProxy("取名界面");
                run.Play("wait-for 取名界面", "type 取名界面/name Ty?", "click 取名界面/ok", "wait 10");
                Assert.Equal("tester", PlayerManager.mainPlayer.name); // refused: a forbidden character
                run.Play("type 取名界面/name Neo", "click 取名界面/ok", "wait 20");
                Assert.Equal("Neo", run.user.name);
                Assert.Equal("Neo", UnityEngine.Object.FindObjectOfType<MainUI>().playername.text);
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
