// Stands in for Unity's Social API (Game Center): a local user signs in at once, best scores kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => authenticated ? "Player" : "";
            public string id => authenticated ? "1" : "";
            public bool underage => false;
            public IUserProfile[] friends => new IUserProfile[0];
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        static LocalUser _user = new LocalUser();
        static Dictionary<string, long> _best = new Dictionary<string, long>();

        public static ILocalUser localUser => _user;

        /// <summary>
        /// Keeps only the best score for each board, in memory for the process.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_best.TryGetValue(board, out var b) || score > b) _best[board] = score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            // Writes the kept scores to the host's log, where Unity on Game Center opens the
            // native leaderboard screen.
            Player.log("Leaderboard:" + (_best.Count == 0 ? " no scores" : ""));
            foreach (var kv in _best) Player.log("  " + kv.Key + ": " + kv.Value + " by " + _user.userName);
        }

        public static void ShowAchievementsUI() => Player.log("Achievements: none");

        internal static void Reset() { _user = new LocalUser(); _best.Clear(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
        IUserProfile[] friends { get; }
    }

    public interface IAchievement { }

    public interface IAchievementDescription { }
}
