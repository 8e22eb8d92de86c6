// Stand-in for the Unity engine's outside services: UnityEngine.Video (VideoPlayer: prepared a few frames
// after Prepare, then plays for a host-set span of unscaled time and raises loopPointReached), Analytics
// (CustomEvent, recorded for the host), SocialPlatforms (Social forwarding to the active ISocialPlatform,
// and the interfaces it needs) and U2D (SpriteShapeController).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        /// <summary>Host settings: how long every video plays, in unscaled seconds, and how many frames Prepare takes.</summary>
        public static float PlaySeconds = 2f;
        public static int PrepareFrames = 3;

        internal static readonly List<VideoPlayer> s_All = new List<VideoPlayer>();

        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        [NonSerialized] bool m_Prepared, m_Playing, m_PlayWhenPrepared;
        [NonSerialized] int m_PrepareLeft = -1;
        [NonSerialized] double m_Time;

        public VideoPlayer() { s_All.Add(this); }

        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool isPrepared { get { return m_Prepared; } }

        public void Prepare()
        {
            if (!m_Prepared && m_PrepareLeft < 0) m_PrepareLeft = PrepareFrames;
        }

        public void Play()
        {
            if (m_Prepared) m_Playing = true;
            else
            {
                m_PlayWhenPrepared = true;
                Prepare();
            }
        }

        void Raise(EventHandler handler)
        {
            try
            {
                handler?.Invoke(this);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        internal void Advance(float dt)
        {
            if (m_Destroyed || !enabled || !gameObject.m_Live) return;
            if (m_PrepareLeft > 0 && --m_PrepareLeft == 0)
            {
                m_PrepareLeft = -1;
                m_Prepared = true;
                m_Playing |= m_PlayWhenPrepared;
                m_PlayWhenPrepared = false;
            }
            else if (m_Playing && (m_Time += dt) >= PlaySeconds)
            {
                m_Time = isLooping ? m_Time - PlaySeconds : 0;
                m_Playing = isLooping;
                Raise(loopPointReached);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Host view: the name of every custom event sent since the last reset.</summary>
        public static readonly List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteShapeController : MonoBehaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    // The game names these only as types, in the members of ISocialPlatform that it implements.
    public interface IUserProfile { }
    public interface ILocalUser : IUserProfile { }
    public interface IAchievement { }
    public interface IAchievementDescription { }
    public interface IScore { }
    public interface ILeaderboard { }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        IAchievement CreateAchievement();
        ILeaderboard CreateLeaderboard();
        bool GetLoading(ILeaderboard board);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>Forwards to the active platform; with none installed (the default) reports go nowhere.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active?.ReportProgress(achievementID, progress, callback);
        }
    }

    internal static class ServiceHooks
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.FrameStartHooks += () =>
            {
                Video.VideoPlayer.s_All.RemoveAll(v => v.m_Destroyed);
                foreach (Video.VideoPlayer v in Video.VideoPlayer.s_All.ToArray()) v.Advance(Time.unscaledDeltaTime);
            };
            Engine.ResetHooks += () =>
            {
                Video.VideoPlayer.s_All.Clear();
                Video.VideoPlayer.PlaySeconds = 2f;
                Video.VideoPlayer.PrepareFrames = 3;
                Analytics.Analytics.Events.Clear();
                Social.Active = null;
            };
        }
    }
}
