/*
 * Social platform implementation that mirrors Achievements_PS4_CS: ReportProgress silently accepts
 * reports, and each other ISocialPlatform member throws NotImplementedException. Those throwing
 * members exist only to satisfy the interface. Code that makes this Social.Active must limit
 * itself to reporting progress, and it cannot call Store, because this class has no such method.
 */
using System;
using UnityEngine.SocialPlatforms;

public class Achievements_XBOXONE_CS : ISocialPlatform
{
    /// <summary>
    /// Social.localUser reads this property from the active platform, so that call throws while
    /// this class is installed.
    /// </summary>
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
    /// Ignores its arguments and never invokes the callback, so reports made through
    /// Social.ReportProgress have no effect while this platform is active.
    /// </summary>
    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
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
}
