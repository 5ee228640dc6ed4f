/*
 * Stand-in for the Google Play Games plug-in's platform, as a plain local platform with one local
 * player: signing in answers true at once; ReportScore keeps each player's best per board;
 * ReportProgress records the achievement; LoadUsers answers the profiles it knows; a leaderboard's
 * LoadScores ranks the kept scores best first within its range. Every callback answers before the
 * call returns. ShowLeaderboardUI prints the board, as the plug-in would show its own screen.
 */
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

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class Profile : ILocalUser
        {
            public string userName { get; set; }
            public string id { get; set; }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            public PlayGamesPlatform platform;
            public string id { get; set; }
            public UnityEngine.SocialPlatforms.Range range { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                var ranked = platform.Ranked(id);
                scores = ranked.Skip(Math.Max(range.from, 1) - 1).Take(range.count).ToArray();
                localUserScore = ranked.FirstOrDefault(s => s.userID == platform.player.id) ?? new Score { userID = platform.player.id };
                callback(true);
            }
        }

        readonly Profile player = new Profile { userName = "Player", id = "local" };
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>The achievements reported, with their progress.</summary>
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        /// <summary>
        /// This stays null until InitializeInstance runs, so calling Activate before that sets
        /// Social.Active to null; the plug-in's Instance makes a platform with the default
        /// configuration when there is none.
        /// </summary>
        public static PlayGamesPlatform Instance { get; private set; }
        /// <summary>
        /// The configuration is ignored here; the plug-in sets up its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => player;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (player.authenticated)
            {
                achievements[achievementID] = progress;
                Console.WriteLine("[Google Play] achievement " + achievementID + ": " + progress + "%");
            }
            callback(player.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (player.authenticated)
            {
                if (!boards.TryGetValue(board, out var kept)) boards[board] = kept = new Dictionary<string, long>();
                // A higher score always counts as the better one here, and Ranked sorts highest
                // first; a Play Games leaderboard can instead be set to rank lower scores first.
                if (!kept.TryGetValue(player.id, out var best) || score > best) kept[player.id] = score;
            }
            callback(player.authenticated);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback(userIDs.Where(id => id == player.id).Select(id => (IUserProfile)player).ToArray());

        public ILeaderboard CreateLeaderboard() => new Leaderboard { platform = this };

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("[Google Play] leaderboard " + leaderboardId);
            foreach (var score in Ranked(leaderboardId))
                Console.WriteLine("  " + score.rank + ". " + (score.userID == player.id ? player.userName : score.userID) + " " + score.value);
        }

        Score[] Ranked(string board) =>
            (boards.TryGetValue(board, out var kept) ? kept : new Dictionary<string, long>())
                .OrderByDescending(p => p.Value).Select((p, i) => new Score { userID = p.Key, value = p.Value, rank = i + 1 }).ToArray();
    }
}
