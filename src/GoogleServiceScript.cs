/*
 * Wraps Unity's Social API for leaderboard scores, achievement progress and the built-in UIs.
 * Activate must run first: it records whether the game runs on Android and, if enable is set,
 * starts sign-in. Every other call is skipped unless the platform is Android, enable is set and
 * the local user is authenticated. Calls made before sign-in completes are dropped.
 */
using UnityEngine;

public class GoogleServiceScript : MonoBehaviour
{
    public string leaderboard;
    public bool enable;

    private bool truePlatform = false;

    public void Activate()
    {
        truePlatform = Application.platform == RuntimePlatform.Android;
        if (truePlatform && enable)
        {
            TryAuthenticate();
        }
    }

    void TryAuthenticate()
    {
        if (!IsAuthenticated())
        {
            // The result is ignored because authentication is checked again at each later call.
            Social.localUser.Authenticate((success) => {
            });
        }
    }

    bool IsAuthenticated()
    {
        return Social.Active.localUser.authenticated;
    }
    public void SendScore(long _score)
    {
        if (truePlatform && enable && IsAuthenticated())
        {
            Social.ReportScore(_score, leaderboard, (success) => {
            });
        }
    }

    public void ShowLeaderboard()
    {
        if (truePlatform && enable && IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievements()
    {
        if (truePlatform && enable && IsAuthenticated())
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// The default progress of 100 reports the achievement as complete.
    /// </summary>
    public void RevealAchievement(string achievementName, double _value = 100)
    {
        if (truePlatform && enable && IsAuthenticated())
        {
            Social.ReportProgress(achievementName, _value, (success) => {
            });
        }
    }
}
