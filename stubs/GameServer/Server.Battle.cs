// Stand-in for the game server's battle jobs: story copies (passes, stars, first-clear awards), and skirmish
// (the rivals' list and bases with what they can lose, attacks for a 蛇兰, cups, loot and battle reports).
// Replies are computed from the request, the character's state and the client's own story and pvp tables.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ProtoBuf;
using ME;
using ME.Data;
using ME.Entity;
using pelvavio;
using pelvavio.account;
using pelvavio.battle;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        // Story copies passed, by episode id, with their best stars.
        public readonly Dictionary<int, int> copyStars = new Dictionary<int, int>();
        // A base others attack (a scene row) and the bosses its three seats summon; 0 for none.
        public int baseScene;
        public readonly List<ClientEnemyBoss> bosses = new List<ClientEnemyBoss>();
        public readonly List<int> soldierGroups = new List<int>();
        // The rivals' planets in this character's nebula, by charid.
        public readonly Dictionary<int, int> enemyPositions = new Dictionary<int, int>();
        // The battles this character fought or was attacked in, and their timelines.
        public readonly List<ClientBattleDigest> reports = new List<ClientBattleDigest>();
    }

    public partial class Server
    {
        // An episode of resources/data/config/story.xml, as the client's StoryData reads it.
        private class Episode
        {
            public int id;
            public int chapter;
            public int index;
            public List<ClientKeyValue> award = new List<ClientKeyValue>();
        }

        // A character's base: a scene row and file of the battle scenes' range.
        public const int BaseScene = 3002;
        public const int BaseStar = 3001;

        private List<Episode> _episodes;
        private long _nextBattleId = 1;
        private readonly Dictionary<long, byte[]> _timelines = new Dictionary<long, byte[]>();

        partial void _RegisterBattle()
        {
            _RegisterEvp();
            _RegisterBoss();
            OnLogin((conn, replies) =>
            {
                // The main soldier's level comes with the login's private attributes.
                var noti = (MessageLoginNoti)replies[0];
                if (!noti.pri_info.kvs.Exists(kv => kv.key == (long)AttrType.enmAttrType_Level))
                    noti.pri_info.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = conn.character.level });
            });

            // Every character has a base others may attack, guarded by a boss on the first of its three seats.
            OnNewCharacter(c =>
            {
                c.baseScene = BaseScene;
                c.bosses.Add(new ClientEnemyBoss { boss = 3101, level = 1 });
                c.bosses.Add(new ClientEnemyBoss());
                c.bosses.Add(new ClientEnemyBoss());
            });
            _RegisterAssign();

            // The rivals are the other characters with a base who are not friends; each takes a star slot of the
            // first nebulae area (0-4) until the client places it elsewhere.
            On<MessageGetEnemyListReq>((conn, req) =>
            {
                var noti = new MessageSendEnemyListNoti();
                foreach (Character c in Rivals(conn.character))
                {
                    int pos;
                    noti.enemies.Add(EnemyBrief(c, conn.character.enemyPositions.TryGetValue(c.charid, out pos) ? pos : noti.enemies.Count % 5));
                }
                return new List<IExtensible> { noti };
            });
            On<MessageSetEnemiesPositionReq>((conn, req) =>
            {
                foreach (ClientKeyValue kv in req.positions)
                    conn.character.enemyPositions[(int)kv.key] = (int)kv.value;
                return new List<IExtensible>();
            });
            On<MessageGetEnemyDetailReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                if (c == null || c.baseScene == 0)
                    return _Refuse<MessageGetEnemyDetailReq>("no such rival");
                return new List<IExtensible> { new MessageSendEnemyDetailNoti { enemyDetail = _BattlePlayer(c) } };
            });
            On<MessageSendSaveEnemySoldierGroupReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                if (c == null)
                    return _Refuse<MessageSendSaveEnemySoldierGroupReq>("no such rival");
                c.soldierGroups.Clear();
                c.soldierGroups.AddRange(req.groupid);
                return new List<IExtensible>();
            });
            On<MessageAttackEnemyReq>((conn, req) =>
            {
                Character c = FindCharacter(req.charid);
                if (c == null || c.baseScene == 0)
                    return _Refuse<MessageAttackEnemyReq>("no such rival");
                // An attack spends a 蛇兰; with none left the client's 秒钻界面 has offered it for gems.
                KeyValuePair<int, long>[] changes = Pay(conn.character, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Snorch, 1));
                if (changes == null)
                    return _Refuse<MessageAttackEnemyReq>("not enough gems");
                return new List<IExtensible> { ChangeAssets(conn.character, changes), new MessageAttackEnemyNoti { battleid = _nextBattleId++ } };
            });
            // The end of an attack: cups move between the two by the Elo rule (K 40) on the result, what the
            // attacker picked up (harry) moves from the defender to him, up to what the defender could lose
            // (Lootable), and both keep the report with its timeline.
            On<MessageAttackEndReq>((conn, req) =>
            {
                ClientBattleDigest digest = req.digest;
                Character enemy = digest == null || digest.enemy == null ? null : FindCharacter(digest.enemy.charid);
                if (enemy == null)
                    return _Refuse<MessageAttackEndReq>("no such battle");
                Character self = conn.character;
                int selfCups, enemyCups;
                CupsChange(self.cup, enemy.cup, digest.win, out selfCups, out enemyCups);
                self.cup = System.Math.Max(0, self.cup + selfCups);
                enemy.cup = System.Math.Max(0, enemy.cup + enemyCups);
                digest.self.changecups = selfCups;
                digest.enemy.changecups = enemyCups;
                // The piles taken of each kind the rival could lose, summed, to at most what he could lose of it and holds.
                var loot = new List<KeyValuePair<int, long>>();
                foreach (ClientKeyValue lootable in Lootable(enemy))
                {
                    long taken = 0;
                    foreach (ClientKeyValue kv in req.harry)
                        if (kv.key == lootable.key)
                            taken += kv.value;
                    loot.Add(new KeyValuePair<int, long>((int)lootable.key, System.Math.Min(System.Math.Min(taken, lootable.value), enemy.home.Get((int)lootable.key))));
                }
                digest.harry = digest.lost = loot.ConvertAll(kv => new ClientKeyValue { key = kv.Key, value = kv.Value });
                MessageAssetChangeNoti gained = ChangeAssets(self, loot.ToArray());
                Push(enemy, ChangeAssets(enemy, loot.ConvertAll(kv => new KeyValuePair<int, long>(kv.Key, -kv.Value)).ToArray()));
                self.reports.Add(digest);
                enemy.reports.Add(digest);
                _timelines[digest.battleid] = req.content;
                var end = new MessageAttackEndNoti { battleid = digest.battleid, changecups = selfCups };
                end.harry.AddRange(digest.harry);
                return new List<IExtensible> { gained, end };
            });
            On<MessageGetBattleDigestsReq>((conn, req) =>
            {
                var noti = new MessageSendBattleDigestsNoti();
                noti.digests.AddRange(conn.character.reports);
                return new List<IExtensible> { noti };
            });
            On<MessageGetBattleDetailReq>((conn, req) =>
            {
                byte[] content;
                if (!_timelines.TryGetValue(req.battleid, out content))
                    return _Refuse<MessageGetBattleDetailReq>("no such battle");
                return new List<IExtensible> { new MessageSendBattleDetailNoti { guid = req.battleid, content = content } };
            });

            On<MessageGetCopyInfoReq>((conn, req) =>
            {
                var noti = new MessageCopyInfoNoti();
                foreach (var kv in conn.character.copyStars)
                    noti.copy.Add(new ClientCopyInfo { copyid = kv.Key, star = kv.Value });
                return new List<IExtensible> { noti };
            });

            // Starting a copy: refused while it is locked; the first clear's award is told up front.
            On<MessageStarCopyReq>((conn, req) =>
            {
                Episode ep = _FindEpisode(req.copy);
                if (ep == null || !_IsCopyOpen(conn.character, ep))
                    return _Refuse<MessageStarCopyReq>(ep == null ? "no such copy" : "copy locked");
                var ret = new MessageStarCopyRet();
                if (!conn.character.copyStars.ContainsKey(ep.id))
                    ret.award.AddRange(ep.award);
                return new List<IExtensible> { ret };
            });

            // The result of a copy: a win passes it and keeps the best stars; the first clear pays its award.
            On<MessageDoneCopyReq>((conn, req) =>
            {
                Episode ep = _FindEpisode(req.copyid);
                if (ep == null || !_IsCopyOpen(conn.character, ep))
                    return _Refuse<MessageDoneCopyReq>(ep == null ? "no such copy" : "copy locked");
                int stars;
                var replies = new List<IExtensible>();
                if (req.result == 1 && !conn.character.copyStars.ContainsKey(ep.id))
                    replies.Add(ChangeAssets(conn.character, ep.award.ConvertAll(kv => new KeyValuePair<int, long>((int)kv.key, kv.value)).ToArray()));
                if (req.result == 1)
                    conn.character.copyStars[ep.id] = conn.character.copyStars.TryGetValue(ep.id, out stars) ? System.Math.Max(stars, req.star) : req.star;
                return replies;
            });
        }

        // The attacker's and the defender's change: K * (result - expected), expected = 1 / (1 + 10^(diff / 400)).
        public static void CupsChange(int attacker, int defender, bool win, out int attackerChange, out int defenderChange)
        {
            double expect = 1.0 / (1.0 + System.Math.Pow(10, (defender - attacker) / 400.0));
            attackerChange = (int)System.Math.Floor(40 * ((win ? 1 : 0) - expect));
            defenderChange = (int)System.Math.Floor(40 * ((win ? 0 : 1) - (1 - expect)));
        }

        private static ClientBattlePlayer _BattlePlayer(Character c)
        {
            var p = new ClientBattlePlayer
            {
                charid = c.charid, name = c.name, cups = c.cup, sceneid = c.baseScene,
                hero = new ClientBattleHero { level = c.level, profession = (int)c.profession, gender = (int)c.sex },
            };
            p.bosses.AddRange(c.bosses);
            p.groupid.AddRange(c.soldierGroups);
            p.resources.AddRange(Lootable(c));
            return p;
        }

        // A rival as the nebula lists him, on his slot there.
        public static ClientEnemyBrief EnemyBrief(Character rival, int position)
        {
            return new ClientEnemyBrief { charid = rival.charid, name = rival.name, level = rival.level, starid = BaseStar, position = position };
        }

        // The other characters with a base who are not the user's friends.
        public List<Character> Rivals(Character user)
        {
            return GetAllCharacters().FindAll(c => c != user && c.baseScene > 0 && !user.friends.Contains(c.charid));
        }

        // What an attack on the character can loot, by the pvp row of his home's level (PVPDropData, as the client
        // reads it): the storages' share of what he holds, and the collectors' share of what they made, each to its max.
        public static List<ClientKeyValue> Lootable(Character c)
        {
            HomeBuilding home = c.home.buildings.Find(b => b.id == HomeId);
            PVPDropData row = null;
            Table<PVPDropData>(GameData.PVPPath).ForEach((PVPDropData d) => { if (d.baseLevel == (home == null ? 0 : home.level) + 1) row = d; });
            var loot = new List<ClientKeyValue>();
            if (row == null)
                return loot;
            foreach (int type in new[] { (int)AttrType.enmAttrType_GoldCoin, (int)AttrType.enmAttrType_Elixir })
            {
                long made = 0;
                foreach (HomeBuilding b in c.home.buildings)
                    if (SoldierRow(b.id).kind == (type == (int)AttrType.enmAttrType_GoldCoin ? ESoldierKind.GoldCollector : ESoldierKind.ElixirCollector))
                        made += CollectAmount(c, b, Now());
                long amount = System.Math.Min((long)(c.home.Get(type) * row.storagePercent), row.storageMax) + System.Math.Min((long)(made * row.collectorPercent), row.collectorMax);
                loot.Add(new ClientKeyValue { key = type, value = amount });
            }
            return loot;
        }

        private static List<IExtensible> _Refuse<T>(string why)
        {
            return new List<IExtensible> { new MessageResponse { error_code = 1, error_desc = why, req_msg_id = ProtocolId(typeof(T)) } };
        }

        // As the client's PlayerStory: the first episode of the first chapter is open, any other once
        // the one before it is passed, and a chapter's first once every episode of the chapter before is.
        private bool _IsCopyOpen(Character c, Episode ep)
        {
            foreach (Episode other in _LoadEpisodes())
            {
                bool before = ep.index == 0 ? other.chapter == ep.chapter - 1 : other.chapter == ep.chapter && other.index == ep.index - 1;
                if (before && !c.copyStars.ContainsKey(other.id))
                    return false;
            }
            return true;
        }

        private Episode _FindEpisode(int id)
        {
            return _LoadEpisodes().Find(e => e.id == id);
        }

        // Chapters and episodes in the order the client indexes them; award="key|value,..." is the
        // first clear's award.
        private List<Episode> _LoadEpisodes()
        {
            if (_episodes != null)
                return _episodes;
            var list = new List<Episode>();
            var doc = new XmlDocument();
            doc.Load(Path.Combine(UnityEngine.Resources.RootPath, "data", "config", "story.xml"));
            int chapter = 0;
            foreach (XmlElement ch in doc.DocumentElement.GetElementsByTagName("chapter"))
            {
                int index = 0;
                foreach (XmlElement e in ch.GetElementsByTagName("episode"))
                {
                    var ep = new Episode { id = int.Parse(e.GetAttribute("id")), chapter = chapter, index = index++ };
                    foreach (string pair in e.GetAttribute("award").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] kv = pair.Split('|');
                        ep.award.Add(new ClientKeyValue { key = long.Parse(kv[0]), value = long.Parse(kv[1]) });
                    }
                    list.Add(ep);
                }
                chapter++;
            }
            return _episodes = list;
        }
    }
}
