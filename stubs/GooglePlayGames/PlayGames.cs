// Stand-in for the Play Games plug-in (GooglePlayGames, BasicApi, BasicApi.SavedGame): sign-in,
// leaderboards and achievements kept in memory for one local user, with the two UIs printed to the
// console. Sign-in succeeds unless a caller sets SignInFails, which only tests do.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Present for the namespace GoogleGameCenter imports; nothing here saves games.</summary>
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public PlayGamesPlatform platform;
            public bool authenticated { get; set; }
            public string userName => Environment.UserName;
            public string id => "local";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !platform.SignInFails;
                Log(authenticated ? "signed in as " + userName : "sign-in failed");
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            /// <summary>The value as a board shows it, with digit grouping: 1,234.</summary>
            public string formattedValue => value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
        }

        class Leaderboard : ILeaderboard
        {
            public PlayGamesPlatform platform;
            public string id { get; set; }
            public TimeScope timeScope { get; set; }
            public UserScope userScope { get; set; }
            public string title => id;
            public IScore[] scores { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                scores = platform.Board(id).OrderByDescending(e => e.Value)
                    .Select(e => (IScore)new Score { userID = e.Key, value = e.Value }).ToArray();
                callback(platform.user.authenticated);
            }
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user;
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>Achievement progress by id, 100 when unlocked.</summary>
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        PlayGamesPlatform() { user = new LocalUser { platform = this }; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public bool SignInFails { get; set; }
        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance ??= new PlayGamesPlatform();

        /// <summary>Makes Play Games the platform that Social hands on to.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        static void Log(string message)
        {
            if (DebugLogEnabled)
                Debug.Log(" *** [Play Games] " + message);
        }

        Dictionary<string, long> Board(string id) => boards.TryGetValue(id, out var b) ? b : boards[id] = new Dictionary<string, long>();

        public void SignOut() => user.authenticated = false;

        public ILeaderboard CreateLeaderboard() => new Leaderboard { platform = this };

        /// <summary>Keeps each user's best score on the board.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
                Board(board)[user.id] = Math.Max(score, Board(board).TryGetValue(user.id, out long best) ? best : long.MinValue);
            Log("score " + score + " to " + board + (user.authenticated ? "" : " refused: not signed in"));
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
                achievements[achievementID] = Math.Max(progress, achievements.TryGetValue(achievementID, out double had) ? had : 0);
            callback(user.authenticated);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback(userIDs.Select(id => id == user.id ? (IUserProfile)user : null).ToArray());

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements:");
            foreach (var a in achievements)
                Debug.Log("  " + a.Key + (a.Value >= 100 ? " unlocked" : " " + a.Value + "%"));
        }

        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("Leaderboard " + board + ":");
            int rank = 0;
            foreach (var e in Board(board).OrderByDescending(e => e.Value))
                Debug.Log("  " + ++rank + ". " + (e.Key == user.id ? user.userName : e.Key) + "  " + e.Value);
        }
    }
}
