// Stand-in for the game server's boss roster: opening and upgrading the bosses a character owns (the soldier rows'
// upMaterial and upTime), the boss missions in their slots (the boss_task rows: cost, time, the boss's exp or the
// boss itself as reward), speeding them up and finishing them, and buying a slot.
// Boss materials (4101-4106) are assets held in the star's safe store, as the client reads them.
using System;
using System.Collections.Generic;
using ProtoBuf;
using ME;
using ME.Entity;
using pelvavio;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        // The boss missions under way (one a slot), the tasks whose reward was taken and the slots bought.
        public readonly List<ClientBossMissionInfo> bossMissions = new List<ClientBossMissionInfo>();
        public readonly List<uint> finishedBossTasks = new List<uint>();
        public int bossSlots = 1;
        // The boss upgrading (0: none) and when its upgrade is done.
        public int upgradingBoss;
        public long bossUpgradeEnd;
    }

    public partial class Server
    {
        public const int BossMaterialA = 4101, BossMaterialB = 4102;
        // The boss lair: a home building whose menu opens 养成Boss界面 (service 3301) and 任务Boss界面 (3302).
        public const int BossLairId = 3301;
        // The most mission slots a character may have.
        public const int MaxBossSlots = 3;

        private void _RegisterBoss()
        {
            OnNewCharacter(c =>
            {
                c.home.assets[BossMaterialA] = 200;
                c.home.assets[BossMaterialB] = 100;
                AddBuilding(c, BossLairId, 1, 28, 8);
            });

            On<MessageGetBossMissionInfoReq>((conn, req) => new List<IExtensible> { BossMissionInfo(conn.character) });

            // Opening a boss pays its level 0 row's materials (what is short in gems); it is owned at level 1.
            On<MessageOpenNewBossReq>((conn, req) =>
            {
                Character c = conn.character;
                SoldierData row = SoldierRow((int)req.bossid);
                if (row == null || row.cat != ESoldierCat.LegendaryLeader || _OwnedBoss(c, row.id) != null)
                    return new List<IExtensible> { Response<MessageOpenNewBossReq>(1) };
                var changes = Pay(c, _Costs(row.GetLevelData(0).upMaterialList));
                if (changes == null)
                    return new List<IExtensible> { Response<MessageOpenNewBossReq>(2) };
                c.ownBosses.Add(new MonsterInfo { id = row.id, level = 1 });
                c.bossOrder.Add(row.id);
                return new List<IExtensible> { ChangeAssets(c, changes) };
            });

            // A boss's upgrade: below the character's level, its row's materials paid; a boss still upgrading is
            // finished first for the gems of its time left. The level rises when the row's upTime is over.
            On<MessageMonsterLevelUpReq>((conn, req) =>
            {
                Character c = conn.character;
                _SettleBossUpgrade(c);
                MonsterInfo boss = _OwnedBoss(c, req.monsterid);
                int level = boss == null ? 0 : boss.level + (c.upgradingBoss == boss.id ? 1 : 0);
                if (boss == null || level >= c.level || !SoldierRow(boss.id).HasLevel(level + 1))
                    return new List<IExtensible> { Response<MessageMonsterLevelUpReq>(1) };
                int gems = c.upgradingBoss != 0 ? GameTime.TimeToGem((int)(c.bossUpgradeEnd - Now())) : 0;
                var changes = Pay(c, _Costs(SoldierRow(boss.id).GetLevelData(level).upMaterialList));
                // The time's gems on top of those Pay takes for the materials short.
                if (changes == null || gems - Array.Find(changes, kv => kv.Key == (int)AttrType.enmAttrType_Diamonds).Value > c.home.Get((int)AttrType.enmAttrType_Diamonds))
                    return new List<IExtensible> { Response<MessageMonsterLevelUpReq>(2) };
                if (gems > 0)
                    changes = new List<KeyValuePair<int, long>>(changes) { new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems) }.ToArray();
                if (c.upgradingBoss != 0)
                    _OwnedBoss(c, c.upgradingBoss).level++;
                c.upgradingBoss = boss.id;
                c.bossUpgradeEnd = Now() + SoldierRow(boss.id).GetLevelData(level).upTime;
                return new List<IExtensible> { ChangeAssets(c, changes) };
            });

            On<MessageStartBossMission>((conn, req) =>
            {
                Character c = conn.character;
                BossTaskData task = Table<BossTaskData>(GameData.BossTaskPath).GetValue((int)req.missionid);
                uint code = BossMissionError(c, task);
                if (code != 0)
                    return new List<IExtensible> { Response<MessageStartBossMission>(code) };
                var changes = Pay(c, _Costs(task.costDic));
                if (changes == null)
                    return new List<IExtensible> { Response<MessageStartBossMission>(4) };
                uint slot = 0;
                while (c.bossMissions.Exists(m => m.missionslotid == slot))
                    slot++;
                c.bossMissions.Add(new ClientBossMissionInfo { missionid = (uint)task.id, missionslotid = slot, monstierid = (uint)task.boss, endtime = (uint)(Now() + task.time) });
                return new List<IExtensible> { ChangeAssets(c, changes) };
            });

            // Speeding up costs the gems of the time left and ends it now: a mission gives its reward and frees its
            // slot (the client drops the missions no longer listed); mission 0 is the boss upgrade.
            On<MessageAccBossMissionReq>((conn, req) =>
            {
                Character c = conn.character;
                _SettleBossUpgrade(c);
                ClientBossMissionInfo mission = c.bossMissions.Find(m => m.missionid == req.missionid);
                long end = mission != null ? mission.endtime : req.missionid == 0 && c.upgradingBoss != 0 ? c.bossUpgradeEnd : 0;
                if (end == 0)
                    return new List<IExtensible> { Response<MessageAccBossMissionReq>(1) };
                int gems = GameTime.TimeToGem((int)(end - Now()));
                if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                    return new List<IExtensible> { Response<MessageAccBossMissionReq>(2) };
                var replies = new List<IExtensible>();
                if (mission != null)
                {
                    c.bossMissions.Remove(mission);
                    replies = _BossReward(c, Table<BossTaskData>(GameData.BossTaskPath).GetValue((int)mission.missionid));
                }
                else
                    c.bossUpgradeEnd = Now();
                _SettleBossUpgrade(c);
                replies.Insert(0, ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)));
                return replies;
            });

            // A mission whose time is over gives its reward and frees its slot.
            On<MessageFinishBossMission>((conn, req) =>
            {
                Character c = conn.character;
                ClientBossMissionInfo mission = c.bossMissions.Find(m => m.missionid == req.MissionID);
                if (mission == null || mission.endtime > Now())
                    return new List<IExtensible> { Response<MessageFinishBossMission>(1) };
                c.bossMissions.Remove(mission);
                return _BossReward(c, Table<BossTaskData>(GameData.BossTaskPath).GetValue((int)mission.missionid));
            });

            // Done at once: the whole cost and time in gems (as the task's detail prices it), the reward given.
            On<MessageTuhaoFinishBossMission>((conn, req) =>
            {
                Character c = conn.character;
                BossTaskData task = Table<BossTaskData>(GameData.BossTaskPath).GetValue(req.missionid);
                uint code = BossMissionError(c, task);
                if (code == 3)
                    code = 0;
                if (code != 0)
                    return new List<IExtensible> { Response<MessageTuhaoFinishBossMission>(code) };
                int gems = GameTime.TimeToGem(task.time);
                foreach (var cost in task.costDic)
                    gems += GemsFor(cost.Key, cost.Value);
                if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                    return new List<IExtensible> { Response<MessageTuhaoFinishBossMission>(4) };
                var replies = _BossReward(c, task);
                replies.Insert(0, ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)));
                return replies;
            });

            // A slot more, for the buy-system row of the slot NPC (79).
            On<MessageBuyBossMissionSlot>((conn, req) =>
            {
                Character c = conn.character;
                BuySystemData row = Table<BuySystemData>(GameData.BuySystemPath).GetValue(79);
                if (c.bossSlots >= MaxBossSlots || row == null)
                    return new List<IExtensible> { Response<MessageBuyBossMissionSlot>(1) };
                var changes = Pay(c, _Costs(row.buySystemCostDic));
                if (changes == null)
                    return new List<IExtensible> { Response<MessageBuyBossMissionSlot>(2) };
                c.bossSlots++;
                return new List<IExtensible> { ChangeAssets(c, changes) };
            });
        }

        public static MessageBossMissionInfoNoti BossMissionInfo(Character c)
        {
            var noti = new MessageBossMissionInfoNoti { MissionLen = (uint)c.bossSlots };
            noti.bossmission.AddRange(c.bossMissions);
            noti.finished.AddRange(c.finishedBossTasks);
            return noti;
        }

        // 0 when the task may start: 1 no such task, 2 its boss not owned (a type 1 task: owned, as it brings its boss),
        // 3 no slot free, 5 already under way.
        public static uint BossMissionError(Character c, BossTaskData task)
        {
            if (task == null)
                return 1;
            if ((task.type == 1) != (_OwnedBoss(c, task.boss) == null))
                return 2;
            if (c.bossMissions.Exists(m => m.missionid == task.id || m.monstierid == task.boss))
                return 5;
            return c.bossMissions.Count >= c.bossSlots ? 3u : 0u;
        }

        // A task's reward: type 1 gives its boss, type 2 the boss's exp (each level's row holds the exp to pass it).
        private List<IExtensible> _BossReward(Character c, BossTaskData task)
        {
            if (!c.finishedBossTasks.Contains((uint)task.id))
                c.finishedBossTasks.Add((uint)task.id);
            MonsterInfo boss = _OwnedBoss(c, task.boss);
            if (boss == null)
            {
                c.ownBosses.Add(boss = new MonsterInfo { id = task.boss, level = 1 });
                c.bossOrder.Add(task.boss);
            }
            else if (task.type == 2)
                GainBossExp(boss, task.reward);
            return new List<IExtensible> { new MessageSingleBossInfoPush { info = Serializer.DeepClone(boss) } };
        }

        public static void GainBossExp(MonsterInfo boss, int exp)
        {
            SoldierData row = SoldierRow(boss.id);
            boss.exp += exp;
            while (row.HasLevel(boss.level + 1) && row.levels[boss.level].exp > 0 && boss.exp >= row.levels[boss.level].exp)
                boss.exp -= row.levels[boss.level++].exp;
        }

        private static MonsterInfo _OwnedBoss(Character c, int id)
        {
            return c.ownBosses.Find(b => b.id == id);
        }

        // An upgrade whose time is over: the boss is a level up.
        private static void _SettleBossUpgrade(Character c)
        {
            if (c.upgradingBoss != 0 && c.bossUpgradeEnd <= Now())
            {
                _OwnedBoss(c, c.upgradingBoss).level++;
                c.upgradingBoss = 0;
            }
        }

        private static KeyValuePair<int, long>[] _Costs(Dictionary<int, int> costs)
        {
            var list = new List<KeyValuePair<int, long>>();
            if (costs != null)
                foreach (var cost in costs)
                    list.Add(new KeyValuePair<int, long>(cost.Key, cost.Value));
            return list.ToArray();
        }
    }
}
