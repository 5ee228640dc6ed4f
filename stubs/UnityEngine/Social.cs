/*
 * Stand-in for Unity's Social API: Social hands each call on to Social.Active, the platform that
 * PlayGamesPlatform.Activate sets; the UnityEngine.SocialPlatforms interfaces and Range.
 */
using System;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active starts null and nothing in this stub sets it, so any Social call made before a
        /// platform is assigned throws NullReferenceException. Unity's Social.Active falls back to
        /// a default platform instead.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadUsers(string[] userIDs, Action<SocialPlatforms.IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Only named by gcSender's using.</summary>
    public class GameCenterPlatform { }
}
