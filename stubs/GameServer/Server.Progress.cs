// Stand-in for the game server's progress part: the nebula's rivals refreshed for the cost of the level's
// star_refreshenemy row, the snorch (蛇兰) info, and the dev panel's GM request (GameTrace.SendGmResquest).
// Replies are computed from the request, the character's state and the table rows the client reads.
using System;
using System.Collections.Generic;
using ProtoBuf;
using ME;
using ME.Scene;
using pelvavio;
using pelvavio.battle;
using pelvavio.game;

namespace GameServer
{
    public partial class Server
    {
        partial void _RegisterProgress()
        {
            // A refresh costs the row of the hero's level (what is short paid in gems, as the 秒钻界面 offered); the
            // rivals not shown take the old ones' places, or the same ones come back when there are no others, each on a
            // slot of its own as the enemy list places them.
            On<MessageRefreshEnemyReq>((conn, req) =>
            {
                Character c = conn.character;
                RefreshEnemyData row = null;
                Table<RefreshEnemyData>(GameData.RefreshEnemyPath).ForEach((RefreshEnemyData d) => { if (d.level == c.level) row = d; });
                if (row == null)
                    return new List<IExtensible> { Response<MessageRefreshEnemyReq>(1) };
                KeyValuePair<int, long>[] changes = Pay(c, _Costs(row.openMaterial));
                if (changes == null)
                    return new List<IExtensible> { Response<MessageRefreshEnemyReq>(2) };
                List<Character> rivals = Rivals(c);
                List<Character> fresh = rivals.FindAll(r => !req.charids.Contains(r.charid));
                if (fresh.Count == 0)
                    fresh = rivals;
                var noti = new MessageSendNewEnemyNoti();
                noti.oldcharids.AddRange(req.charids);
                foreach (Character r in fresh)
                {
                    c.enemyPositions[r.charid] = noti.newenemies.Count % 5;
                    noti.newenemies.Add(EnemyBrief(r, c.enemyPositions[r.charid]));
                }
                return new List<IExtensible> { ChangeAssets(c, changes), noti };
            });

            // The snorch info: no plant grows in the home scene (none is due), the stock's cap from the prefs.
            On<MessageGetSnorchInfoReq>((conn, req) =>
                new List<IExtensible> { new MessageGetSnorchInfoNoti { maxSnorch = IntPref("蛇兰上限"), maxPower = IntPref("蛇兰上限") } });

            // The dev panel's GM request: 400 sets the hero's level, any other type adds to that asset (401 exp).
            On<MessageTestAddAssetReq>((conn, req) =>
            {
                Character c = conn.character;
                if (req.attrtype != (int)AttrType.enmAttrType_Level)
                    return new List<IExtensible> { ChangeAssets(c, new KeyValuePair<int, long>(req.attrtype, req.value)) };
                c.level = (int)req.value;
                var noti = new MessageAssetChangeNoti();
                noti.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = c.level });
                return new List<IExtensible> { noti };
            });
        }
    }
}
