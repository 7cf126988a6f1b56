// Stand-in for the game server's account and system part (tutorial progress, settings): the handlers of the
// system jobs, kept on each character and sent back at its next login.
using System.Collections.Generic;
using ProtoBuf;
using pelvavio.account;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        // The guides passed (guide.xml ids) and the guide setting, as the client last saved them.
        public List<int> guides = new List<int>();
        public int guideType;
        // The client's settings string ("bgm;efx;notify;lang").
        public string setting;
    }

    public partial class Server
    {
        partial void _RegisterSystem()
        {
            On<MessageQuideReq>((conn, req) =>
            {
                conn.character.guides = new List<int>(req.guide);
                conn.character.guideType = req.guidetype;
                return new List<IExtensible>();
            });
            On<MessageSettingReq>((conn, req) =>
            {
                conn.character.setting = req.setting;
                return new List<IExtensible>();
            });
            OnLogin((conn, replies) =>
            {
                var info = ((MessageLoginNoti)replies[0]).pri_info;
                info.guide.AddRange(conn.character.guides);
                info.guidetype = conn.character.guideType;
                info.setting = conn.character.setting;
            });
        }
    }
}
