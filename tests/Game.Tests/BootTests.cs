/*
 * Runs the game's startup path against the engine and platform stubs and checks what reaches the
 * save, Steam stats, analytics and a connected controller. Each test boots the game, then advances
 * frames with Engine.RunUntil until the awaited condition holds. Where a test checks data after
 * Engine.Reset or a reload, it calls DataInterface_CS.Save first, because the saved data is what
 * the next startup reads.
 */
using System.Linq;
using Rewired;
using RewiredConsts;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void Boot_LoadsTheSaveAndPlaysTheVideoBeforeTheIntroScene()
    {
        // The value is saved before boot, so the later LastTrackID assertion can pass only if
        // startup reads it back from the save.
        DataInterface_CS.SetInt("LastTrackID", 4);
        DataInterface_CS.Save();
        DataInterface_CS.Initialize();

        BootScene.RegisterBuildList();
        SceneManager.LoadScene((int)BuildScene.Boot);
        var video = Object.FindObjectOfType<MibenexAnimation_CS>();
        Engine.RunUntil(() => video.IsVideoPlayed);

        Assert.True(DataInterface_CS.IsReady);
        Assert.Equal(4, G.DataManager.LastTrackID);
        // Boot is still expected to be the active scene once the video has played; the switch to
        // Intro is awaited only afterwards.
        Assert.Equal((int)BuildScene.Boot, SceneManager.GetActiveScene().buildIndex);

        Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.Intro, 1f);
        G.SFXManager.UI_Confirm();
        Assert.True(Played("_UI_Confirm"));
    }

    [Fact]
    public void Achievements_ReplaySavedFlagsIntoSteamAtStartup()
    {
        Boot();
        TrackInfo track = G.DataManager.tracksData[2];
        track.Completed = true;
        // Index 4 is raised to 6 in all four upgrade stats but index 7 only in Wheels, so
        // upgrade_4 should unlock and upgrade_7 should not. Only track 2 is completed, so neither
        // track_3 nor all_tracks_completed should appear.
        foreach (DataManager_CS.SavedInts stat in new[] { G.DataManager.Engine, G.DataManager.Stability, G.DataManager.Wheels, G.DataManager.Traction })
        {
            stat[4] = 6;
        }
        G.DataManager.Wheels[7] = 6;
        Achievements.AirTimeUnlocked = true;
        DataInterface_CS.Save();
        Engine.Reset();

        // This second boot after Engine.Reset is the startup whose replay into Steam the
        // assertions check.
        Boot();
        Engine.RunUntil(() => SteamUserStats.StoreCount > 0);

        Assert.Contains("track_2", SteamUserStats.Achievements);
        Assert.Contains("upgrade_4", SteamUserStats.Achievements);
        Assert.Contains("air_time", SteamUserStats.Achievements);
        Assert.DoesNotContain("upgrade_7", SteamUserStats.Achievements);
        Assert.DoesNotContain("track_3", SteamUserStats.Achievements);
        Assert.DoesNotContain("all_tracks_completed", SteamUserStats.Achievements);
    }

    [Fact]
    public void Analytics_SendsGameStartedAndEachLevelEventOncePerSave()
    {
        Boot();
        Assert.Contains("GameStarted_Steam", Analytics.Events);

        G.Analytics.EasyLevelStarted(3);
        // The same level event is sent twice here and once more after a save and reload, yet each
        // must be recorded only once.
        G.Analytics.EasyLevelStarted(3);
        G.Analytics.HardLevelCompleted(3);
        DataInterface_CS.Save();
        DataInterface_CS.Initialize();
        DataInterface_CS.Load();
        G.Analytics.EasyLevelStarted(3);

        Assert.Equal(1, Analytics.Events.Count(e => e == "EasyLevelStarted_3"));
        Assert.Equal(1, Analytics.Events.Count(e => e == "HardLevelCompleted_3"));
    }

    [Fact]
    public void Rumble_IsRefusedWhileVibrationIsOff()
    {
        Boot();
        Joystick pad = InputHost.ConnectJoystick("Xbox One Controller", 0, 1);

        G.RewiredManager.Rumble(0.5f, 1f);
        Assert.Equal(0.5f, InputHost.VibrationLevel(pad, 0));
        Assert.Equal(0.5f, InputHost.VibrationLevel(pad, 1));

        // Turning vibration off stops the motor that is already running, and the later request on
        // motor 1 is refused.
        G.RewiredManager.SetRumble(false);
        Assert.Equal(0f, InputHost.VibrationLevel(pad, 0));
        G.RewiredManager.Rumble(0.8f, 1f, 1);
        Assert.Equal(0f, InputHost.VibrationLevel(pad, 1));
        Assert.False(G.RewiredManager.CanRumble);
    }
}
