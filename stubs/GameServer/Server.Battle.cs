// Stand-in for the game server's battle jobs: story copies (passes, stars, first-clear awards).
// Replies are computed from the request, the character's state and the client's own story table.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ProtoBuf;
using pelvavio;
using pelvavio.account;
using pelvavio.game;

namespace GameServer
{
    public partial class Character
    {
        // Story copies passed, by episode id, with their best stars.
        public readonly Dictionary<int, int> copyStars = new Dictionary<int, int>();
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

        private List<Episode> _episodes;

        partial void _RegisterBattle()
        {
            OnLogin((conn, replies) =>
            {
                // The main soldier's level comes with the login's private attributes.
                var noti = (MessageLoginNoti)replies[0];
                if (!noti.pri_info.kvs.Exists(kv => kv.key == (long)AttrType.enmAttrType_Level))
                    noti.pri_info.kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = conn.character.level });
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

            // The result of a copy: a win passes it and keeps the best stars.
            On<MessageDoneCopyReq>((conn, req) =>
            {
                Episode ep = _FindEpisode(req.copyid);
                if (ep == null || !_IsCopyOpen(conn.character, ep))
                    return _Refuse<MessageDoneCopyReq>(ep == null ? "no such copy" : "copy locked");
                int stars;
                if (req.result == 1)
                    conn.character.copyStars[ep.id] = conn.character.copyStars.TryGetValue(ep.id, out stars) ? System.Math.Max(stars, req.star) : req.star;
                return new List<IExtensible>();
            });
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
