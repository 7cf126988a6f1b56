// Stand-in for the game server's home base part: each character's assets, level and exp, buildings with their
// cooling, guards and capsule queue, stars, sciences and star terrains; what a cost lacks is paid in gems (the
// 秒钻界面's offer); amounts and times come from the same table rows the client reads
// (resources/json/data/config/soldier.json, data/config/star*.xml, diamond.xml).
using System;
using System.Collections.Generic;
using System.IO;
using ME;
using ME.Data;
using ME.Entity;
using ProtoBuf;
using pelvavio;
using pelvavio.account;
using pelvavio.game;

namespace GameServer
{
    public class HomeBuilding
    {
        public long guid;
        public int id;
        public int level;
        public float x, z;
        // Unix seconds the running upgrade ends at; 0 when none runs.
        public long cdEnd;
        // Unix seconds production was last collected (collectors).
        public long collectedAt;
        // What the running upgrade cost (a cancel gives it back).
        public int paid;
        public int guard;
    }

    public class HomeStar
    {
        public int id;
        public int scene;
        public Dictionary<int, int> sciences = new Dictionary<int, int>();
        // science id → unix seconds its upgrade ends at
        public Dictionary<int, long> scienceEnd = new Dictionary<int, long>();
    }

    /// <summary>
    /// What the server holds of a character's home base.
    /// </summary>
    public class HomeState
    {
        public Dictionary<int, long> assets = new Dictionary<int, long>();
        public int exp;
        public List<HomeBuilding> buildings = new List<HomeBuilding>();
        public long nextGuid = 1;
        // monster id → level
        public Dictionary<int, int> monsters = new Dictionary<int, int>();
        // capsule queue: monster id → count
        public List<ClientKeyValue> capsule = new List<ClientKeyValue>();
        public Dictionary<int, HomeStar> stars = new Dictionary<int, HomeStar>();
        public List<int> openedFunc = new List<int>();
        // The star terrains opened (star_scenes ids).
        public List<int> openScenes = new List<int>();

        public long Get(int type)
        {
            long v;
            return assets.TryGetValue(type, out v) ? v : 0;
        }

        public HomeBuilding Find(long guid)
        {
            return buildings.Find(b => b.guid == guid);
        }
    }

    public partial class Character
    {
        public HomeState home = new HomeState();
    }

    public partial class Server
    {
        // New ids of the home rows (soldier.json).
        public const int HomeId = 2001, GoldCollectorId = 2002, ElixirCollectorId = 2003, GoldStorageId = 2004, CampId = 2005, CapsuleId = 2006, ScienceId = 2007;
        public const int MonsterA = 2101, MonsterB = 2102;

        private static IdObjectSet<SoldierData> _soldierRows;

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The soldier rows as the client reads them.
        /// </summary>
        private static IdObjectSet<SoldierData> _SoldierRows()
        {
            if (_soldierRows == null)
            {
                string file = Path.Combine(UnityEngine.Resources.RootPath, "json", "data", "config", "soldier.json");
                _soldierRows = new IdObjectSet<SoldierData>("json/data/config/soldier").OpenByJson(File.ReadAllText(file));
            }
            return _soldierRows;
        }

        public static SoldierData SoldierRow(int id)
        {
            return _SoldierRows().GetValue(id);
        }

