/*
 * Each fact hands GameRun.Fresh its class and the name of a static body, and the body does the
 * work inside a disposable GameRun. That work is driving the game through run.Play scripts of
 * wait-for, click, tap, type and wait steps, then asserting on three sides: the server's records
 * (run.server, run.user), the client's PlayerManager and story state, and the screens found in the
 * scene. Steps run in order, and each wait-for holds the script until its screen exists, so the
 * clicks after it find their targets. ReachNpc is shared by the NPC bodies, and each of them calls
 * it again whenever the interaction screen has closed.
 */
using System;
using System.Collections.Generic;
using GameServer;
using ME;
using ME.Entity;
using ME.UI;
using pelvavio.game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The social jobs from the start: each runs the home scene, then the handlers its screens' buttons call.
    [Collection("Lua")]
    public class SocialTests
    {
        /// <summary>
        /// The body is named with nameof rather than passed as a delegate, so renaming it keeps the
        /// pair in step while it stays static and parameterless.
        /// </summary>
        [Fact] public void VisitFriend() { GameRun.Fresh(typeof(SocialTests), nameof(VisitFriendBody)); }
        static void VisitFriendBody()
        {
            // The run is disposed when the block ends, so every step and assert that needs the
            // live game stays inside it.
            using (var run = new GameRun())
            {
                // Friends button, then the friend's row, then the first button of its pop-up, then
                // her territory screen, then her first star; the waits give each list and pop-up
                // frames to fill before the next click.
                run.Play("wait-for 主界面", "click buttons/friends", "wait-for 好友界面", "wait 10",
                    "click grid/friendItem(Clone)", "wait 5", "click buttons/buttonTemplate(Clone)", // 访问
                    "wait-for 好友领地Boss界面", "wait 30", "tap galaxy/friend_star1", "wait 60");
                // The server's character under the client's visiting id and the client's battle
                // detail must both be Alice, so both sides agree on whom is visited.
                Assert.Equal("Alice", run.server.FindCharacter(PlayerManager.nowVisitingFriendID).name);
                Assert.Equal("Alice", PlayerManager.friendBattleDetail.name);
                // Tapping friend_star1 is expected to leave star 4002 in the visit session.
                Assert.Equal(4002, GameStory.GetSession<VisitSession>().StarID);
                // The prepare screen's close: the friend's galaxy, the prepare screen shrunk away by its tween.
                run.Play("wait-for battle_prepare(Clone)/Close", "click battle_prepare(Clone)/Close", "wait-for 好友领地Boss界面/panel/home", "wait 30");
                // The 30 frames waited after the home button shows give the tween time to bring
                // the scale to 0 before it is read.
                Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<BattlePrepareUI>().transform.localScale.x);
                // The fight: Start → her boss on the star's first seat → the settlement → the friend's galaxy → home.
                run.Play("tap galaxy/friend_star1", "wait-for battle_prepare(Clone)/Start", "wait 30", "click battle_prepare(Clone)/Start",
                    "wait-for battle_run(Clone)/skills/skill0", "wait-for battle_settlement(Clone)", "wait-for battle_settlement(Clone)/Exit");
                // Once the settlement appears, the enemy's template must hold boss 3101 first and
                // the scene's result must be a win.
                Assert.Equal(3101, GameStory.GetSession<VisitSession>().GetEnemyPlayer().template.bosses[0].boss);
                Assert.Equal(ME.Scene.EBattleResult.Win, GameStory.GetScene().result);
                run.Play("click battle_settlement(Clone)/Exit", "wait-for 好友领地Boss界面/panel/home", "wait 30",
                    "click 好友领地Boss界面/panel/home", "wait-for 主界面/buttons/friends");
                // Exit, then the galaxy's home button, must leave a HomeSession as the current
                // session.
                Assert.NotNull(GameStory.GetSession<HomeSession>());
            }
        }

        [Fact] public void Nebulae() { GameRun.Fresh(typeof(SocialTests), nameof(NebulaeBody)); }
        static void NebulaeBody()
        {
            using (var run = new GameRun())
            {
                // Gold (asset 301) is set to 230 on the server's record so the costs below can be
                // traced: 230 − 100 for the area = 130, − 80 for the first refresh = 50.
                run.user.home.assets[301] = 230;
                long gold = run.user.home.Get(301);
                // The sandworm's trip to the nebulae; the second area opened for its cost; home through the main star.
                run.Play("wait-for 主界面", "click buttons/battle", "wait 150", "tap galaxy/fengwo2", "wait-for 二级确认界面", "click panel/ok", "wait 40");
                // Opening fengwo2's area adds 4002 after the starting 4001, on the server and as
                // the client's area count.
                Assert.Equal(new List<int> { 4001, 4002 }, run.user.areas);
                Assert.Equal(gold - 100, run.user.home.Get(301));
                Assert.Equal(2, PlayerManager.mainPlayer.AreaCount);
                // Tapping the home star puts the switch on the planet; the battle button puts it
                // back in the galaxy with NebulaeUI shown.
                run.Play("tap galaxy/nebulae_home", "wait 150");
                Assert.Equal(SwitchBase.EState.OnPlanet, Controller.nebulaeSwitch.state);
                run.Play("click buttons/battle", "wait 150");
                Assert.Equal(SwitchBase.EState.InGalaxy, Controller.nebulaeSwitch.state);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<NebulaeUI>());
                // The rivals' refresh for 80 gold, then with 50 of its 80: 秒钻界面 offers the 30 short for gems, and sure pays them.
                run.Play("click 大星空界面/refresh", "wait-for 二级确认界面/panel/ok", "click 二级确认界面/panel/ok", "wait 30",
                    "click 大星空界面/refresh", "wait-for 二级确认界面/panel/ok", "click 二级确认界面/panel/ok", "wait-for 秒钻界面/sure");
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<RichUI>());
                run.Play("click 秒钻界面/sure");
                // Run steps at most 60 frames of 1/30 s and stops early once gold is 0; the assert
                // after it checks the payment really landed rather than the frames running out.
                Start.Host.Run(60, 1f / 30f, () => run.user.home.Get(301) == 0);
                Assert.Equal(0, run.user.home.Get(301));
                // The second refresh wanted 80 with 50 left, so 30 short; gems drop from 50 by
                // Server.GemsFor(301, 30).
                Assert.Equal(50 - Server.GemsFor(301, 30), run.user.home.Get(303));
            }
        }

        [Fact] public void MailClaim() { GameRun.Fresh(typeof(SocialTests), nameof(MailClaimBody)); }
        static void MailClaimBody()
        {
            using (var run = new GameRun())
            {
                // Both balances are read before the claim so the asserts below test the mail's
                // +500 gold and +20 gems as differences.
                long gold = run.user.home.Get(301), gems = run.user.home.Get(303);
                run.Play("wait-for 主界面", "click buttons/mail", "wait-for 邮箱界面", "click tabs/mail", "wait 20",
                    "click mailItem(Clone)/get", "wait 20");
                Assert.True(PlayerManager.GetAllMail()[0].haveGot);
                Assert.Equal(gold + 500, run.user.home.Get(301));
                // The client's property must match the server's balance, showing the reward
                // reached the client too.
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
                // 查看 on the friend's row, the first button of its bubble: the other player's info.
                run.Play("wait-for 主界面", "click buttons/friends", "wait-for 好友界面", "wait 10", "click grid/friendItem(Clone)", "wait 5",
                    "click /UI/Canvas/Normal/好友界面/好友界面/friendPage/scroll/grid/friendItem(Clone)/interact/popFriendList(Clone)/buttons/buttonTemplate(Clone)",
                    "wait-for 其他角色信息界面", "wait 5");
                var role = UnityEngine.Object.FindObjectOfType<RoleInfoUI>();
                Assert.Equal("Alice", role.nameText.text);
                // Her worn gear came with her info: the screen computes her attack and defence from it.
                Assert.Equal(3, PlayerManager.inspectedOtherPlayer.profession.GetEquipCount());
                Assert.NotEqual("0", role.attactText.text);
                Assert.NotEqual("0", role.defentText.text);
                run.Play("click board/close", "wait 5", "click tabs/addTab",
                    "type addPage/searchName Bob", "click addPage/search", "wait 20", "click addButtons/add", "wait 20");
                // Bob is the first character the server returns for "stranger".
                Character bob = run.server.GetCharacters("stranger")[0];
                // One search-and-add puts exactly one request on Bob's record.
                Assert.Single(bob.friendRequests);
                // A second request is refused: the notice says it was sent.
                run.Play("click addPage/search", "wait 20", "click addButtons/add", "wait 20");
                // Repeating the add leaves the count at one, and the notice shows the localized
                // 已申请好友 string.
                Assert.Single(bob.friendRequests);
                Assert.Equal(ME.Localization.StringProvider.LoadString("ui", "好友界面", "@已申请好友"), UnityEngine.Object.FindObjectOfType<FriendUI>().noticeText.text);
                run.Play("click noticeWindow/ok", "wait 5");
                // Bob accepts, as his own client would.
                run.server.Handle(new Connection(null) { character = bob }, new MessageReqFriendRequireAccept { CharID = run.user.charid, Accept = 1 });
                run.Play("click tabs/friendsTab", "wait 20");
                Assert.True(PlayerManager.FindFriend(bob.charid));
                Assert.Contains(run.user.charid, bob.friends);
                // The list now counts 2: Alice from the start and Bob.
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
                // The global list has Alice, tester, then Bob; the local list at 130 keeps only
                // the user and Alice, dropping Bob.
                Assert.Equal(new[] { "Alice", "tester", "Bob" }, PlayerManager.TestGetRanking().ConvertAll(r => r.name));
                // The local list: the user and his friend.
                run.Play("click ranking/local", "wait 20");
                Assert.Equal(new[] { "Alice", "tester" }, PlayerManager.TestGetRanking().ConvertAll(r => r.name));
                run.Play("click tabs/rewardTab", "wait 5", "click rewardItem(Clone)/claim", "wait 20");
                // The claimed cup reward 4001 must be recorded on the server and in the client's
                // claimed set, with +200 gold on the client.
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
                // One message counted, shown as the sender's name in brackets, then the text.
                Assert.Equal("[tester] hello", UnityEngine.Object.FindObjectOfType<MainUI>().chatUI.content.text);
            }
        }

        [Fact] public void NameChanged() { GameRun.Fresh(typeof(SocialTests), nameof(NameChangedBody)); }
        static void NameChangedBody()
        {
            using (var run = new GameRun())
            {
                run.Play("wait-for 主界面", "wait 10");
                ReachNpc(run, 4001);
                // "Ty?" must be refused, leaving the name tester; "Neo" must then reach the server
                // and the main screen's name label.
                run.Play("click 交互按钮_5", "wait-for 取名界面", "type 取名界面/name Ty?", "click 取名界面/ok", "wait 10");
                Assert.Equal("tester", PlayerManager.mainPlayer.name); // refused: a forbidden character
                run.Play("type 取名界面/name Neo", "click 取名界面/ok", "wait 20");
                Assert.Equal("Neo", run.user.name);
                Assert.Equal("Neo", UnityEngine.Object.FindObjectOfType<MainUI>().playername.text);
            }
        }

        // A tap on the NPC: the hero walks to it, and its arrival (HomeController.OnReachSoldier) opens 交互界面 with it.
        static void ReachNpc(GameRun run, int id)
        {
            // When no PlanetSoldier has the id, Find returns null and npc.name on the next line
            // throws, failing the test at this point.
            PlanetSoldier npc = Array.Find(UnityEngine.Object.FindObjectsOfType<PlanetSoldier>(), s => s.id == id);
            run.Play("tap soldiers/" + npc.name, "wait-for 交互界面");
        }

        [Fact] public void Catalogues() { GameRun.Fresh(typeof(SocialTests), nameof(CataloguesBody)); }
        static void CataloguesBody()
        {
            // UseDevButtons is what provides dev/OnKeyCardBook, clicked at the end.
            using (var run = new GameRun(options: EGameOptions.UseDevButtons))
            {
                run.Play("wait-for 主界面", "wait 10");
                ReachNpc(run, 4001);
                run.Play("click 交互按钮_3", "wait-for 图鉴界面", "wait 5", "click bossItem(Clone)", "wait 10");
                Assert.Equal(4010, UnityEngine.Object.FindObjectOfType<BossAtlasUI>()._thrones[0].data.id); // the boss in the throne
                run.Play("click 图鉴界面/close", "wait 5");
                ReachNpc(run, 4001);
                run.Play("click 交互按钮_4", "wait-for 怪物图鉴界面", "click tabs/monster", "wait 5", "click info/detail", "wait-for 信息小怪界面");
                var atlas = UnityEngine.Object.FindObjectOfType<MonsterAtlasUI>();
                // Only items named "(Clone)" are counted, leaving the template out; one must exist
                // per monster in GameData.
                Assert.Equal(GameData.GetMonsterCount(), Array.FindAll(atlas.GetComponentsInChildren<DevelopBossItem>(), i => i.name.EndsWith("(Clone)")).Length);
                int first = GameData.GetMonsterAt(0).id;
                // The shown hit points must be the first monster's level data at the player's
                // level.
                Assert.Equal(GameData.LoadSoldierData(first).GetLevelData(PlayerManager.mainPlayer.level).hitPoint.ToString(),
                    UnityEngine.Object.FindObjectOfType<JokerInformationUI>().hitPoint.text);
                run.Play("click dev/OnKeyCardBook", "wait 60");
                Assert.NotNull(GameStory.GetSession<PlaygroundSession>());
            }
        }

        [Fact] public void QuestFromTheNpc() { GameRun.Fresh(typeof(SocialTests), nameof(QuestFromTheNpcBody)); }
        static void QuestFromTheNpcBody()
        {
            using (var run = new GameRun())
            {
                long gold = run.user.home.Get(301);
                run.Play("wait-for 主界面", "wait 10");
                ReachNpc(run, 4001);
                // Two dialog clicks come before accept; the server must then hold quest 4001 as
                // taken.
                run.Play("click taskButton", "wait-for 任务界面", "click 任务界面/dialog", "click 任务界面/dialog", "click info/accept", "wait 20");
                Assert.True(run.user.questsTaken.ContainsKey(4001));
                // The item is given by calling the handler directly rather than by walking to the
                // stele.
                PlayerManager.GetTaskItem(4002); // what reaching the lost stele does
                run.Play("wait 20");
                ReachNpc(run, 4001);
                run.Play("click taskButton", "wait-for 任务界面", "click info/complete", "wait 20");
                Assert.Contains(4001, run.user.questsDone);
                // Completing 4001 pays +300 gold and moves the epic task on to 4002.
                Assert.Equal(gold + 300, run.user.home.Get(301));
                Assert.Equal(4002, PlayerManager.curEpicTask.ID);

                // The second quest's item, the stele fragment, is reached in the home scene.
                long gems = run.user.home.Get(303);
                ReachNpc(run, 4001);
                run.Play("click taskButton", "wait-for 任务界面", "click 任务界面/dialog", "click 任务界面/dialog", "click info/accept", "wait 20");
                PlanetSoldier fragment = Array.Find(UnityEngine.Object.FindObjectsOfType<PlanetSoldier>(), s => s.id == 4005);
                // 150 frames let the hero walk to fragment 4005 and pick it up before the NPC is
                // reached again.
                run.Play("tap soldiers/" + fragment.name, "wait 150");
                ReachNpc(run, 4001);
                run.Play("click taskButton", "wait-for 任务界面", "click info/complete", "wait 20");
                Assert.Contains(4002, run.user.questsDone);
                // The gem reward is read from 4002's task data rather than fixed, so the data can
                // change without breaking the test.
                Assert.Equal(gems + GameData.LoadTaskData(4002).rewardDic[303], run.user.home.Get(303));
            }
        }

        [Fact] public void SurveySteleAndBook() { GameRun.Fresh(typeof(SocialTests), nameof(SurveySteleAndBookBody)); }
        static void SurveySteleAndBookBody()
        {
            using (var run = new GameRun())
            {
                long gems = run.user.home.Get(303);
                run.Play("wait-for 主界面", "wait 10");
                ReachNpc(run, 4001);
                run.Play("click 交互按钮_1", "wait-for 问卷界面", "click options/option2", "click continue", "wait 20",
                    "click options/option1", "click continue", "wait 20");
                // option2 then option1 answer the two questions in order, stored as {4001: 2,
                // 4002: 1}, and pay +5 gems.
                Assert.Equal(new Dictionary<int, int> { { 4001, 2 }, { 4002, 1 } }, run.user.surveyAnswers);
                Assert.Equal(gems + 5, run.user.home.Get(303));
                Assert.True(PlayerManager.IsQuestionDone(4002));
                // What reaching the stele does: it shows its text, and reading it is kept.
                PlayerPrefs.DeleteKey("SceneObject_4003");
                Array.Find(UnityEngine.Object.FindObjectsOfType<PlanetSoldier>(), x => x.id == 4003).GetComponent<ME.Scene.PlanetSceneObject>().Interact();
                run.Play("wait-for 石板界面", "click 石板界面/close", "wait 5");
                Assert.True(ME.Data.LocalSaveDataUtils.GetUnlockedSceneObjectSave(4003));
                // The walker book: the sections the server's fragments open, then the second one's pages.
                ReachNpc(run, 4001);
                run.Play("click 交互按钮_2", "wait-for 行者之书界面", "wait 120", "click back", "wait 5");
                var book = UnityEngine.Object.FindObjectOfType<WalkerBookUI>();
                // Two cloned chapter items are expected; clicking the first clone must show text
                // starting with 沙虫从沙丘下探出头来.
                Assert.Equal(2, Array.FindAll(book.GetComponentsInChildren<WalkerBookChapterItem>(), i => i.name.EndsWith("(Clone)")).Length);
                run.Play("click chapterItem(Clone)", "wait 5");
                Assert.StartsWith("沙虫从沙丘下探出头来", book.contentSecondText.text);
                // closed, the book is gone and the NPC is reached again
                run.Play("click 行者之书界面/close", "wait 5");
                // Closing destroys the book, and the NPC can still be reached to bring back 交互界面.
                Assert.Null(UnityEngine.Object.FindObjectOfType<WalkerBookUI>());
                ReachNpc(run, 4001);
                Assert.NotNull(Start.Play.FindShown("交互界面"));
            }
        }
    }
}
