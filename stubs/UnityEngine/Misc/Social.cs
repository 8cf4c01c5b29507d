// Stands in for the engine's Social API and UnityEngine.SocialPlatforms: a local platform where sign-in always succeeds and scores stay in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global = 0, FriendsOnly = 1 }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
    }

    public interface IScore
    {
        long value { get; }
        string userID { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        void LoadScores(Action<bool> callback);
        IScore[] scores { get; }
    }

    internal sealed class LocalUser : ILocalUser
    {
        public string userName { get { return "Local User"; } }
        public string id { get { return "0"; } }
        public IUserProfile[] friends { get; } = new IUserProfile[0];
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        public void LoadFriends(Action<bool> callback) { callback(authenticated); }
    }

    internal sealed class Score : IScore
    {
        public long value { get; set; }
        public string userID { get; set; }
    }

    internal sealed class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];

        // Only the local user plays here, so every scope holds at most the local user's best.
        public void LoadScores(Action<bool> callback)
        {
            Score s;
            scores = Social.s_best.TryGetValue(id, out s) ? new IScore[] { s } : new IScore[0];
            callback(Social.localUser.authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // The local user's best score per leaderboard id.
        internal static readonly Dictionary<string, Score> s_best = new Dictionary<string, Score>();
        private static readonly LocalUser s_user = new LocalUser();

        public static ILocalUser localUser { get { return s_user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_user.authenticated)
            {
                Score s;
                if (!s_best.TryGetValue(board, out s)) s_best[board] = s = new Score { value = score, userID = s_user.id };
                else if (score > s.value) s.value = score;
            }
            callback(s_user.authenticated);
        }

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }
    }
}
