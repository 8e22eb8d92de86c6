/*
 * Adapts Unity's social platform interface to Steam achievements through Steamworks. Only
 * ReportProgress and Store have behaviour here; every other ISocialPlatform member throws
 * NotImplementedException and exists only because the interface requires it, so callers such as
 * Achievements use just those two. Achievements.IsInitialized decides whether each report is
 * committed at once or left for a later Store call.
 */
using System;
using UnityEngine.SocialPlatforms;

public class Achievements_PC_CS : ISocialPlatform
{
    public ILocalUser localUser
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public void Authenticate(ILocalUser user, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void Authenticate(ILocalUser user, Action<bool, string> callback)
    {
        throw new NotImplementedException();
    }

    public IAchievement CreateAchievement()
    {
        throw new NotImplementedException();
    }

    public ILeaderboard CreateLeaderboard()
    {
        throw new NotImplementedException();
    }

    public bool GetLoading(ILeaderboard board)
    {
        throw new NotImplementedException();
    }

    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Unlocks the achievement outright whatever progress value is passed, and only when
    /// SteamManager reports Steam as initialized; otherwise the report is dropped. The callback is
    /// never invoked.
    /// </summary>
    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        if (SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.SetAchievement(achievementID);
            // During the Achievements startup replay IsInitialized is false, so achievements are
            // only set here and are committed together when Achievements calls Store.
            if (Achievements.IsInitialized)
            {
                Steamworks.SteamUserStats.StoreStats();
            }
        }
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        throw new NotImplementedException();
    }

    public void ShowAchievementsUI()
    {
        throw new NotImplementedException();
    }

    public void ShowLeaderboardUI()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Calls StoreStats without checking SteamManager.Initialized; Achievements calls it once,
    /// right after its startup replay.
    /// </summary>
    public void Store()
    {
        Steamworks.SteamUserStats.StoreStats();
    }
}
