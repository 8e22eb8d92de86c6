/*
 * Plays a track scene through simulated input and frames. It checks start timing, pause, finish,
 * destruction, records, tricks, menus and the loss of a controller. GC is the current
 * GameControl_CS, and it becomes a new instance whenever the track reloads. StartRace can take a
 * callback that presets saved track data, which the race then shows. Expected figures follow
 * RaceScene: the finish is at x 300, and the waypoints are at 50 (20 coins) and 150 (30 coins).
 * Results are read from saved track data, Steam achievements, analytics events and played clips.
 */
using System.Linq;
using Rewired;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RaceControlTests : RaceTest
{
    [Fact]
    public void RaceStart_ShowsTheControlsAtTheFirstGameThenCountsDownToGo()
    {
        // On the first game the controls panel opens before the race, with time stopped. Its
        // background still reaches full alpha within 3 seconds, so that fade runs while
        // Time.timeScale is 0.
        LoadRace(firstGame: true);
        ShowsPanel(PanelType.Controls_Start);
        Assert.True(GC.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Played("Himalaya"));
        Assert.Contains("EasyLevelStarted_0", Analytics.Events);
        Engine.RunSeconds(3f);
        Assert.Equal(1f, Object.FindObjectOfType<ControlsMenu_InGame_Start_CS>().transform.Find("Background").GetComponent<Image>().color.a, 3);

        // Pressing submit starts the countdown, and the timer reads 00:00 through it and at GO.
        // Only at GO do the bomb ticking, the race time scale, gameplay input and the HUD start,
        // and the first-game flag is cleared.
        Press("UISubmit");
        Engine.RunSeconds(1.5f);
        Assert.Equal("00:00", Find<TextMeshProUGUI>("Timer/Text").text);
        Engine.RunUntil(() => GC.IsStarted, 10f);
        Engine.Step();

        Assert.Equal("GO!!!", Find<TextMeshProUGUI>("CountDown/Text").text);
        Assert.Equal("00:00", Find<TextMeshProUGUI>("Timer/Text").text);
        Assert.True(Find<AudioSource>("Car/Bomb").isPlaying);
        Assert.True(Played("countdownClip") && Played("countdownGoClip"));
        Assert.Equal(G.TIME_SCALE, Time.timeScale);
        Assert.True(G.Player.isPlaying);
        Assert.Equal(PanelType.HUD, Panels.LastPanel);
        Assert.False(G.GuiManager.MustShowControlsAtFirstGame);
    }

    [Fact]
    public void Pause_StopsTimeAndSoundsUntilResume()
    {
        StartRace();
        AudioSource ticking = Find<AudioSource>("Car/Bomb");
        // Pause sets time to 0, enables the music's low-pass filter and stops the bomb ticking.
        // Pressing submit on the default Resume restores all three.
        InputHost.Tap(1, "Pausa");
        Engine.Step();

        Assert.True(GC.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(G.MusicManager.GetComponent<AudioLowPassFilter>().enabled);
        Assert.True(Played("pauseSound"));
        ShowsPanel(PanelType.Pause);
        Assert.False(ticking.isPlaying);

        Press("UISubmit");
        Assert.False(GC.IsPaused);
        Assert.True(ticking.isPlaying);
        Assert.Equal(G.TIME_SCALE, Time.timeScale);
        Assert.False(G.MusicManager.GetComponent<AudioLowPassFilter>().enabled);
        Assert.Equal(PanelType.HUD, Panels.LastPanel);
    }

    [Fact]
    public void Finish_SavesTheTrackAndShowsTheResults()
    {
        StartRace();
        // The car is placed at 120, past the first waypoint, and given throttle. Crossing the
        // finish freezes its speed.
        Car.transform.position = new Vector3(120f, 1.5f, 0f);
        Engine.RunSeconds(1f);
        InputHost.SetAxis(0, "Move", 1f);
        Engine.RunFrames(3);
        Physics2D.TriggerEnter(Car.GetComponent<Collider2D>(), GameObject.FindWithTag("Finish").GetComponent<Collider2D>());
        float speed = Car.GetSpeed();
        Engine.RunSeconds(0.5f);
        Assert.Equal(speed, Car.GetSpeed());

        Assert.True(GC.IsGameEnded && GC.IsShowingFinish && !GC.IsDestroyed);
        // The best distance is 120, from the car's x. The best time is about 1 second, from the
        // run before the finish. The 20 coins come from the waypoint at 50.
        TrackInfo track = G.DataManager.tracksData[0];
        Assert.True(track.Completed);
        Assert.Equal(120, track.BestDistance);
        Assert.InRange(track.BestTime, 0.9f, 1.1f);
        Assert.Contains("track_0", SteamUserStats.Achievements);
        Assert.Contains("EasyLevelCompleted_0", Analytics.Events);
        Assert.True(Played("fanfareSound"));
        Assert.False(Find<AudioSource>("Car/Bomb").isPlaying);

        ShowsPanel(PanelType.Finish);
        Assert.Equal("Congratulation", Find<TextMeshProUGUI>("Finish/Title").text);
        Assert.Equal("120 ft", Find<Text>("Finish/Distance").text);
        Assert.Equal("20", Find<Text>("Finish/Money").text);
        Assert.Equal("Home", Find<Text>("Finish/Retry/Label").text);
        Assert.Equal(20, G.DataManager.Coins[0]);
    }

    [Fact]
    public void Destruction_EndsInGameOverAndRetryReloadsTheTrack()
    {
        StartRace();
        // At x 80 the bomb destroys the car: CarControl is gone and the explosion child is active,
        // since GameObject.Find only finds active objects. 80 is saved as the best distance
        // without completing the track.
        Car.transform.position = new Vector3(80f, 1.5f, 0f);
        Engine.Step();
        GameControl_CS first = GC;
        GameObject.Find("GameControl").SendMessage("DestroyFromBomb");
        Engine.Step();

        Assert.True(first.IsDestroyed && first.IsGameEnded);
        Assert.Null(Object.FindObjectOfType<CarControl>());
        Assert.NotNull(GameObject.Find("Car/Explosion"));
        Assert.True(Played("explosion") && Played("gameOverSound"));
        Assert.Equal(80, G.DataManager.tracksData[0].BestDistance);
        Assert.False(G.DataManager.tracksData[0].Completed);

        ShowsPanel(PanelType.Finish);
        Assert.Equal("Game Over", Find<TextMeshProUGUI>("Finish/Title").text);
        // Retry on game over reloads Track0_Normal with a new GameControl_CS that has not ended.
        Press("UISubmit");
        Engine.RunUntil(() => GC != null && GC != first);
        Assert.False(GC.IsGameEnded);
        Assert.Equal("Track0_Normal", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameOver_UpgradeOpensTheGarageAndReturnsToTheResults()
    {
        StartRace();
        // With 500 coins, Upgrade opens the garage on Engine. Buying level 1 costs
        // GetPriceByLevel(0), and cancelling returns to the results with Retry selected.
        G.DataManager.Coins[0] = 500;
        GC.DestroyFromBomb();
        ShowsPanel(PanelType.Finish);

        Press("Upgrade");
        ShowsPanel(PanelType.Cars);
        Assert.Equal("Engine", Selected.name);
        Press("UISubmit");
        Assert.Equal(1, G.DataManager.Engine[0]);
        Assert.Equal(500 - DataManager_CS.GetPriceByLevel(0), G.DataManager.Coins[0]);

        Press("UICancel");
        ShowsPanel(PanelType.Finish);
        Assert.Equal("Retry", Selected.name);
    }

    [Fact]
    public void PauseMenu_RetryReloadsTheTrackAndExitGoesBackToTheStartUI()
    {
        StartRace();
        GameControl_CS first = GC;
        // Pause is reopened for each choice, and moves down walk from Resume to it. Retry waits
        // for a new started GameControl_CS, so Exit is chosen from a live reloaded race.
        foreach (string choice in new[] { "Retry", "Exit" })
        {
            InputHost.Tap(1, "Pausa");
            Engine.Step();
            ShowsPanel(PanelType.Pause);
            while (Selected.name != choice) Press("UIVertical", -1f);
            Press("UISubmit");
            if (choice == "Retry") Engine.RunUntil(() => GC != null && GC != first && GC.IsStarted);
        }
        // Exit returns to StartUI with no GameControl left and the time scale back at 1.
        Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.StartUI);
        Assert.Null(G.GameControl);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Distance_PassingTheBestShowsOneRecordAndAWaypointCountsUpItsCoins()
    {
        StartRace(() =>
        {
            TrackInfo track = G.DataManager.tracksData[0];
            // A preset best of 40 places the Best marker at 40 / 300 ≈ 0.133 of the bar.
            track.BestDistance = 40;
        });
        var record = Find<CentralMessage>("NewRecord");
        var hudCoins = Find<TextMeshProUGUI>("Coins/Value");

        Assert.Equal(40f / RaceScene.FinishX, Find<RectTransform>("ProgressBar/Best").anchorMin.x, 3);
        // Passing 45 shows the record message once. After it hides, reaching 46 does not show it
        // again.
        GC.SetDinstance(45);
        Engine.Step();
        Assert.True(record.IsShowing);
        Engine.RunUntil(() => !record.IsShowing, 10f);
        GC.SetDinstance(46);
        Engine.Step();
        Assert.False(record.IsShowing);

        // Reaching 50 adds the waypoint's 20 coins to saved data at once. The HUD counts up from 3
        // to 20 over 1.5 seconds, and the waypoint marker moves to the next one at 150 / 300 =
        // 0.5.
        GC.SetDinstance(50);
        Engine.Step();
        Assert.Equal(20, G.DataManager.Coins[0]);
        Assert.Equal("3", hudCoins.text);
        Engine.RunSeconds(1.5f);
        Assert.Equal("20", hudCoins.text);
        Assert.True(Find<CentralMessage>("Messages/Waypoint").IsShowing);
        Assert.Equal(150f / RaceScene.FinishX, Find<RectTransform>("ProgressBar/Waypoint").anchorMin.x, 3);
    }

    [Fact]
    public void Destruction_CountsOnceAndAFinishAfterItIsIgnored()
    {
        StartRace();
        // A second destruction and a later finish are ignored. The test expects one explosion
        // clip, no completion and a Game Over title.
        GC.DestroyFromBomb();
        GC.DestroyFromBomb();
        Physics2D.TriggerEnter(Car.GetComponent<Collider2D>(), GameObject.FindWithTag("Finish").GetComponent<Collider2D>());

        Assert.Equal(1, AudioSource.Played.Count(c => c.name == "explosion"));
        Assert.True(GC.IsDestroyed);
        Assert.False(G.DataManager.tracksData[0].Completed);
        ShowsPanel(PanelType.Finish);
        Assert.Equal("Game Over", Find<TextMeshProUGUI>("Finish/Title").text);
    }

    [Fact]
    public void Finish_OnlyRaisesTheBestValuesAndTheLastTrackCompletesTheGame()
    {
        StartRace(() =>
        {
            // Every other track is marked completed, so finishing track 0 completes the game. Its
            // presets of 250 and 0.5 stay, because this run covers less distance and takes longer.
            for (int i = 1; i < G.DataManager.tracksData.Length; i++)
            {
                TrackInfo other = G.DataManager.tracksData[i];
                other.Completed = true;
            }
            TrackInfo track = G.DataManager.tracksData[0];
            track.BestDistance = 250;
            track.BestTime = 0.5f;
        });
        Engine.RunSeconds(1f);
        GC.Finished();

        Assert.Equal(250, G.DataManager.tracksData[0].BestDistance);
        Assert.Equal(0.5f, G.DataManager.tracksData[0].BestTime);
        Assert.Contains("all_tracks_completed", SteamUserStats.Achievements);
        Assert.Contains("GameCompleted", Analytics.Events);
    }

    [Fact]
    public void Pause_IsIgnoredBeforeGoAndAfterTheEnd()
    {
        LoadRace();
        // During the countdown the UI input is on and gameplay input is off, and pause is refused.
        // After Finished, neither Pausa nor a direct Pause(true) stops the race time scale.
        Engine.RunUntil(() => G.PlayerUI.isPlaying && !G.Player.isPlaying);
        InputHost.Tap(1, "Pausa");
        Engine.Step();
        Assert.False(GC.IsPaused);

        Engine.RunUntil(() => GC.IsStarted);
        GC.Finished();
        InputHost.Tap(1, "Pausa");
        Engine.Step();
        GC.Pause(true);
        Assert.False(GC.IsPaused);
        Assert.Equal(G.TIME_SCALE, Time.timeScale);
    }

    [Fact]
    public void Tricks_ShowTheirMessagesUnlockTheirAchievementsAndAddUpInTheResults()
    {
        StartRace();
        // With the car off the ground and full Turn input, the car spins until the front flip
        // unlocks. Landing reports the flip and the air time. The finish stats then show 1 front
        // flip, 0 back flips and an air time of 1.
        Ground(false);
        InputHost.SetAxis(0, "Turn", 1f);
        Engine.RunUntil(() => Achievements.FrontflipsUnlocked, 5f);
        InputHost.SetAxis(0, "Turn", 0f);
        Ground(true);
        Engine.Step();

        Assert.Contains("frontflip", SteamUserStats.Achievements);
        Assert.Contains("air_time", SteamUserStats.Achievements);
        Assert.DoesNotContain("backflip", SteamUserStats.Achievements);
        Assert.Equal("x1", Find<TextMeshProUGUI>("FrontFlips(Clone)/Value").text);
        Assert.InRange(float.Parse(Find<TextMeshProUGUI>("AirTime(Clone)/Value").text), 0.5f, 2f);
        GC.Finished();
        ShowsPanel(PanelType.Finish);
        Assert.Equal("1", Find<Text>("Finish/FrontFlips").text);
        Assert.Equal("0", Find<Text>("Finish/BackFlips").text);
        Assert.Equal("1", Find<Text>("Finish/AirTime").text);
    }

    [Fact]
    public void Options_FromThePauseMenuStopTheGameSoundsAndLeadToControlsAndCredits()
    {
        StartRace();
        // A sound element created in the test takes the SFX volume of 0.5. Pause stops it, and
        // opening Options from pause with two moves down destroys it.
        var hum = new GameObject("Hum", typeof(SFX_Element_CS)).GetComponent<SFX_Element_CS>();
        AudioSource source = hum.GetComponent<AudioSource>();
        source.clip = AudioClip.Create("Hum", 60f);
        hum.Play();
        G.SFXManager.Volume = 0.5f;
        Assert.Equal(0.5f, source.volume);

        InputHost.Tap(1, "Pausa");
        Engine.Step();
        Assert.False(source.isPlaying);
        ShowsPanel(PanelType.Pause);
        Press("UIVertical", -1f);
        Press("UIVertical", -1f);
        Press("UISubmit");
        ShowsPanel(PanelType.Options);
        Assert.True(hum == null);
        Assert.False(source.isPlaying);

        // Controls and Credits each open from Options and return there with their own entry
        // reselected. Cancelling Options goes back to a Pause menu that is still paused.
        foreach (string link in new[] { "Controls", "Credits" })
        {
            while (Selected.name != link) Press("UIVertical", -1f);
            Press("UISubmit");
            ShowsPanel((PanelType)System.Enum.Parse(typeof(PanelType), link));
            Press("UICancel");
            ShowsPanel(PanelType.Options);
            Assert.Equal(link, Selected.name);
        }
        Press("UICancel");
        ShowsPanel(PanelType.Pause);
        Assert.True(GC.IsPaused);
    }

    [Fact]
    public void MissingController_PausesTheRaceUnderTheNoticeUntilAControllerIsBack()
    {
        StartRace();
        Joystick pad = InputHost.ConnectJoystick("Xbox One Controller", 0, 1);
        var notice = Find<CanvasGroup>("NoController");
        Assert.Equal(0f, notice.alpha);
        // The new pad drives Move before it is unplugged.
        InputHost.SetAxis(0, "Move", 1f);
        Engine.Step();

        // Losing the pad pauses the race under the notice. Within a second the notice is fully
        // visible with its panel at y 200, fuel stops changing, Pause is the last panel and Move
        // reads 0.
        InputHost.Disconnect(pad);
        float fuel = GC.Fuel;
        Engine.RunSeconds(1f);
        Assert.Equal(1f, notice.alpha);
        Assert.Equal(200f, Find<RectTransform>("NoController/Panel").anchoredPosition.y);
        Assert.True(GC.IsPaused);
        Assert.Equal(fuel, GC.Fuel);
        Assert.Equal(PanelType.Pause, Panels.LastPanel);
        Assert.Equal(0f, G.Player.GetAxis("Move"));

        // Reconnecting hides the notice, but the race stays paused until the player presses
        // submit.
        InputHost.ConnectJoystick("Xbox One Controller", 0, 1);
        Engine.RunSeconds(1f);
        Assert.Equal(0f, notice.alpha);
        Press("UISubmit");
        Assert.False(GC.IsPaused);
    }
}
