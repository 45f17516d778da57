// Stand-in for the Android native plug-in's Google Play services: Connect signs in; achievements (revealed until unlocked) and best scores are kept in memory; the UI calls print.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED }

public class GooglePlayConnectionResult
{
    public bool IsSuccess { get; private set; }

    public GooglePlayConnectionResult(bool isSuccess)
    {
        IsSuccess = isSuccess;
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static GPConnectionState State { get; private set; }

    // A fresh start (the host's reset) forgets the sign-in and the listeners.
    static GooglePlayConnection()
    {
        EngineHost.Resetting += () =>
        {
            State = GPConnectionState.STATE_DISCONNECTED;
            ActionConnectionResultReceived = null;
        };
    }

    public void Connect()
    {
        // This always succeeds at once and fires the result before returning. The real plug-in
        // signs in asynchronously and can report failure.
        State = GPConnectionState.STATE_CONNECTED;
        Debug.Log("[GooglePlay] Connect -> signed in");
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(true));
    }
}

public class GPAchievement
{
    public GPAchievementState State { get; internal set; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();

    public void SubmitScoreById(string leaderboardId, int score)
    {
        int best;
        bestScores.TryGetValue(leaderboardId, out best);
        bestScores[leaderboardId] = Math.Max(best, score);
        Debug.Log("[GooglePlay] SubmitScore " + leaderboardId + " " + score + " -> best " + bestScores[leaderboardId]);
    }

    public GPAchievement GetAchievement(string achievementId)
    {
        GPAchievement a;
        if (!achievements.TryGetValue(achievementId, out a))
        {
            a = achievements[achievementId] = new GPAchievement { State = GPAchievementState.STATE_REVEALED };
        }
        return a;
    }

    public void UnlockAchievementById(string achievementId)
    {
        GetAchievement(achievementId).State = GPAchievementState.STATE_UNLOCKED;
        Debug.Log("[GooglePlay] UnlockAchievement " + achievementId);
    }

    public void ShowAchievementsUI()
    {
        // Only logs here; the real call opens the Google Play achievements screen.
        Debug.Log("[GooglePlay] ShowAchievementsUI");
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        // Only logs here instead of opening the leaderboard.
        Debug.Log("[GooglePlay] ShowLeaderBoard " + leaderboardId);
    }

    public void LoadAchievements()
    {
        Debug.Log("[GooglePlay] LoadAchievements -> " + achievements.Count + " known");
    }
}
