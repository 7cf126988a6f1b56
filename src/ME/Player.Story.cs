/*
 * Tracks story progress per chapter and episode. PlayerStory keeps a list of PlayerStoryChapter
 * objects indexed by chapter and creates them on demand, so a lookup with a non-negative index
 * never returns null. Progress reaches a chapter in two ways: SC_Open applies server-confirmed
 * results by copy id, and Open marks a local win before reporting the result to the server. Each
 * chapter stores a passed flag and a star count per episode. Only true is ever written to the flag
 * list, so an episode counts as passed exactly when its index is below the list length.
 */
using System.Collections.Generic;
using System.Linq;
using ME;
using ME.Scene;
using pelvavio;
using pelvavio.game;
using UnityEngine;

namespace ME
{
    namespace Entity
    {
        /// <summary>
        /// Mission管理.
        /// </summary>
        public class PlayerStory
        {
            /// <summary>
            /// Raised after a copy start reply has replaced resource with its award list.
            /// </summary>
            public System.EventHandler  receiveResource;
            private List<PlayerStoryChapter>    _open   = new List<PlayerStoryChapter>();
            private List<ClientKeyValue>        _resource   = new List<ClientKeyValue>();   // 首次奖励.

            public
                PlayerStory()
            {
            }

            public List<ClientKeyValue>
                resource
            {
                get
                {
                    return _resource;
                }
            }

            /// <summary>
            /// Counts the chapters created so far, including empty ones made by GetChapter.
            /// </summary>
            public int
                Count()
            {
                return _open.Count;
            }

            /// <summary>
            /// Drops all chapter progress; the stored award list is kept.
            /// </summary>
            public void
                Clear()
            {
                _open.Clear();
            }

            public bool
                IsPassed(int ch, int ep)
            {
                PlayerStoryChapter chapter  = GetChapter(ch);
                if (chapter != null)
                {
                    return chapter.IsPass(ep);
                }
                return false;
            }

            /// <summary>
            /// Resolves the episode id to its chapter index and its index within the chapter, and
            /// returns false when the story data or the episode is missing.
            /// </summary>
            public bool
                IsPassed(int episodeID)
            {
                StoryData   storyData   = GameData.LoadStoryData();
                if (storyData != null)
                {
                    EpisodeData episodeData = GameData.LoadStory(episodeID);
                    if (episodeData != null)
                    {
                        int chapterIndex    = storyData.GetChapterIndexByEpisodeID(episodeID);
                        return IsPassed(chapterIndex, episodeData.index);
                    }	
                }
                return false;
            }

            public bool
                IsAvailable(int ch)
            {
                return IsAvailable(ch, 0);
            }

            public bool
                IsAvailable(int ch, int ep)
            {
                PlayerStoryChapter chapter  = GetChapter(ch);
                if (chapter != null)
                {
                    // Episode 0 of a chapter is open when it is the first chapter, or when every
                    // episode of the previous chapter is passed. For example, if chapter 2 has
                    // size 8, chapter 3 opens once chapter 2 holds 8 passed entries.
                    if (ep == 0)
                    {
                        if (ch == 0)
                        {
                            return true;
                        }
                        int last    = ch - 1;
                        ChapterData dataLast    = GameData.LoadStoryData().GetValue(last);
                        return (GetChapter(last).Count() == dataLast.size);
                    }
                    // Later episodes follow the chapter's own rule.
                    return chapter.IsAvailable(ep);
                }
                return false;
            }

            /// <summary>
            /// Works online only; offline mode sends nothing. A missing episode returns early, and
            /// a pending MessageResponse blocks a new request.
            /// </summary>
            public void
                SC_Start(int ch, int ep)
            {
                PlayerStoryChapter chapter  = GetChapter(ch);
                if (chapter != null)
                {
                    if (!GameConnection.IsOffline())
                    {
                        EpisodeData data    = GameData.LoadStory(ch, ep);
                        if (data == null)
                        {
                            return;
                        }
                        if (GameConnection.IsPending<MessageResponse>())
                        {
                            return;
                        }
                        int session = GameConnection.Send(new MessageStarCopyReq()
                        {
                            copy    = data.id
                        });
                        GameConnection.RegisterWithSessionID<MessageStarCopyRet>(session, (msg) =>
                        {
                            MessageStarCopyRet  res = (msg as MessageStarCopyRet);
                            if (res != null)
                            {
                                // The award list from the reply replaces the stored one instead of
                                // being added to it.
                                _resource   = res.award;
                                if (receiveResource != null)
                                {
                                    receiveResource(this, null);
                                }
                            }
                        });
                    }
                }
            }

            /// <summary>
            /// Applies a server-confirmed result by copy id. The id is mapped to a chapter index
            /// and to the episode's index within that chapter, and the stars are written as given.
            /// </summary>
            public void
                SC_Open(int copyID, int stars)
            {
                StoryData   storyData   = GameData.LoadStoryData();
                if (storyData == null)
                {
                    return;
                }
                EpisodeData data    = storyData.GetEpisodeByID(copyID);
                if (data == null)
                {
                    return;
                }
                int chapterIndex    = storyData.GetChapterIndexByEpisodeID(copyID);
                PlayerStoryChapter  chapter = GetChapter(chapterIndex);
                if (chapter != null)
                {
                    chapter.SC_Open(data.index, stars);
                }
            }

