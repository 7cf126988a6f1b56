// Stand-in for the game server's boss assignment: the bosses a character owns, the order of its boss pool and
// the boss slots of its stars (MessageEditeStarBossReq), which its star map and its friends' galaxy show.
// The slots of a star are its star row's count (sc), the row the client reads too.
using System.Collections.Generic;
using ProtoBuf;
using ME;
using ME.Scene;
using pelvavio;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        // The bosses owned and the order of the pool; each star's slots: a boss id, 0 empty, -1 locked.
        public readonly List<MonsterInfo> ownBosses = new List<MonsterInfo>();
        public readonly List<int> bossOrder = new List<int>();
        public readonly Dictionary<int, List<int>> starBosses = new Dictionary<int, List<int>>();
    }

    public partial class Server
    {
        private void _RegisterAssign()
        {
            // A new character owns the boss of its base's first seat, waiting in its pool.
            OnNewCharacter(c =>
            {
                c.ownBosses.Add(new MonsterInfo { id = c.bosses[0].boss, level = c.bosses[0].level });
                c.bossOrder.Add(c.bosses[0].boss);
            });

            // No boss is on a mission here (the roster's tasks are not held yet): the slots' clicks ask the roster so.
            On<MessageGetBossMissionInfoReq>((conn, req) => new List<IExtensible> { new MessageBossMissionInfoNoti() });

            // The galaxy's layout, kept as sent once every star is held with its slots and every boss is owned
            // and placed once.
            On<MessageEditeStarBossReq>((conn, req) =>
            {
                Character c = conn.character;
                uint code = EditStarBossError(c, req);
                if (code != 0)
                    return new List<IExtensible> { Response<MessageEditeStarBossReq>(code) };
                foreach (ClientEditBossInfo star in req.changeboss)
                    c.starBosses[(int)star.startype] = new List<int>(star.boss);
                c.bossOrder.Clear();
                c.bossOrder.AddRange(req.order);
                return new List<IExtensible>();
            });
        }

        // 0 when the layout may be kept: 1 a star not held or a slot count not its row's, 2 a boss not owned,
        // 3 a boss on two slots, 4 a locked slot changed.
        public static uint EditStarBossError(Character c, MessageEditeStarBossReq req)
        {
            var placed = new HashSet<int>();
            foreach (var star in c.starBosses)
            {
                if (!req.changeboss.Exists(e => e.startype == star.Key))
                    placed.UnionWith(star.Value.FindAll(id => id > 0));
            }
            foreach (ClientEditBossInfo star in req.changeboss)
            {
                List<int> slots = StarBosses(c, (int)star.startype);
                if (!c.home.stars.ContainsKey((int)star.startype) || slots.Count != star.boss.Count)
                    return 1;
                for (int i = 0; i < slots.Count; i++)
                {
                    int id = star.boss[i];
                    if ((slots[i] == -1) != (id == -1))
                        return 4;
                    if (id > 0 && !c.ownBosses.Exists(b => b.id == id))
                        return 2;
                    if (id > 0 && !placed.Add(id))
                        return 3;
                }
            }
            return req.order.TrueForAll(id => id <= 0 || c.ownBosses.Exists(b => b.id == id)) ? 0u : 2u;
        }

        // A star's slots as kept; empty ones by its row's count until the first layout is kept.
        public static List<int> StarBosses(Character c, int starId)
        {
            List<int> slots;
            if (c.starBosses.TryGetValue(starId, out slots))
                return slots;
            StarData row = Table<StarData>(GameData.StarPath).GetValue(starId);
            return new List<int>(new int[row == null ? 0 : row.bossSlotCount]);
        }

        // Puts an owned boss on a star's slot.
        public static void PlaceBoss(Character c, int starId, int slot, int bossId)
        {
            List<int> slots = StarBosses(c, starId);
            slots[slot] = bossId;
            c.starBosses[starId] = slots;
        }

        // What the star map tells of the bosses: those owned, the pool's order, each star's slots.
        public static void AssignStarMap(Character c, MessageGetStarMapInfoNoti noti)
        {
            noti.mainstar.ownboss.AddRange(c.ownBosses);
            noti.mainstar.bossorder.AddRange(c.bossOrder);
            foreach (ClientChildStarInfo star in noti.childstar)
                star.boss.AddRange(StarBosses(c, (int)star.startype));
        }

        // A friend's star's slots, with the level of each boss on them.
        public static List<FriendBossInfo> FriendBosses(Character c, int starId)
        {
            return StarBosses(c, starId).ConvertAll(id =>
            {
                MonsterInfo boss = c.ownBosses.Find(b => b.id == id);
                return new FriendBossInfo { bossid = id, bosslevel = boss == null ? 0 : boss.level };
            });
        }
    }
}
