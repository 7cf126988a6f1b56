/*
 * Gives every platform one ISocialPlatform implementation. Sign-in and friend loading are handed
 * to the ILocalUser passed in, while the social features answer at once: loads return new empty
 * arrays, reports return false, the Create methods return null and the UI calls do nothing.
 * LocalUserBase is the matching ILocalUser half: subclasses supply id, userName, authenticated and
 * the one-argument Authenticate, and the two-argument Authenticate, friend loading and online
 * state are derived from those.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace ME.Realm.Impl
{
    /// <summary>
    /// What the game's platforms share: only sign-in is theirs; there are no friends, achievements
    /// or leaderboards, so those calls answer empty or false.
    /// </summary>
    public abstract class PlatformBase : ISocialPlatform
    {
        public abstract ILocalUser localUser { get; }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            // Forwards to the user given, not to localUser, so a null user throws
            // NullReferenceException here.
            user.Authenticate(callback);
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback)
        {
            user.Authenticate(callback);
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            user.LoadFriends(callback);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Answers synchronously with a new empty array whatever ids are asked for; a null
            // callback is simply skipped.
            if (callback != null) callback(new IUserProfile[0]);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            if (callback != null) callback(new IAchievementDescription[0]);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null) callback(new IAchievement[0]);
        }

        public IAchievement CreateAchievement()
        {
            return null;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (callback != null) callback(new IScore[0]);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return null;
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public bool GetLoading(ILeaderboard board)
        {
            return false;
        }
    }

    /// <summary>
    /// A signed-in player without friends; a subclass says who it is and how it signs in.
    /// </summary>
    public abstract class LocalUserBase : ILocalUser
    {
        public abstract string id { get; }
        public abstract string userName { get; }
        public abstract bool authenticated { get; }
        public abstract void Authenticate(Action<bool> callback);

        public void Authenticate(Action<bool, string> callback)
        {
            // Wraps the two-argument callback so subclasses implement only the one-argument form:
            // success gives (true, null) and failure gives (false, "not authenticated"). With a
            // null callback the subclass still runs its sign-in, and the wrapper does nothing when
            // it finishes.
            Authenticate(ok => { if (callback != null) callback(ok, ok ? null : "not authenticated"); });
        }

        public void LoadFriends(Action<bool> callback)
        {
            // Reports success exactly when the user is signed in; friends stays empty either way.
            if (callback != null) callback(authenticated);
        }

        public IUserProfile[] friends
        {
            // Returns a new empty array on every read, so no list is shared between callers.
            get { return new IUserProfile[0]; }
        }

        public bool isFriend
        {
            get { return false; }
        }

        public UserState state
        {
            get { return authenticated ? UserState.Online : UserState.Offline; }
        }

        public UnityEngine.Texture2D image
        {
            get { return null; }
        }

        public bool underage
        {
            get { return false; }
        }
    }
}