            /// <summary>
            /// Returns true only when online and the episode exists. The request is sent for wins
            /// and losses alike, with result 1 for a win and 0 otherwise, but only a win changes
            /// local progress.
            /// </summary>
            public bool
                Open(int ch, int ep, int stars, EBattleResult result)
            {
                PlayerStoryChapter chapter  = GetChapter(ch);
                if (chapter != null)
                {
                    if (!GameConnection.IsOffline())
                    {
                        EpisodeData data    = GameData.LoadStory(ch, ep);
                        if (data == null)
                        {
                            return false;
                        }
                        if (result == EBattleResult.Win)
                        {
                            // 这里是本地的假房间, 要先设为赢了.
                            chapter.Open_Internal(ep, stars);
                        }
                        GameConnection.Send(new MessageDoneCopyReq()
                        {
                            copyid  = data.id,
                            star    = stars,
                            result  = result == EBattleResult.Win ? 1 : 0
                        });
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Grows the list with empty chapters up to the index. For example, with one chapter,
            /// GetChapter(3) adds three, so the list holds four and the last is returned. A
            /// negative index skips both branches and reaches the list indexer, which throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public PlayerStoryChapter
                GetChapter(int index)
            {
                int count   = _open.Count;
                if (index >= 0 && index < count)
                {
                    return _open[index];
                }
                while (index >= count++)
                {
                    _open.Add(new PlayerStoryChapter());
                }
                return _open[index];
            }

            /// <summary>
            /// Sums the stars of every episode in the chapter.
            /// </summary>
            public int
                GetStarsCount(int ch)
            {
                PlayerStoryChapter  chapter = GetChapter(ch);
                if (chapter != null)
                {
                    return chapter.GetAllStarsCount();
                }
                return 0;
            }

            public int
                GetStarsCount(int ch, int ep)
            {
                PlayerStoryChapter  chapter = GetChapter(ch);
                if (chapter != null)
                {
                    return chapter.GetStarsCount(ep);
                }
                return 0;
            }
        }

        /// <summary>
        /// Mission chapter管理.
        /// </summary>
        public class PlayerStoryChapter
        {
            /// <summary>
            /// Passed flags by episode index; the list grows only by appending.
            /// </summary>
            private List<bool>          _open   = new List<bool>();
            /// <summary>
            /// Star count per episode index; an episode without an entry counts as 0.
            /// </summary>
            private Dictionary<int, int>    _stars  = new Dictionary<int, int>();

            public
                PlayerStoryChapter()
            {
            }

            public int
                Count()
            {
                return _open.Count;
            }

            public int
                GetAllStarsCount()
            {
                int result  = 0;
                foreach (KeyValuePair<int, int> kv in _stars)
                {
                    result  += kv.Value;
                }
                return result;
            }

            public int
                GetStarsCount(int ep)
            {
                return _stars.ContainsKey(ep) ? _stars[ep] : 0;
            }

            public bool
                IsPass(int ep)
            {
                if (ep >= 0 && ep < _open.Count)
                {
                    return _open[ep];
                }
                return false;
            }

            /// <summary>
            /// Episode 0 and below are always available; any other episode is available once it or
            /// the episode before it is passed.
            /// </summary>
            public bool
                IsAvailable(int ep)
            {
                return ep <= 0 || IsPass(ep) || IsPass(ep - 1);
            }

            public void
                SC_Open(int ep, int stars)
            {
                // Fills any gap up to ep with passed entries; for example, with two entries and ep
                // 4, indexes 2, 3 and 4 are added.
                Debug.Assert(ep >= _open.Count - 1, "客户端与服务端主线进度无法对应, 基本是因为数据不同步， SC_ProgressMessages需要发送");
                int count   = Count();
                while (ep >= count++)
                {
                    _open.Add(true);
                }
                // 设置过关
                _open[ep]   = true;
                // 加星.
                if (_stars.ContainsKey(ep))
                {
                    // Server stars overwrite the stored count even when lower, unlike
                    // Open_Internal, which keeps the higher value.
                    _stars[ep]  = stars;
                }
                else
                {
                    _stars.Add(ep, stars);
                }
            }

            public bool
                Open_Internal(int ep, int stars)
            {
                // Refuses to open more than one episode past the last one. With three entries the
                // last index is 2, so ep 3 is accepted, while ep 4 logs a warning and returns
                // false.
                int last    = _open.Count - 1;
                if (ep - last > 1)
                {
                    GameLog.Warning(ELogCat.Story, "不能跳着开启{0}-{1}>1", ep, last);
                    return false;
                }
                // This adds an entry only for a new episode, so replaying a passed episode keeps
                // the list length.
                if (ep >= _open.Count)
                {
                    _open.Add(true);        // 设置过关
                }
                if (_stars.ContainsKey(ep))
                {
                    // Keeps the higher star count, so a replay with fewer stars does not lower the
                    // record.
                    if (_stars[ep] < stars)
                    {
                        _stars[ep]  = stars;        // 加星.
                    }
                }
                else
                {
                    _stars[ep]  = stars;        // 加星.
                }
                // Posts a PassPve message carrying the episode index in from, after the local
                // progress has been updated.
                ME.Messages.PassPve msg = GameMessages.Send<ME.Messages.PassPve>();
                msg.from    = ep;
                return true;
            }
        }
    }
}
