// Stand-in for Unity's Social API: a local platform that keeps progress and scores and logs every call.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => "Local";
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: Authenticate");
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        internal static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static ILocalUser localUser => user;

        /// <summary>
        /// Always reports success at once and keeps the value in memory, unlike Unity, where the
        /// outcome and timing come from the active social platform.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: ReportProgress " + achievementID + " " + progress);
            Social.progress[achievementID] = progress;
            callback?.Invoke(true);
        }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: ReportScore " + board + " " + score);
            scores[board] = scores.TryGetValue(board, out var best) ? Math.Max(best, score) : score;
            callback?.Invoke(true);
        }
        public static void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }
        internal static void Clear() { progress.Clear(); scores.Clear(); user.authenticated = false; }
    }
}
