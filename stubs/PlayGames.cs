// Stand-in for Google Play Games and Unity's Social API, a sign-in and leaderboard service that cannot
// be reached here. Sign-in answers yes, reported scores are kept per leaderboard id, and the
// leaderboard screen is a printed line of that board's scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public Builder RequestEmail() => this;
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

        public static PlayGamesPlatform Instance { get; internal set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        /// <summary>
        /// Answers signed in at once, with no sign-in step, where the real service can refuse or
        /// answer later.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback(true);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board)) boards[board] = new List<long>();
            boards[board].Add(score);
            // Every report succeeds and is kept only in memory, where the real service sends it to
            // the server.
            callback(true);
        }

        /// <summary>
        /// Prints the board's scores, highest first, instead of opening the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            var scores = boards.TryGetValue(leaderboardId, out var list) ? list.OrderByDescending(s => s) : Enumerable.Empty<long>();
            Debug.Log("Leaderboard " + leaderboardId + ": " + string.Join(", ", scores));
        }
    }
}
