// Stand-in for Unity's Social API and the game service behind it: a sign-in stand-in whose local user
// signs in; it keeps the reported scores and achievement progress, and its UI calls print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityStandIn
{
    public class SignInStandIn : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            // The callback runs inside Authenticate and always reports success, while Unity's
            // platforms backed by a game service answer later and can fail.
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board ?? ""] = score;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID ?? ""] = progress;
            callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            UnityEngine.Debug.Log("Achievements: " + achievements.Count);
            foreach (KeyValuePair<string, double> a in achievements) UnityEngine.Debug.Log("  " + a.Key + ": " + a.Value + "%");
        }

        public void ShowLeaderboardUI()
        {
            UnityEngine.Debug.Log("Leaderboards: " + scores.Count);
            foreach (KeyValuePair<string, long> s in scores) UnityEngine.Debug.Log("  " + s.Key + ": " + s.Value);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active = new UnityStandIn.SignInStandIn();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
