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
        DataInterface_CS.SetInt("LastTrackID", 4);
        DataInterface_CS.Save();
        DataInterface_CS.Initialize();

        BootScene.RegisterBuildList();
        SceneManager.LoadScene((int)BuildScene.Boot);
        var video = Object.FindObjectOfType<MibenexAnimation_CS>();
        Engine.RunUntil(() => video.IsVideoPlayed);

        Assert.True(DataInterface_CS.IsReady);
        Assert.Equal(4, G.DataManager.LastTrackID);
        Assert.Equal((int)BuildScene.Boot, SceneManager.GetActiveScene().buildIndex);

        Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.Intro, 1f);
        Assert.NotNull(G.GameManager);
        Assert.NotNull(G.SFXManager);
    }

    [Fact]
    public void DataManager_ProgressWritesThroughCopiesAndCoinsReportChanges()
    {
        Boot();
        DataManager_CS dm = G.DataManager;
        int changedTrack = -1, changedCoins = -1;
        dm.OnCoinsChanged += (track, coins) => { changedTrack = track; changedCoins = coins; };

        TrackInfo copy = dm.tracksData[3];
        copy.LastDifficultyMode = 1;
        copy.BestDistance = 250;
        dm.Coins[3] += 40;
        dm.LastTrackID = 3;

        Assert.Equal(1, dm.tracksData[3].LastDifficultyMode);
        Assert.Equal(250, dm.tracksData[3].BestDistance);
        Assert.Equal(3, changedTrack);
        Assert.Equal(40, changedCoins);
        Assert.Equal(40, dm.SelectedTrackCoins);
        Assert.Equal(3, DataInterface_CS.GetInt("LastTrackID"));
        Assert.Equal("Track3_Normal", dm.tracksData[3].sceneNameNormal);

        ++dm.Engine[5];
        Assert.Equal(1, dm.carsData[5].Engine);
        Assert.True(DataManager_CS.GetPriceByLevel(1) > DataManager_CS.GetPriceByLevel(0));

        Assert.False(dm.GameCompleted);
        for (int i = 0; i < dm.tracksData.Length; i++)
        {
            TrackInfo track = dm.tracksData[i];
            track.Completed = true;
        }
        Assert.True(dm.GameCompleted);
    }

    [Fact]
    public void Achievements_ReplaySavedFlagsIntoSteamAtStartup()
    {
        Boot();
        TrackInfo track = G.DataManager.tracksData[2];
        track.Completed = true;
        foreach (DataManager_CS.SavedInts stat in new[] { G.DataManager.Engine, G.DataManager.Stability, G.DataManager.Wheels, G.DataManager.Traction })
        {
            stat[4] = 6;
        }
        G.DataManager.Wheels[7] = 6;
        Achievements.AirTimeUnlocked = true;
        DataInterface_CS.Save();
        Engine.Reset();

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

        G.RewiredManager.SetRumble(false);
        Assert.Equal(0f, InputHost.VibrationLevel(pad, 0));
        G.RewiredManager.Rumble(0.8f, 1f, 1);
        Assert.Equal(0f, InputHost.VibrationLevel(pad, 1));
        Assert.False(G.RewiredManager.CanRumble);
    }

    [Fact]
    public void Layout_SwitchesFromAToBAndBack()
    {
        Boot();
        int changes = 0;
        G.RewiredManager.OnLayoutChanged += () => changes++;
        Assert.Equal(Layout.LayoutA, G.RewiredManager.CurrentLayout);

        G.RewiredManager.ChangeLayout();
        Assert.Equal(Layout.LayoutB, G.RewiredManager.CurrentLayout);
        Assert.True(InputHost.IsLayoutEnabled(0, "Default", "LayoutB"));
        Assert.False(InputHost.IsLayoutEnabled(0, "Default", "LayoutA"));

        G.RewiredManager.ChangeLayout();
        Assert.Equal(Layout.LayoutA, G.RewiredManager.CurrentLayout);
        Assert.Equal(2, changes);
    }

    [Fact]
    public void LastControllerVersion_FollowsTheControllerLastUsed()
    {
        Boot();
        var seen = new System.Collections.Generic.List<ControllerVersion>();
        G.RewiredManager.OnLastControllerChanged += seen.Add;
        Joystick pad = InputHost.ConnectJoystick("Sony DualShock 4", 0, 1);
        InputHost.Assign(ReInput.controllers.Keyboard, 1);

        InputHost.Tap(1, "UISubmit", pad);
        Engine.Step();
        InputHost.Tap(1, "UISubmit", ReInput.controllers.Keyboard);
        Engine.Step();

        Assert.Equal(new[] { ControllerVersion.Ps4, ControllerVersion.Keyboard }, seen);
        Assert.Equal(ControllerVersion.Keyboard, G.RewiredManager.LastControllerVersion);
    }
}
