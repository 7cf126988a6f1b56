// Stand-in for the game server's EVP part (the co-op boss event): the events a character started and those it was
// invited to, their start, each fighter's share of the boss's health, the invitations and the initiator's award.
// Replies are computed from the request, the characters' state and the client's own evpmission table.
using System.Collections.Generic;
using ME;
using ME.Entity;
using ProtoBuf;
using pelvavio;
using pelvavio.battle;

namespace GameServer
{
    public partial class Character
    {
        // The EVP events this character started, one a mission type; an event's id is its initiator's charid.
        public readonly List<BasicEVPInfo> evps = new List<BasicEVPInfo>();
    }

    public partial class Server
    {
        // The refusal the client tells apart: the player's fight in this event is already done or under way.
        public const uint ErrEvpNotEnded = 0x8007101D;

        private void _RegisterEvp()
        {
            On<MessageBattleGetSelfEVPInfo>((conn, req) =>
            {
                var info = new SelfEVPInfo();
                info.SelfInfo.AddRange(_Evps(conn.character));
                foreach (Character c in GetAllCharacters())
                {
                    if (c == conn.character)
                        continue;
                    foreach (BasicEVPInfo evp in _Evps(c))
                        if (evp.players.Exists(p => p.id == conn.character.charid))
                            info.FriendInfo.Add(evp);
                }
                return new List<IExtensible> { new MessageBattleRetSelfEVPInfo { info = info } };
            });

            // Starting one's own event makes it (the window of its row open), or takes the initiator's turn in it.
            On<MessageBattleReqStartNewEVP>((conn, req) =>
            {
                Character c = conn.character;
                EVPMissionData row = Table<EVPMissionData>(GameData.EVPMissionPath).GetValue(req.EVPtypeID);
                if (row == null)
                    return new List<IExtensible> { Response<MessageBattleReqStartNewEVP>(1) };
                BasicEVPInfo evp = _Evps(c).Find(e => e.EVP_type == row.id);
                if (evp == null)
                {
                    evp = new BasicEVPInfo { id = c.charid, EVP_type = row.id, start_time = (int)Now(), result = -1 };
                    evp.players.Add(new EVPPlayerInfo { id = c.charid, name = c.name, profession = -1 });
                    c.evps.Add(evp);
                }
                return new List<IExtensible> { Response<MessageBattleReqStartNewEVP>(_TakeTurn(evp, c)) };
            });
            On<MessageBattleReqStartFriEVP>((conn, req) =>
            {
                BasicEVPInfo evp = _FindEvp(req.EVPID);
                return new List<IExtensible> { Response<MessageBattleReqStartFriEVP>(evp == null ? 1 : _TakeTurn(evp, conn.character)) };
            });

            // A fight's end adds the damage it did (ten-thousandths of the boss's health) to the fighter's share.
            On<MessageBattleReqEndNewEVP>((conn, req) =>
                new List<IExtensible> { Response<MessageBattleReqEndNewEVP>(_EndTurn(_FindEvp(conn.character.charid), conn.character, req.Percent)) });
            On<MessageBattleReqEndFriEVP>((conn, req) =>
                new List<IExtensible> { Response<MessageBattleReqEndFriEVP>(_EndTurn(_FindEvp(req.EVPID), conn.character, req.Percent)) });

            // The initiator invites friends to the running event, up to the row's number of fighters.
            On<MessageBattleAddEVPPlayer>((conn, req) =>
            {
                Character c = conn.character;
                BasicEVPInfo evp = _Evps(c).Find(e => e.result < 0);
                if (evp == null)
                    return new List<IExtensible> { Response<MessageBattleAddEVPPlayer>(1) };
                EVPMissionData row = Table<EVPMissionData>(GameData.EVPMissionPath).GetValue(evp.EVP_type);
                foreach (int id in req.charids)
                {
                    Character friend = FindCharacter(id);
                    if (friend == null || !c.friends.Contains(id) || evp.players.Exists(p => p.id == id) || evp.players.Count >= row.cooperateAmount)
                        return new List<IExtensible> { Response<MessageBattleAddEVPPlayer>(2) };
                    evp.players.Add(new EVPPlayerInfo { id = id, name = friend.name, profession = -1 });
                }
                return new List<IExtensible> { Response<MessageBattleAddEVPPlayer>(0) };
            });

            // The initiator's award, once the event is over: all of it for a win, the base part by the damage done
            // for a loss.
            On<MessageBattleReqGetEVPAward>((conn, req) =>
            {
                Character c = conn.character;
                BasicEVPInfo evp = _Evps(c).Find(e => e.id == req.EVPID);
                if (evp == null || evp.result < 0 || evp.getaward != 0)
                    return new List<IExtensible> { Response<MessageBattleReqGetEVPAward>(1) };
                evp.getaward = 1;
                EVPMissionData row = Table<EVPMissionData>(GameData.EVPMissionPath).GetValue(evp.EVP_type);
                return AssetChange(c, EvpAward(row, evp), 1);
            });
        }

        public static Dictionary<int, int> EvpAward(EVPMissionData row, BasicEVPInfo evp)
        {
            var award = new Dictionary<int, int>();
            int damage = _Damage(evp);
            foreach (var r in row.initiatorRewardDic)
                award[r.Key] = evp.result == 1 ? r.Value : r.Value * damage / 10000;
            if (evp.result == 1)
                foreach (var r in row.initiatorExtraRewardDic)
                    award[r.Key] = (award.ContainsKey(r.Key) ? award[r.Key] : 0) + r.Value;
            return award;
        }

        // A character's events, each ended as lost once its row's activityTime is over with the boss alive.
        private List<BasicEVPInfo> _Evps(Character c)
        {
            foreach (BasicEVPInfo evp in c.evps)
            {
                EVPMissionData row = Table<EVPMissionData>(GameData.EVPMissionPath).GetValue(evp.EVP_type);
                if (evp.result < 0 && Now() >= evp.start_time + row.activityTime)
                    evp.result = 0;
            }
            return c.evps;
        }

        private BasicEVPInfo _FindEvp(int id)
        {
            Character initiator = FindCharacter(id);
            return initiator == null ? null : _Evps(initiator).FindLast(e => true);
        }

        // A fighter's turn: only an invited fighter who has not fought, while the event runs.
        private static uint _TakeTurn(BasicEVPInfo evp, Character c)
        {
            EVPPlayerInfo me = evp.players.Find(p => p.id == c.charid);
            if (me == null || evp.result >= 0)
                return 1;
            if (me.profession >= 0)
                return ErrEvpNotEnded;
            me.profession = (int)c.profession;
            return 0;
        }

        private static uint _EndTurn(BasicEVPInfo evp, Character c, int percent)
        {
            EVPPlayerInfo me = evp == null ? null : evp.players.Find(p => p.id == c.charid);
            if (me == null || me.profession < 0)
                return 1;
            me.percent += System.Math.Max(0, System.Math.Min(percent, 10000 - _Damage(evp)));
            if (_Damage(evp) >= 10000)
                evp.result = 1;
            return 0;
        }

        private static int _Damage(BasicEVPInfo evp)
        {
            int total = 0;
            foreach (EVPPlayerInfo p in evp.players)
                total += p.percent;
            return total;
        }
    }
}
