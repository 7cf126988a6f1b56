// Stand-in for the game server's social and world part (friends, visits, star map, quests, mail,
// ranking, chat, naming): the handlers of the social jobs, computed from each character's state and
// the table rows the client reads.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ME;
using ME.Data;
using ME.Scene;
using pelvavio;
using pelvavio.account;
using pelvavio.battle;
using pelvavio.chat;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        public List<int> friends = new List<int>();
        // Incoming friend requests: who asked, and when (unix seconds).
        public List<KeyValuePair<int, int>> friendRequests = new List<KeyValuePair<int, int>>();
        public int cup;
        public int activetime;
        public List<MailInfo> mails = new List<MailInfo>();
        public List<int> cupRewards = new List<int>();
        // Nebulae areas open (star_area ids).
        public List<int> areas = new List<int>();
        // Quests done, and those taken: quest id → progress and when it last changed (unix seconds).
        public List<int> questsDone = new List<int>();
        public Dictionary<int, ProcessingQuest> questsTaken = new Dictionary<int, ProcessingQuest>();
        // The walker book's fragments found.
        public long novelFragments = 2;
        // Survey answers: question id → option (1-4).
        public Dictionary<int, int> surveyAnswers = new Dictionary<int, int>();
    }

    public partial class Server
    {
        // Friend request codes the client's FriendItem tells apart.
        public const uint ErrInRequestList = 0x80021017, ErrTargetFriendFull = 0x80021018, ErrFriendFull = 0x80021019, ErrTargetRequestFull = 0x8002101A;

        private static PrefsData _prefs;
        private static readonly Dictionary<string, object> _tables = new Dictionary<string, object>();

        // A table of resources/data/config read with the game's own classes, once.
        public static IdObjectSet<T> Table<T>(string path) where T : IdObject, new()
        {
            lock (_tables)
            {
                object set;
                if (!_tables.TryGetValue(path, out set))
                    _tables[path] = set = new IdObjectSet<T>(path).OpenByString(File.ReadAllText(_ResourceFile(path, ".xml")));
                return (IdObjectSet<T>)set;
            }
        }

        public static int IntPref(string name)
        {
            if (_prefs == null)
                _prefs = ME.Utils.Xml.Deserialize.FromString<PrefsData>(File.ReadAllText(_ResourceFile(GameData.PrefsPath, ".xml")));
            return _prefs.GetInteger(name);
        }

        private static string _ResourceFile(string path, string ext)
        {
            return Path.Combine(UnityEngine.Resources.RootPath, path + ext);
        }

        partial void _RegisterSocial()
        {
            // The start's user gets a friend (whose base can be visited) and a stranger to find by name.
            OnSeedWorld(user =>
            {
                user.cup = 100;
                Character friend = AddCharacter("friend", "Alice", Sex.enmSex_Female, Profession.enmProfession_Warrior);
                friend.cup = 120;
                friend.level = 3;
                PlaceBoss(friend, 4002, 0, friend.ownBosses[0].id); // on the star a visit lands on
                WornGear(friend).Add(NewItem(5003, 1)); // her leather armour, whose health her defence shows
                MakeFriends(user, friend);
                Character stranger = AddCharacter("stranger", "Bob", Sex.enmSex_Male, Profession.enmProfession_Warrior);
                stranger.cup = 40;
            });

            // A new character has the first nebulae area open and one child star, so further areas can be opened.
            OnNewCharacter(c =>
            {
                c.areas.Add(FirstArea());
                Table<StarData>(GameData.StarPath).ForEach((Func<StarData, bool>)(s =>
                {
                    if (s.isMainPlanet || s.openMaterial.Count > 0) return false;
                    c.home.stars[s.id] = new HomeStar { id = s.id, scene = s.sceneID };
                    return true;
                }));
            });
            On<MessageGetNebulaeAreaListReq>((conn, req) =>
            {
                var noti = new MessageSendNebulaeAreaListNoti();
                foreach (int id in conn.character.areas)
                    noti.areas.Add(new AreaInfo { areaid = id });
                return new List<IExtensible> { noti };
            });
            On<MessageGetStarMapInfoReq>((conn, req) => new List<IExtensible> { StarMap(conn.character) });
            On<MessageGetAreaAwardInfoReq>((conn, req) => new List<IExtensible> { new MessagePushAreaAwardInfoNoti() });
            // An area opens once the one before it is open, the hero's level reaches its row's and its cost is paid.
            On<MessageOpenNebulaeAreaReq>((conn, req) =>
            {
                Character c = conn.character;
                AreaData row = Table<AreaData>(GameData.AreaPath).GetValue(req.areaid);
                uint code = OpenAreaError(c, row);
                if (code != 0)
                    return new List<IExtensible> { Response<MessageOpenNebulaeAreaReq>(code) };
                c.areas.Add(row.id);
                return AssetChange(c, row.openMaterial, -1);
            });

            // Quests (the task table): taken once the one before is done and the level reached, finished when
            // their target is met, which gives their reward.
            On<MessageGetQuestInfoReq>((conn, req) => new List<IExtensible> { QuestInfo(conn.character) });
            On<MessageGetNewQuestReq>((conn, req) =>
            {
                Character c = conn.character;
                uint code = TakeQuestError(c, Table<ME.Entity.TaskData>(GameData.TaskPath).GetValue(req.QuestID));
                if (code != 0)
                    return new List<IExtensible> { Response<MessageGetNewQuestReq>(code) };
                c.questsTaken[req.QuestID] = new ProcessingQuest { QuestID = req.QuestID, LastUpdateTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                return new List<IExtensible> { QuestInfo(c) };
            });
            On<MessageUpdateQuestReq>((conn, req) =>
            {
                ProcessingQuest q;
                if (!conn.character.questsTaken.TryGetValue(req.QuestID, out q))
                    return new List<IExtensible> { Response<MessageUpdateQuestReq>(1) };
                q.ProceNum += req.UpdateValue;
                q.LastUpdateTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                return new List<IExtensible> { QuestInfo(conn.character) };
            });
            On<MessageFinishQuestReq>((conn, req) =>
            {
                Character c = conn.character;
                ME.Entity.TaskData row = Table<ME.Entity.TaskData>(GameData.TaskPath).GetValue(req.QuestID);
                if (!QuestMet(c, row))
                    return new List<IExtensible> { Response<MessageFinishQuestReq>(1) };
                c.questsTaken.Remove(row.id);
                c.questsDone.Add(row.id);
                List<IExtensible> replies = AssetChange(c, row.rewardDic, 1);
                replies.Add(QuestInfo(c));
                return replies;
            });

            On<MessageGetNovelFragmentCountReq>((conn, req) => new List<IExtensible> { new MessageSendNovelFragmentCountNoti { count = conn.character.novelFragments } });

            // The survey (the questionnaire table): each question answered once, with one of its options; its reward paid.
            On<MessageGetSurveyAnswersReq>((conn, req) =>
            {
                var noti = new MessageSendSurveyAnswersNoti();
                foreach (var a in conn.character.surveyAnswers)
                    noti.answers.Add(new ClientKeyValue { key = a.Key, value = a.Value });
                return new List<IExtensible> { noti };
            });
            On<MessageAnswerSurveyQuestionReq>((conn, req) =>
            {
                Character c = conn.character;
                ME.Entity.QuestionnaireData row = Table<ME.Entity.QuestionnaireData>(GameData.QuestionnairePath).GetValue((int)req.answer.key);
                int option = (int)req.answer.value;
                if (row == null || c.surveyAnswers.ContainsKey(row.id) || option < 1 || option > 4 || row.options[option - 1] == 0 || c.level < row.level)
                    return new List<IExtensible> { Response<MessageAnswerSurveyQuestionReq>(1) };
                c.surveyAnswers[row.id] = option;
                return AssetChange(c, row.rewardDic ?? new Dictionary<int, int>(), 1);
            });

            // Every new character finds a welcome mail with gold and diamonds attached.
            OnNewCharacter(c => AddMail(c, "GM", "欢迎来到星球", new Dictionary<int, int> { { 301, 500 }, { 303, 20 } }));
            OnLogin((conn, replies) => replies.Add(new MessageUnreadCountRet { count = conn.character.mails.FindAll(m => m.status == MailStatus.kMailStatusUnread).Count }));
            On<MessageGetAllMailReq>((conn, req) =>
            {
                var ret = new MessageGetAllMailRet();
                foreach (MailInfo m in conn.character.mails)
                {
                    m.status = MailStatus.kMailStatusReaded;
                    ret.mails.Add(m);
                }
                return new List<IExtensible> { ret };
            });
            // Reading a mail claims its attachment once: the assets rise by it.
            On<MessageReadMailReq>((conn, req) =>
            {
                MailInfo m = conn.character.mails.Find(x => x.id == (int)req.mail_id);
                if (m == null)
                    return new List<IExtensible> { Response<MessageReadMailReq>(1) };
                var replies = new List<IExtensible>();
                m.status = MailStatus.kMailStatusReaded;
                if (m.reward_status == MailRewardStatus.kRewardUngot && m.reward != null && m.reward.rewards.Count > 0)
                {
                    m.reward_status = MailRewardStatus.kRewardGot;
                    var gains = new Dictionary<int, int>();
                    foreach (var r in m.reward.rewards)
                        gains[r.key] = r.value;
                    replies.AddRange(AssetChange(conn.character, gains, 1));
                }
                replies.Add(new MessageReadMailRet { mail = m });
                return replies;
            });

            // The cups the ranking and its rewards read.
            OnLogin((conn, replies) => replies.Add(new MessageAssetChangeNoti { kvs = { new ClientKeyValue { key = (int)AttrType.enmAttrType_Cups, value = conn.character.cup } } }));
            On<MessageGetRankListReq>((conn, req) =>
            {
                var noti = new MessageGetRankListNoti();
                List<Character> ranked = Ranking();
                // World (0): every player; local (1): the asker's own circle, himself and his friends.
                if (req.ranktype == 1)
                    ranked = ranked.FindAll(c => c == conn.character || conn.character.friends.Contains(c.charid));
                for (int i = Math.Max(0, req.start_time); i < ranked.Count && noti.list.Count < req.listlen; i++)
                    noti.list.Add(new BattleRankSingle { charid = ranked[i].charid, name = ranked[i].name, level = ranked[i].level, cup = ranked[i].cup, rank = i + 1 });
                return new List<IExtensible> { noti };
            });
            On<MessageGetTokenCupRewardListReq>((conn, req) => new List<IExtensible> { new MessageSendTokenCupRewardListNoti { rewardids = new List<int>(conn.character.cupRewards) } });
            // A cup reward is taken once, when the cups reach its row's requirement; its resources are added.
            On<MessageTakeCupRewardReq>((conn, req) =>
            {
                Character c = conn.character;
                RankRewardData row = Table<RankRewardData>(GameData.RankRewardPath).GetValue(req.rewardid);
                if (row == null || c.cupRewards.Contains(row.id) || c.cup < row.rankRequirement)
                    return new List<IExtensible> { Response<MessageTakeCupRewardReq>(1) };
                c.cupRewards.Add(row.id);
                return AssetChange(c, row.openReward, 1);
            });

            // A chat line goes to every player online, the sender too, under the sender's own name.
            On<MessageChatReq>((conn, req) =>
            {
                Character c = conn.character;
                ClientChatInfo line = req.chat ?? new ClientChatInfo();
                line.charid = c.charid;
                line.charname = c.name;
                line.level = c.level;
                line.time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                foreach (Connection other in GetConnections())
                    other.Send(new MessageChatNoti { chat = { line } }, 0);
                return new List<IExtensible>();
            });

            // A new name is held unless it is empty or carries a forbidden string.
            On<MessageChangeNameReq>((conn, req) =>
            {
                if (!NameAllowed(req.name))
                    return new List<IExtensible> { Response<MessageChangeNameReq>(1) };
                conn.character.name = req.name;
                return new List<IExtensible>();
            });

            On<MessageReqFriendBaseInfo>((conn, req) => new List<IExtensible> { new MessagePushFriendBaseInfo { info = new FriendBaseInfo { friendlen = conn.character.friends.Count, requirelen = conn.character.friendRequests.Count } } });
            On<MessageReqFriendList>((conn, req) =>
            {
                var push = new MessagePushFriendList();
                foreach (int id in conn.character.friends)
                    push.list.Add(new FriendInfo { info = SocialInfo(FindCharacter(id)) });
                return new List<IExtensible> { push };
            });
            On<MessageReqFriendRequireList>((conn, req) =>
            {
                var push = new MessagePushFriendRequireList();
                foreach (var r in conn.character.friendRequests)
                    push.list.Add(new FriendrequireInfo { info = SocialInfo(FindCharacter(r.Key)), requiretime = r.Value });
                return new List<IExtensible> { push };
            });
            On<MessageReqPlayerSearch>((conn, req) =>
            {
                var push = new MessagePushPlayerSearch();
                string key = (req.Keyword ?? "").Trim();
                if (key.Length > 0)
                    foreach (Character c in GetAllCharacters())
                        if (c.name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                            push.info.Add(SocialInfo(c));
                return new List<IExtensible> { push };
            });
            On<MessageReqFriendRequire>((conn, req) =>
            {
                Character target = FindCharacter(req.CharID);
                uint code = target == null || target == conn.character ? 1u : FriendRequestError(conn.character, target);
                if (code == 0)
                    target.friendRequests.Add(new KeyValuePair<int, int>(conn.character.charid, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
                return new List<IExtensible> { Response<MessageReqFriendRequire>(code) };
            });
            On<MessageReqFriendRequireAccept>((conn, req) =>
            {
                Character me = conn.character;
                int index = me.friendRequests.FindIndex(r => r.Key == req.CharID);
                Character asker = FindCharacter(req.CharID);
                if (index < 0 || asker == null)
                    return new List<IExtensible> { Response<MessageReqFriendRequireAccept>(1) };
                uint code = 0;
                if (req.Accept == 1)
                {
                    int max = IntPref("好友上限");
                    code = me.friends.Count >= max ? ErrFriendFull : asker.friends.Count >= max ? ErrTargetFriendFull : 0u;
                    if (code == 0)
                        MakeFriends(me, asker);
                }
                if (code == 0)
                    me.friendRequests.RemoveAt(index);
                return new List<IExtensible> { Response<MessageReqFriendRequireAccept>(code) };
            });
            On<MessageReqDelPlayerInfo>((conn, req) =>
            {
                Character other = FindCharacter(req.CharID);
                conn.character.friends.Remove(req.CharID);
                if (other != null)
                    other.friends.Remove(conn.character.charid);
                return new List<IExtensible>();
            });
            On<MessageReqOtherPlayerInfo>((conn, req) =>
            {
                Character c = FindCharacter(req.CharID);
                if (c == null)
                    return new List<IExtensible> { Response<MessageReqOtherPlayerInfo>(1) };
                // Her worn gear and the outfit she shows: the screen computes her attack and defence from them.
                var info = new OtherPlayerInfo { charid = c.charid, name = c.name, sex = c.sex, profession = c.profession, level = c.level };
                info.equip.AddRange(WornGear(c));
                if (c.showPanoply)
                    info.avatar.AddRange(c.wornPanoplies);
                return new List<IExtensible> { new MessagePushOtherPlayerInfo { info = info } };
            });

            // A friend's stars: the star table's rows, the main star and those without an opening cost unlocked.
            On<MessageFriendStarReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                if (c == null || !c.friends.Contains(conn.character.charid))
                    return new List<IExtensible> { Response<MessageFriendStarReq>(1) };
                var ret = new MessageFriendStarRet();
                Table<StarData>(GameData.StarPath).ForEach((StarData s) =>
                {
                    ret.infos.Add(new FriendStarInfo { starid = s.id, unlocked = s.isMainPlanet || s.openMaterial.Count == 0 ? 1 : 0, scence = s.sceneID, boss = FriendBosses(c, s.id) });
                });
                return new List<IExtensible> { ret };
            });
            // The friend's base on one of his stars, as a battle player the visit fights.
            On<MessageNonPVPGetEnemyDetailReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                StarData star = Table<StarData>(GameData.StarPath).GetValue(req.starid);
                if (c == null || star == null || !c.friends.Contains(conn.character.charid))
                    return new List<IExtensible> { Response<MessageNonPVPGetEnemyDetailReq>(1) };
                var detail = new ClientBattlePlayer
                {
                    charid = c.charid, name = c.name, cups = c.cup, sceneid = star.sceneID,
                    hero = new ClientBattleHero { level = c.level, profession = (int)c.profession, gender = (int)c.sex },
                };
                // The bosses on the star's slots guard it, as the friend's galaxy shows them.
                foreach (FriendBossInfo b in FriendBosses(c, star.id))
                    detail.bosses.Add(new ClientEnemyBoss { boss = b.bossid, level = b.bosslevel });
                return new List<IExtensible> { new MessageNonPVPSendEnemyDetailNoti { enemyDetail = detail } };
            });
            // The visit's fight starts on a friend's star: a battle id for its digest.
            On<MessageNonPVPAttackEnemyReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                if (c == null || Table<StarData>(GameData.StarPath).GetValue(req.starid) == null || !c.friends.Contains(conn.character.charid))
                    return new List<IExtensible> { Response<MessageNonPVPAttackEnemyReq>(1) };
                return new List<IExtensible> { new MessageNonPVPAttackEnemyNoti { battleid = _nextBattleId++ } };
            });
            On<MessageNonPVPAttackEndReq>((conn, req) => new List<IExtensible>());
        }

        private int _nextMailId = 1;

        // Puts a mail in the character's box and tells him if he is online.
        public MailInfo AddMail(Character c, string sender, string content, Dictionary<int, int> rewards)
        {
            var m = new MailInfo { id = _nextMailId++, title = content, sender = sender, recv_id = c.charid, content = content, create_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), reward = new MailReward() };
            foreach (var r in rewards)
                m.reward.rewards.Add(new MailReward.RewardInfo { key = r.Key, value = r.Value });
            c.mails.Add(m);
            Push(c, new MessageNewMailNtf());
            return m;
        }

        // Adds (sign 1) or takes (sign -1) the amounts: the new totals, and the star map whose vault holds them.
        public List<IExtensible> AssetChange(Character c, Dictionary<int, int> amounts, int sign)
        {
            var changes = new List<KeyValuePair<int, long>>();
            foreach (var a in amounts)
                changes.Add(new KeyValuePair<int, long>(a.Key, sign * a.Value));
            return new List<IExtensible> { ChangeAssets(c, changes.ToArray()), StarMap(c) };
        }

        private static int FirstArea()
        {
            int first = 0;
            Table<AreaData>(GameData.AreaPath).ForEach((AreaData a) => { if (a.condition == 0 && (first == 0 || a.id < first)) first = a.id; });
            return first;
        }

        // 0 when the character may open the area, else the refusal's code.
        public static uint OpenAreaError(Character c, AreaData row)
        {
            if (row == null || c.areas.Contains(row.id))
                return 1;
            if (row.condition != 0 && !c.areas.Contains(row.condition))
                return 2;
            if (c.level < row.level)
                return 3;
            foreach (var cost in row.openMaterial)
            {
                if (c.home.Get(cost.Key) < cost.Value)
                    return 4;
            }
            return 0;
        }

        // The star map: the unlocked child stars, the first one's vault holding the character's assets.
        public static MessageGetStarMapInfoNoti StarMap(Character c)
        {
            var noti = new MessageGetStarMapInfoNoti { mainstar = new ClientMainStarInfo() };
            noti.mainstar.unlockscene.AddRange(c.home.openScenes);
            foreach (HomeStar star in c.home.stars.Values)
            {
                var info = new ClientChildStarInfo { startype = (uint)star.id, unlocked = 1, scence = (uint)Math.Max(0, star.scene), level = 1 };
                foreach (var sc in star.sciences)
                    info.science.Add(new ClientKeyValue { key = sc.Key, value = sc.Value });
                if (noti.childstar.Count == 0)
                    foreach (var a in c.home.assets)
                        info.safestore.Add(new ClientKeyValue { key = a.Key, value = a.Value });
                noti.childstar.Add(info);
            }
            AssignStarMap(c, noti);
            return noti;
        }

        public static MessagePushGetQuestInfoNoti QuestInfo(Character c)
        {
            var info = new ClientQuestInfo();
            foreach (int id in c.questsDone)
                info.Completed.Add(new CompleteQuest { QuestID = id, CompleteNum = 1 });
            info.Processing.AddRange(c.questsTaken.Values);
            return new MessagePushGetQuestInfoNoti { info = info };
        }

        // 0 when the character may take the quest: not taken or done yet, the one before done, the level reached.
        public static uint TakeQuestError(Character c, ME.Entity.TaskData row)
        {
            if (row == null || c.questsDone.Contains(row.id) || c.questsTaken.ContainsKey(row.id))
                return 1;
            if (row.preposingID != 0 && !c.questsDone.Contains(row.preposingID))
                return 2;
            return c.level < row.needLevel ? 3u : 0u;
        }

        // A taken quest's target is met: its time has passed (WaitQuestPeriodTimeOut), else its count reached.
        public static bool QuestMet(Character c, ME.Entity.TaskData row)
        {
            ProcessingQuest q;
            if (row == null || !c.questsTaken.TryGetValue(row.id, out q))
                return false;
            if (row.target == (int)QuestTargetType.WaitQuestPeriodTimeOut)
                return DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= q.LastUpdateTime + row.tarNumber;
            return q.ProceNum >= row.tarNumber;
        }

        // The same forbidden strings the client checks, one a line.
        public static bool NameAllowed(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (string bad in File.ReadAllText(_ResourceFile(GameData.ForbiddenCharacterPath, ".txt")).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                if (name.Contains(bad))
                    return false;
            return true;
        }

        // The world's players by cups, most first; equal cups by character id.
        public List<Character> Ranking()
        {
            List<Character> all = GetAllCharacters();
            all.Sort((a, b) => a.cup != b.cup ? b.cup.CompareTo(a.cup) : a.charid.CompareTo(b.charid));
            return all;
        }

        public void MakeFriends(Character a, Character b)
        {
            if (!a.friends.Contains(b.charid)) a.friends.Add(b.charid);
            if (!b.friends.Contains(a.charid)) b.friends.Add(a.charid);
        }

        // 0 when from may ask target to be friends, else the code the client shows.
        public static uint FriendRequestError(Character from, Character target)
        {
            if (target.friendRequests.Exists(r => r.Key == from.charid))
                return ErrInRequestList;
            if (from.friends.Count >= IntPref("好友上限"))
                return ErrFriendFull;
            if (target.friends.Count >= IntPref("好友上限"))
                return ErrTargetFriendFull;
            if (target.friendRequests.Count >= IntPref("好友请求上限"))
                return ErrTargetRequestFull;
            return 0;
        }

        public ClientSocialCharInfo SocialInfo(Character c)
        {
            return new ClientSocialCharInfo
            {
                charid = c.charid, name = c.name, sex = c.sex, profession = c.profession, level = c.level, cup = c.cup,
                online = FindConnection(c) != null ? 1 : 0, activetime = c.activetime,
            };
        }

        public static MessageResponse Response<T>(uint code)
        {
            return new MessageResponse { error_code = code, req_msg_id = ProtocolId(typeof(T)) };
        }
    }
}