        partial void _RegisterHome()
        {
            OnNewCharacter(c =>
            {
                var h = c.home;
                h.assets[(int)AttrType.enmAttrType_GoldCoin] = 1000;
                h.assets[(int)AttrType.enmAttrType_Elixir] = 1000;
                h.assets[(int)AttrType.enmAttrType_Diamonds] = 50;
                h.assets[(int)AttrType.enmAttrType_Snorch] = 5;
                h.exp = 30;
                AddBuilding(c, HomeId, 1, 24, 24);
                AddBuilding(c, GoldCollectorId, 1, 32, 24);
                AddBuilding(c, GoldStorageId, 1, 24, 32);
                AddBuilding(c, CampId, 1, 16, 24);
                AddBuilding(c, CapsuleId, 1, 24, 16);
                AddBuilding(c, ScienceId, 1, 16, 32);
                h.monsters[MonsterA] = 0; // levels count from 0, the rows' first
                h.monsters[MonsterB] = 1;
            });

            // The login's key-values: assets, level and exp (Player.SC_Import and PlayerSoldier.SC_Import read them).
            OnLogin((conn, replies) =>
            {
                var noti = (MessageLoginNoti)replies[0];
                Character c = conn.character;
                foreach (var kv in c.home.assets)
                    noti.pri_info.kvs.Add(new ClientKeyValue { key = kv.Key, value = kv.Value });
                noti.pri_info.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = c.level });
                noti.pri_info.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Exp, value = c.home.exp });
                noti.pri_info.openedfunc.AddRange(c.home.openedFunc);
            });

            On<MessageGetHomeInfoReq>((conn, req) =>
            {
                Character c = conn.character;
                _Settle(c);
                var noti = new MessageBuildBaseInfoNoti { curscene = HomeScene };
                foreach (var b in c.home.buildings)
                    noti.build.Add(_Info(b));
                return new List<IExtensible> { noti, _CdQueue(c) };
            });

            // The roster's monsters.
            On<MessageGetMonsterInfoReq>((conn, req) =>
            {
                var noti = new MessageGetMonsterInfoNoti();
                foreach (var m in conn.character.home.monsters)
                    noti.monsters.Add(new MonsterInfo { id = m.Key, level = m.Value });
                return new List<IExtensible> { noti };
            });

            On<MessageBuildNewBuildReq>((conn, req) =>
            {
                Character c = conn.character;
                SoldierData row = SoldierRow(req.buildid);
                if (row == null || row.levels == null || row.levels.Length == 0)
                    return _Refuse<MessageBuildNewBuildReq>(1, "no such building");
                // A new building is level 0 cooling to level 1: the cost and time of row 0 (what the shop card shows).
                SoldierLevelData ld = row.levels[0];
                if (c.home.Get((int)AttrType.enmAttrType_GoldCoin) < ld.upPrice)
                    return _Refuse<MessageBuildNewBuildReq>(2, "not enough gold");
                HomeBuilding b = AddBuilding(c, req.buildid, 0, req.x, req.z);
                b.cdEnd = Now() + ld.upTime;
                b.paid = ld.upPrice;
                var replies = new List<IExtensible> { _ChangeAssets(c, (int)AttrType.enmAttrType_GoldCoin, -ld.upPrice) };
                replies.Add(new MessageBuildNewBuildNoti { build = _Info(b) });
                replies.Add(_CdQueue(c));
                return replies;
            });

            On<MessageLevelUpBuildReq>((conn, req) =>
            {
                Character c = conn.character;
                _Settle(c);
                HomeBuilding b = c.home.Find(req.guid);
                if (b == null)
                    return _Refuse<MessageLevelUpBuildReq>(1, "no such building");
                SoldierData row = SoldierRow(b.id);
                if (b.cdEnd != 0 || !row.HasLevel(b.level + 1))
                    return _Refuse<MessageLevelUpBuildReq>(3, "cannot upgrade");
                // The next level's row: what the upgrade screen shows; gold short of it is paid in gems (秒钻界面).
                SoldierLevelData ld = row.levels[b.level + 1];
                KeyValuePair<int, long>[] changes = Pay(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_GoldCoin, ld.upPrice));
                if (changes == null)
                    return _Refuse<MessageLevelUpBuildReq>(2, "not enough gold");
                b.cdEnd = Now() + ld.upTime;
                b.paid = (int)-changes[0].Value;
                return new List<IExtensible> { ChangeAssets(c, changes), _CdQueue(c) };
            });

            // Cancelling gives the cost of the running upgrade back.
            On<MessageCancelBuildCDReq>((conn, req) =>
            {
                Character c = conn.character;
                _Settle(c);
                HomeBuilding b = c.home.Find(req.buildindex);
                if (b == null || b.cdEnd == 0)
                    return _Refuse<MessageCancelBuildCDReq>(1, "no upgrade running");
                b.cdEnd = 0;
                return new List<IExtensible> { _ChangeAssets(c, (int)AttrType.enmAttrType_GoldCoin, b.paid), _CdQueue(c) };
            });

            // Speeding up costs the gems of the time left (GameTime.TimeToGem) and ends the upgrade now.
            On<MessageSpeedUpBuildReq>((conn, req) =>
            {
                Character c = conn.character;
                _Settle(c);
                HomeBuilding b = c.home.Find(req.guid);
                if (b == null || b.cdEnd == 0)
                    return _Refuse<MessageSpeedUpBuildReq>(1, "no upgrade running");
                int gems = ME.GameTime.TimeToGem((int)(b.cdEnd - Now()));
                if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                    return _Refuse<MessageSpeedUpBuildReq>(2, "not enough gems");
                b.cdEnd = 0;
                b.level++;
                return new List<IExtensible> { _ChangeAssets(c, (int)AttrType.enmAttrType_Diamonds, -gems) };
            });

            On<MessageMoveBuildToNewPosReq>((conn, req) =>
            {
                HomeBuilding b = conn.character.home.Find(req.guid);
                if (b == null)
                    return _Refuse<MessageMoveBuildToNewPosReq>(1, "no such building");
                b.x = req.newx;
                b.z = req.newz;
                return new List<IExtensible>();
            });

            On<MessageEditorMoveBuildReq>((conn, req) =>
            {
                foreach (var info in req.build)
                {
                    HomeBuilding b = conn.character.home.Find(info.guid);
                    if (b == null)
                        return _Refuse<MessageEditorMoveBuildReq>(1, "no such building");
                    b.x = info.xpos;
                    b.z = info.zpos;
                }
                return new List<IExtensible>();
            });

            // Collecting adds what the collector made since the last collect, at its level's rate an hour,
            // up to the room left in the storages.
            On<MessageCollectBuildReq>((conn, req) =>
            {
                Character c = conn.character;
                HomeBuilding b = c.home.Find(req.guid);
                if (b == null)
                    return _Refuse<MessageCollectBuildReq>(1, "no such building");
                int amount = CollectAmount(c, b, Now());
                b.collectedAt = Now();
                SoldierData row = SoldierRow(b.id);
                int type = row.kind == ESoldierKind.ElixirCollector ? (int)AttrType.enmAttrType_Elixir : (int)AttrType.enmAttrType_GoldCoin;
                return new List<IExtensible> { _ChangeAssets(c, type, amount) };
            });
            // A camp's guard: one of the character's monsters (0 takes it off).
            On<MessageDefendMonsterReq>((conn, req) =>
            {
                Character c = conn.character;
                HomeBuilding b = c.home.Find(req.buildindex);
                if (b == null || SoldierRow(b.id).kind != ESoldierKind.Camp)
                    return _Refuse<MessageDefendMonsterReq>(1, "no such camp");
                if (!req.takeoff && req.monsterid != 0 && !c.home.monsters.ContainsKey(req.monsterid))
                    return _Refuse<MessageDefendMonsterReq>(2, "no such monster");
                b.guard = req.takeoff ? 0 : req.monsterid;
                return new List<IExtensible>();
            });

            // A capsule's queue: owned monsters only, at most QueueSize slots, their food within the capsule's foodCap.
            On<MessageDefendCapsuleMonsterReq>((conn, req) =>
            {
                Character c = conn.character;
                string refusal = CheckCapsuleQueue(c, req.buildindex, req.defendmonster);
                if (refusal != null)
                    return _Refuse<MessageDefendCapsuleMonsterReq>(1, refusal);
                c.home.capsule = new List<ClientKeyValue>(req.defendmonster);
                return new List<IExtensible>();
            });
            // Opening a star takes its open materials (the row's om) and gives it its scene; the reply is the star map (Server.Social).
            On<MessageOpenNewStarReq>((conn, req) =>
            {
                Character c = conn.character;
                ME.Scene.StarData row = Table<ME.Scene.StarData>(GameData.StarPath).GetValue((int)req.starid);
                if (row == null || row.isMainPlanet || c.home.stars.ContainsKey(row.id))
                    return _Refuse<MessageOpenNewStarReq>(1, "no such star to open");
                var costs = new List<KeyValuePair<int, long>>();
                foreach (var m in row.openMaterial)
                    costs.Add(new KeyValuePair<int, long>(m.Key, m.Value));
                KeyValuePair<int, long>[] changes = Pay(c, costs.ToArray());
                if (changes == null)
                    return _Refuse<MessageOpenNewStarReq>(2, "not enough materials");
                var star = c.home.stars[row.id] = new HomeStar { id = row.id, scene = row.sceneID };
                // Its sciences start at level 1.
                if (row.techList != null)
                    foreach (int science in row.techList)
                        star.sciences[science] = 1;
                return new List<IExtensible> { ChangeAssets(c, changes), StarMap(c) };
            });
            // A science's next level: its row's cost (luc) and time (lut); one upgrade at a time over all stars.
            On<MessageUpgradeScienceLvReq>((conn, req) =>
            {
                Character c = conn.character;
                HomeStar star;
                int level;
                if (!c.home.stars.TryGetValue((int)req.starid, out star) || !star.sciences.TryGetValue((int)req.scienceid, out level))
                    return _Refuse<MessageUpgradeScienceLvReq>(1, "no such science");
                foreach (var s in c.home.stars.Values)
                    if (s.scienceEnd.Count > 0)
                        return _Refuse<MessageUpgradeScienceLvReq>(3, "a science is upgrading");
                ME.Scene.StarScienceData row = Table<ME.Scene.StarScienceData>(GameData.StarSciencePath).GetValue((int)req.scienceid);
                if (row == null || level >= row.levels.Length)
                    return _Refuse<MessageUpgradeScienceLvReq>(4, "at the top level");
                ME.Scene.StarScienceLevelData next = row.GetStarScienceLevelData(level);
                var costs = new List<KeyValuePair<int, long>>();
                if (next.levelUpCostDic != null)
                    foreach (var cost in next.levelUpCostDic)
                        costs.Add(new KeyValuePair<int, long>(cost.Key, cost.Value));
                KeyValuePair<int, long>[] changes = Pay(c, costs.ToArray());
                if (changes == null)
                    return _Refuse<MessageUpgradeScienceLvReq>(2, "not enough");
                long end = Now() + next.levelUpTime;
                star.scienceEnd[(int)req.scienceid] = end;
                var info = new MessageScienceUpgradeInfoNoti();
                info.upgradeinfo.Add(new ClientScienceUpgradeInfo { starid = (uint)star.id, scienceid = req.scienceid, endtime = (uint)end });
                return new List<IExtensible> { ChangeAssets(c, changes), StarMap(c), info };
            });

            // Speeding up the running science costs the gems of its time left (GameTime.TimeToGem) and gives its level.
            On<MessageAccScienceUpdateReq>((conn, req) =>
            {
                Character c = conn.character;
                foreach (var star in c.home.stars.Values)
                    foreach (var up in new List<KeyValuePair<int, long>>(star.scienceEnd))
                    {
                        int gems = ME.GameTime.TimeToGem((int)(up.Value - Now()));
                        if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                            return _Refuse<MessageAccScienceUpdateReq>(2, "not enough gems");
                        star.scienceEnd.Remove(up.Key);
                        star.sciences[up.Key]++;
                        return new List<IExtensible> { _ChangeAssets(c, (int)AttrType.enmAttrType_Diamonds, -gems) };
                    }
                return _Refuse<MessageAccScienceUpdateReq>(1, "no science upgrading");
            });
            // A star terrain (副星地形界面): the cost row of its kind for the count opened + 1, in its item (ck) from the bag and
            // what is short in gems; the character holds it open from now on.
            On<MessageUnlockStarSceneReq>((conn, req) =>
            {
                Character c = conn.character;
                var scenes = Table<ME.Scene.StarSceneData>(GameData.StarScenePath);
                ME.Scene.StarSceneData row = scenes.GetValue(req.sceneid);
                if (row == null || c.home.openScenes.Contains(row.id))
                    return _Refuse<MessageUnlockStarSceneReq>(1, "no such scene to open");
                int owned = c.home.openScenes.FindAll(id => scenes.GetValue(id).kind == row.kind).Count;
                ME.Scene.StarSceneCostData cost = null;
                Table<ME.Scene.StarSceneCostData>(GameData.StarSceneCostPath).ForEach((ME.Scene.StarSceneCostData d) => { if (d.kind == (int)row.kind && d.count == owned + 1) cost = d; });
                if (cost == null)
                    return _Refuse<MessageUnlockStarSceneReq>(3, "no cost for it");
                ClientItemInfo item = c.pack.Find(i => i.item_id == row.costType);
                int held = item == null ? 0 : Math.Min(item.count, cost.cost);
                int gems = held < cost.cost ? GemsFor(row.costType, cost.cost - held) : 0;
                if (gems > c.home.Get((int)AttrType.enmAttrType_Diamonds))
                    return _Refuse<MessageUnlockStarSceneReq>(2, "not enough");
                c.home.openScenes.Add(row.id);
                var replies = new List<IExtensible> { _ChangeAssets(c, (int)AttrType.enmAttrType_Diamonds, -gems) };
                if (held > 0)
                    replies.Add(RemoveFromPack(c, item, held));
                return replies;
            });
            // A system the client found unlocked (its stepwise unlock row): the character holds it from now on.
            On<MessageReqOpenFunc>((conn, req) =>
            {
                if (Table<StepwiseUnlockData>(GameData.StepwiseUnlockPath).GetValue(req.funcID) == null)
                    return _Refuse<MessageReqOpenFunc>(1, "no such system");
                if (!conn.character.home.openedFunc.Contains(req.funcID))
                    conn.character.home.openedFunc.Add(req.funcID);
                return new List<IExtensible>();
            });
        }

        /// <summary>
        /// The changes that pay the costs: what the character holds of each, and the rest in gems (the 秒钻界面's offer,
        /// GemsFor); null when the gems are short too.
        /// </summary>
        public static KeyValuePair<int, long>[] Pay(Character c, params KeyValuePair<int, long>[] costs)
        {
            var changes = new List<KeyValuePair<int, long>>();
            long gems = 0;
            foreach (var cost in costs)
            {
                long held = Math.Min(c.home.Get(cost.Key), cost.Value);
                changes.Add(new KeyValuePair<int, long>(cost.Key, -held));
                if (held < cost.Value)
                    gems += GemsFor(cost.Key, cost.Value - held);
            }
            if (gems > c.home.Get((int)AttrType.enmAttrType_Diamonds))
                return null;
            if (gems > 0)
                changes.Add(new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems));
            return changes.ToArray();
        }

        /// <summary>
        /// The gems that stand for an amount of a resource, as GameTransaction.GetGemForResource reckons them from the
        /// diamond rows of the resource's kind: the first row's price up to its amount, then linear between the rows.
        /// </summary>
        public static int GemsFor(int type, long amount)
        {
            if (type == (int)AttrType.enmAttrType_Snorch)
                return IntPref("蛇兰价格");
            int kind = type == 301 ? 2 : type == 305 ? 3 : type >= 4101 && type <= 4106 ? 4 : 5;
            var rows = new List<DiamondData>();
            Table<DiamondData>(GameData.DiamondPath).ForEach((DiamondData d) => { if (d.type == kind) rows.Add(d); });
            if (rows.Count == 0)
                return int.MaxValue;
            if (amount <= rows[0].time || rows.Count == 1)
                return rows[0].price;
            int i = 1;
            while (i < rows.Count - 1 && amount > rows[i].time)
                i++;
            return (int)Math.Ceiling((float)(amount - rows[i - 1].time) / (float)(rows[i].time - rows[i - 1].time) * (rows[i].price - rows[i - 1].price) + rows[i - 1].price);
        }

        /// <summary>
        /// Why a capsule queue is refused, or null when it may be saved.
        /// </summary>
        public static string CheckCapsuleQueue(Character c, long capsuleGuid, List<ClientKeyValue> queue)
        {
            HomeBuilding b = c.home.Find(capsuleGuid);
            if (b == null || SoldierRow(b.id).kind != ESoldierKind.Capsule)
                return "no such capsule";
            if (queue.Count > PlayerQueue.QueueSize)
                return "queue too long";
            int food = 0;
            foreach (var kv in queue)
            {
                if (kv.key == 0)
                    continue;
                if (!c.home.monsters.ContainsKey((int)kv.key))
                    return "no such monster";
                food += SoldierRow((int)kv.key).food * (int)kv.value;
            }
            if (food > SoldierRow(b.id).GetLevelData(b.level).foodCap)
                return "over the population";
            return null;
        }

        public HomeBuilding AddBuilding(Character c, int id, int level, float x, float z)
        {
            var b = new HomeBuilding { guid = c.home.nextGuid++, id = id, level = level, x = x, z = z, collectedAt = Now() };
            c.home.buildings.Add(b);
            return b;
        }

        /// <summary>
        /// What collecting from a collector gives at the time now.
        /// </summary>
        public static int CollectAmount(Character c, HomeBuilding b, long now)
        {
            SoldierData row = SoldierRow(b.id);
            SoldierLevelData ld = row.GetLevelData(b.level);
            bool elixir = row.kind == ESoldierKind.ElixirCollector;
            int speed = elixir ? ld.elixirSpeed : ld.goldSpeed;
            int made = (int)((now - b.collectedAt) * speed / 3600);
            int room = 0;
            foreach (var s in c.home.buildings)
            {
                SoldierData srow = SoldierRow(s.id);
                if (srow.kind == (elixir ? ESoldierKind.ElixirStorage : ESoldierKind.GoldStorage))
                    room += elixir ? srow.GetLevelData(s.level).elixir : srow.GetLevelData(s.level).gold;
            }
            room -= (int)c.home.Get(elixir ? (int)AttrType.enmAttrType_Elixir : (int)AttrType.enmAttrType_GoldCoin);
            return Math.Max(0, Math.Min(made, room));
        }

        /// <summary>
        /// Changes the character's assets (exp through GainExp) and gives the noti that tells the client; Push it to send
        /// it unasked.
        /// </summary>
        public MessageAssetChangeNoti ChangeAssets(Character c, params KeyValuePair<int, long>[] changes)
        {
            var noti = new MessageAssetChangeNoti();
            foreach (var kv in changes)
            {
                // Exp (a reward's 401) goes to the hero's levels.
                if (kv.Key == (int)AttrType.enmAttrType_Exp)
                {
                    noti.kvs.AddRange(GainExp(c, (int)kv.Value).kvs);
                    continue;
                }
                long now = c.home.Get(kv.Key) + kv.Value;
                c.home.assets[kv.Key] = now;
                noti.kvs.Add(new ClientKeyValue { key = kv.Key, value = now });
            }
            return noti;
        }

        /// <summary>
        /// Adds exp to the hero: each level's row (its profession's hero row) holds the exp it takes to pass it. Gives the
        /// noti with the level and exp; Push it to send it unasked.
        /// </summary>
        public MessageAssetChangeNoti GainExp(Character c, int exp)
        {
            SoldierData hero = null;
            _SoldierRows().ForEach(row => { if (row.cat == ESoldierCat.Hero && row.clazz == c.profession) hero = row; });
            c.home.exp += exp;
            while (hero.HasLevel(c.level) && hero.levels[c.level].exp > 0 && c.home.exp >= hero.levels[c.level].exp && hero.HasLevel(c.level + 1))
            {
                c.home.exp -= hero.levels[c.level].exp;
                c.level++;
            }
            var noti = new MessageAssetChangeNoti();
            noti.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = c.level });
            noti.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Exp, value = c.home.exp });
            return noti;
        }

        private MessageAssetChangeNoti _ChangeAssets(Character c, int type, long delta)
        {
            return ChangeAssets(c, new KeyValuePair<int, long>(type, delta));
        }

        // Upgrades whose time is up are done: the building is a level up.
        private static void _Settle(Character c)
        {
            long now = Now();
            foreach (var b in c.home.buildings)
            {
                if (b.cdEnd != 0 && b.cdEnd <= now)
                {
                    b.cdEnd = 0;
                    b.level++;
                }
            }
        }

        private static ClientBuildBaseInfo _Info(HomeBuilding b)
        {
            var info = new ClientBuildBaseInfo { guid = b.guid, build = b.id, level = b.level, xpos = b.x, zpos = b.z };
            // A camp carries its guard (0: none).
            if (SoldierRow(b.id).kind == ESoldierKind.Camp)
                info.monster.Add(new ClientKeyValue { key = b.guard, value = 1 });
            return info;
        }

        private static MessageBuildCDQueueNoti _CdQueue(Character c)
        {
            var noti = new MessageBuildCDQueueNoti();
            foreach (var b in c.home.buildings)
                if (b.cdEnd != 0)
                    noti.buildcd.Add(new ClientKeyValue { key = b.guid, value = b.cdEnd });
            return noti;
        }

        private static List<IExtensible> _Refuse<T>(int code, string desc)
        {
            return new List<IExtensible> { new MessageResponse { error_code = (uint)code, error_desc = desc, req_msg_id = ProtocolId(typeof(T)) } };
        }
    }
}
