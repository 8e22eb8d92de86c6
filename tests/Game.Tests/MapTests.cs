/*
 * Drives the start menu's map, track panel and garage through simulated UI input, and checks what
 * the screens show and what is written to the save data. Most tests first write progress with a
 * fresh DataManager_CS and DataInterface_CS.Save, then open the map with ToStartUI and submits.
 * The cursor moves by direction taps, each followed by enough time to travel. The last tests boot
 * into scene loading with LoadingScene.Build as the loading scene and follow LoadLevel's progress,
 * scene activation and unloading.
 */
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : UITest
{
    /// <summary>A track's progress, written through to the save store.</summary>
    static TrackInfo Track(int id) { return new DataManager_CS().tracksData[id]; }

    /// <summary>The texts the info bar shows.</summary>
    static string Bar { get { return string.Join(" | ", Find<InfoBar_CS>().GetComponentsInChildren<Text>().Select(t => t.text)); } }

    static Vector3 At(string node) { return GameObject.Find(node).transform.position; }

    /// <summary>
    /// A cursor counts as on a node when within 0.01 units of it, as it must have finished moving.
    /// </summary>
    static bool CursorAt(string node) { return Vector3.Distance(Find<MapCursor_CS>().transform.position, At(node)) < 0.01f; }

    static void Cursor(string direction)
    {
        Tap("Cursor" + direction);
        // 0.6 s of game time is given for the cursor to travel one link.
        Engine.RunSeconds(0.6f);
    }

    [Fact]
    public void Map_CursorFollowsTheLinksWrapsOffScreenAndTheInfoBarShowsTheBestResult()
    {
        TrackInfo track = Track(0);
        track.BestDistance = 42;
        track = Track(1);
        track.Completed = true;
        // A best time of 75 seconds is expected on the bar as "01:15".
        track.BestTime = 75f;
        DataInterface_CS.Save();
        ToStartUI();
        Tap("UISubmit");
        // Coins are changed after entering the map; the reload at the end must find 9, so this
        // value reaches the save store during the test.
        G.DataManager.Coins[5] = 9;
        Submit();
        Engine.RunSeconds(0.8f);
        Assert.True(CursorAt("Track0"));
        Assert.Equal("HERO VS Boss 1 | BEST DISTANCE: 42 ft", Bar);

        Assert.Equal(NodeType.Intersection, GameObject.Find("OffScreen").GetComponent<MapNode_CS>().NodeType);
        Cursor("Right");
        Assert.True(CursorAt("Intersection"));
        // An intersection has no track, so the info bar is empty there.
        Assert.Equal("", Bar);
        Assert.True(Played("_UI_CarMoving"));
        Cursor("Up");
        Assert.True(CursorAt("Track1"));
        Assert.Equal("HERO VS Boss 2 | BEST TIME: 01:15", Bar);

        // Up from Track1 has no link: the cursor stays and the cancel sound plays.
        Cursor("Up");
        Assert.True(CursorAt("Track1"));
        Assert.True(Played("_UI_Cancel"));
        Cursor("Down");
        Tap("CursorRight");
        // Right from the intersection reaches Track2 by the wrap through the OffScreen node, which
        // is given up to two seconds.
        Engine.RunUntil(() => CursorAt("Track2"), 2f);
        Assert.Equal("HERO VS Boss 3 | BEST DISTANCE: 0 ft", Bar);

        DataInterface_CS.Initialize();
        DataInterface_CS.Load();
        Assert.Equal(9, G.DataManager.Coins[5]);
    }

    [Fact]
    public void TrackPanel_ShowsTheTrackAndHardOnACompletedTrackOpensTheGarage()
    {
        // LastTrackID 1 makes the map open with the cursor on Track1, so two submits open that
        // track's panel.
        DataInterface_CS.SetInt("LastTrackID", 1);
        TrackInfo track = Track(1);
        track.Completed = true;
        track.BestTime = 75f;
        DataInterface_CS.Save();
        ToStartUI();
        Tap("UISubmit");
        Submit();
        Submit();
        // The track with id 1 is shown as "City 2", with its best time and the defeated mark
        // because it is completed.
        Assert.Equal("City 2", GameObject.Find("City").GetComponent<Text>().text);
        Assert.Equal("01:15", GameObject.Find("Distance").GetComponent<Text>().text);
        Assert.True(GameObject.Find("TrackInfo").transform.Find("Infos/Defeated").gameObject.activeSelf);
        Assert.Equal("Race", Selected);
        // Waits for the city label's scale pulse to pass 1.01 before selecting.
        Engine.RunUntil(() => GameObject.Find("City").transform.localScale.y > 1.01f, 1f);

        Tap("UISubmit");
        Assert.Equal("Normal", Selected);
        Move(0, -1);
        Engine.RunSeconds(0.3f);
        Assert.Equal("Hard", Selected);
        Submit();
        Assert.Equal(PanelType.Cars, Panels.LastPanel);
        // Choosing Hard stores track 1, car 1 and difficulty 1, and records Hard as the track's
        // last mode.
        Assert.Equal((1, 1, 1), (G.DataManager.LastTrackID, G.DataManager.LastCarID, G.DataManager.Difficulty));
        Assert.Equal(1, G.DataManager.tracksData[1].LastDifficultyMode);
        Assert.Equal("Car 2", Find<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TrackPanel_RefusesHardOnATrackNotCompleted()
    {
        ToGarage(hard: true);
        // Hard on an uncompleted track is tinted (1, 0.2, 0), keeps the map panel, and selection
        // returns to Normal within 0.2 s.
        Assert.Equal(new Color(1f, 0.2f, 0f, 1f), GameObject.Find("Hard").GetComponentInChildren<Text>().color);
        Assert.Equal(PanelType.Map, Panels.LastPanel);
        Engine.RunSeconds(0.2f);
        Assert.Equal("Normal", Selected);

        Submit();
        Assert.Equal(PanelType.Cars, Panels.LastPanel);
        Assert.Equal(0, G.DataManager.Difficulty);
        Engine.RunSeconds(0.7f);
        // The track info panel is fully faded 0.7 s after the garage opens.
        Assert.Equal(0f, Alpha(Find<TrackInfoPanel_CS>()));
    }

    [Fact]
    public void GameCompleted_ShowsOncePerSaveWhenEveryTrackIsCompleted()
    {
        for (int i = 0; i < TracksData_CS.TRACKS; i++)
        {
            TrackInfo track = Track(i);
            track.Completed = true;
        }
        DataInterface_CS.Save();
        ToStartUI();
        Tap("UISubmit");
        Submit();
        var map = Find<MapController_CS>();
        Assert.True(map.IsShowingGameCompleted);
        Assert.Equal(1f, Alpha(Find<GameCompletedPanel_CS>()));
        Assert.False(map.IsOnFocus);
        // The shown flag is written to savedata.txt immediately, which is what limits the panel to
        // once per save.
        Assert.Contains("GameCompletedMessageShowed", File.ReadAllText(Path.Combine(SaveFolder, "savedata.txt")));
        Tap("Pausa");
        // Pause input is ignored while the panel is up.
        Assert.False(Find<PauseMenu_Start_CS>().IsOpen);

        Tap("UISubmit");
        Assert.False(map.IsShowingGameCompleted);
        Assert.True(map.IsOnFocus);
        Assert.Equal("Cursor", Selected);
        Submit("UICancel");
        // Leaving and re-entering the map must not show the panel again.
        Submit();
        Assert.False(map.IsShowingGameCompleted);
        Assert.True(map.IsOnFocus);
    }

    [Fact]
    public void Garage_UpgradeModeBuysAStatWithTheTracksCoinsAndReportsTheCarAchievement()
    {
        SaveCar0(engine: 6, stability: 6, wheels: 6, traction: 5, coins: 1000);
        ToGarage();
        Assert.Equal("1000", GameObject.Find("Coins").GetComponentInChildren<Text>().text);
        Tap("Upgrade");
        Assert.Equal("Engine", Selected);
        Assert.Equal("Upgrade", GameObject.Find("Confirm").GetComponentInChildren<Text>().text);

        // Three steps down from Engine select Traction.
        Move(0, -1, 3);
        Tap("UISubmit");
        Assert.Equal(6, G.DataManager.Traction[0]);
        // Raising traction from 5 to 6 costs 850: 1000 coins leave 150, and the next level is
        // priced at 1150.
        Assert.Equal(150, G.DataManager.Coins[0]);
        Assert.Equal("150", GameObject.Find("Coins").GetComponentInChildren<Text>().text);
        Assert.Equal("1150", GameObject.Find("Traction").transform.Find("Price").GetComponentInChildren<Text>().text);
        Assert.True(Played("kaChingSound"));
        Assert.Contains("upgrade_0", SteamUserStats.Achievements);

        Tap("UICancel");
        Assert.Equal("Cars", Selected);
        Assert.Equal("Play", GameObject.Find("Confirm").GetComponentInChildren<Text>().text);
        Submit("UICancel");
        Assert.Equal(PanelType.Map, Panels.LastPanel);
    }

    static void SaveCar0(int engine, int stability, int wheels, int traction, int coins)
    {
        // Writes through the same store as Track, at index 0, before the UI loads.
        var data = new DataManager_CS();
        (data.Engine[0], data.Stability[0], data.Wheels[0], data.Traction[0], data.Coins[0]) = (engine, stability, wheels, traction, coins);
        DataInterface_CS.Save();
    }

    [Fact]
    public void Garage_RefusesAPurchaseShortOfCoinsAndAnyPastLevel9()
    {
        SaveCar0(engine: 9, stability: 1, wheels: 0, traction: 0, coins: 3000);
        ToGarage();
        Tap("Upgrade");
        // Engine at 9 shows no price, and submitting changes neither the level nor the coins.
        Assert.False(GameObject.Find("Engine").transform.Find("Price").gameObject.activeSelf);
        Tap("UISubmit");
        Assert.Equal(9, G.DataManager.Engine[0]);
        Assert.Equal(3000, G.DataManager.Coins[0]);

        G.DataManager.Coins[0] = 120;
        Move(0, -1);
        Tap("UISubmit");
        Engine.RunSeconds(0.1f);
        Assert.Equal(1, G.DataManager.Stability[0]);
        Assert.Equal(120, G.DataManager.Coins[0]);
        // A purchase short of coins leaves level and coins unchanged, tints the coin and price
        // texts away from white, and plays no ka-ching.
        Assert.NotEqual(Color.white, GameObject.Find("Coins").GetComponentInChildren<Text>().color);
        Assert.NotEqual(Color.white, GameObject.Find("Stability").transform.Find("Price").GetComponentInChildren<Text>().color);
        Assert.False(Played("kaChingSound"));

        Tap("UICancel");
        Submit("UICancel");
        Cursor("Right");
        Cursor("Up");
        Submit();
        Tap("UISubmit");
        Submit();
        Assert.Equal(1, G.DataManager.LastTrackID);
        // After going to track 1 the engine price shows again, since the level 9 saved at index 0
        // does not apply there.
        Assert.True(GameObject.Find("Engine").transform.Find("Price").gameObject.activeSelf);
    }

    [Fact]
    public void BossCard_FollowsPlayInTheGarageThenTheHardSceneLoads()
    {
        TrackInfo track = Track(0);
        track.Completed = true;
        DataInterface_CS.Save();
        ToGarage(hard: true);
        Tap("UISubmit");
        // Play on Hard first shows the boss card, pauses the player UI and stops the music.
        Assert.False(G.PlayerUI.isPlaying);
        Assert.Equal(1f, Alpha(Find<BossPresentation_CS>()));
        Assert.Equal("Boss 1 is waiting!", GameObject.Find("Phrase").GetComponent<Text>().text);
        Assert.True(Played("bossPresentationSound"));
        Assert.False(G.MusicManager.GetComponent<AudioSource>().isPlaying);
        Engine.RunSeconds(0.6f);
        Assert.Equal(0f, Alpha(Find<CarsMenu_StartUI_CS>()));
        // 0.6 s later the car menu has faded and pad motor 0 is vibrating at 0.6.
        Assert.Equal(0.6f, Rewired.InputHost.VibrationLevel(Pad, 0));

        Engine.RunSeconds(2.3f);
        // At 2.9 s the start menu is still active; Track0_Hard then loads within ten seconds and
        // StartUI is unloaded.
        Assert.Equal("StartUI", SceneManager.GetActiveScene().name);
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Track0_Hard", 10f);
        Assert.False(SceneManager.GetSceneByBuildIndex((int)BuildScene.StartUI).isLoaded);
    }

    [Fact]
    public void LoadLevel_ShowsTheLoadingSceneUntilProgressReaches100ThenActivatesTheScene()
    {
        // Only the loading scene gets a builder; other scenes are booted without one.
        Boot(scene => scene == BuildScene.LoadingScene ? LoadingScene.Build : null);
        int loaded = 0;
        G.GameManager.OnSceneLoaded += () => loaded++;
        G.DataManager.Coins[5] = 9;
        G.GameManager.LoadLevel(BuildScene.Track4_Normal);
        Engine.RunUntil(() => Find<LoadingScreen_CS>() != null, 1f);
        var loading = Find<LoadingScreen_CS>();
        Assert.False(G.PlayerUI.isPlaying);

        Engine.RunUntil(() => !SceneManager.GetSceneByBuildIndex((int)BuildScene.Intro).isLoaded, 5f);
        // Coins set before LoadLevel are saved under "track_5_coins" once the Intro scene has
        // unloaded.
        Assert.Contains("track_5_coins", File.ReadAllText(Path.Combine(SaveFolder, "savedata.txt")));
        Engine.RunUntil(() => loading.CurrentProgress > 50f, 5f);
        // Past 50 percent the track is still not loaded, so progress must go from over 50 to
        // exactly 100 by the time it is.
        Assert.False(SceneManager.GetSceneByName("Track4_Normal").isLoaded);
        Assert.StartsWith("Loading ", GameObject.Find("Progress").GetComponent<TextMeshProUGUI>().text);
        Engine.RunUntil(() => SceneManager.GetSceneByName("Track4_Normal").isLoaded, 5f);
        Assert.Equal(100f, loading.CurrentProgress);

        // Scene activation is confirmed by the OnSceneLoaded event firing once, after which the
        // loading scene is unloaded and currentScene holds the track's build index.
        Engine.RunUntil(() => loaded == 1, 5f);
        Assert.Equal("Track4_Normal", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByBuildIndex((int)BuildScene.LoadingScene).isLoaded);
        Assert.Equal((int)BuildScene.Track4_Normal, G.GameManager.currentScene);
    }

    [Fact]
    public void LoadLevel_IgnoresALoadDuringALoadAndReloadsTheSameSceneFast()
    {
        Boot(scene => scene == BuildScene.LoadingScene ? LoadingScene.Build : null);
        float start = Time.unscaledTime;
        G.GameManager.LoadLevel("Track4_Normal");
        Engine.Step();
        // A second LoadLevel one step into the first is ignored, so Track5_Normal never loads.
        G.GameManager.LoadLevel("Track5_Normal");
        Engine.RunUntil(() => !G.GameManager.IsLoading, 10f);
        float first = Time.unscaledTime - start;
        Assert.Equal("Track4_Normal", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Track5_Normal").isLoaded);

        start = Time.unscaledTime;
        G.GameManager.LoadLevel("Track4_Normal");
        Engine.RunUntil(() => Find<LoadingScreen_CS>() != null, 1f);
        TextMeshProUGUI text = GameObject.Find("Progress").GetComponent<TextMeshProUGUI>();
        Engine.RunUntil(() => !G.GameManager.IsLoading, 10f);
        Assert.Equal("Track4_Normal", SceneManager.GetActiveScene().name);
        Assert.Equal("", text.text);
        // Reloading the scene already active leaves the progress text empty and finishes at least
        // half a second faster than the first load.
        Assert.True(Time.unscaledTime - start < first - 0.5f);
    }
}
