/*
 * Drives the start-screen flow end to end through simulated input and frames. It covers the intro
 * comic, menu music, the start menu, pause in the garage, options, controls, credits, controller
 * notices and the panel controller's own rules. Each test boots the scenes or jumps ahead with
 * ToStartUI, ToGarage or ToOptions. It then alternates Tap, Submit and Move with Engine time
 * steps, and checks the selected button, the last panel, alpha values, played clips and saved
 * data. Settings go through DataInterface_CS, so a test can save, reset the engine, boot again and
 * read them back.
 */
using System;
using Rewired;
using RewiredConsts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Parts;

public class MenuTests : UITest
{
    [Fact]
    public void Intro_PlaysTheComicWithItsMusicThenAPressAfterThePromptOpensTheStartUI()
    {
        Boot(Scenes);
        // The prompt is captured before any input, so the same Text can be checked while hidden
        // and again once it shows.
        Text prompt = GameObject.Find("PressAnyButton").GetComponent<Text>();
        Engine.RunSeconds(1.5f);
        Assert.True(Played("Intro0"));
        // A press on the first page hides the prompt, and it shows again within 1.1 seconds. The
        // next page then plays within 8 seconds while Intro is still the active scene.
        Tap("UISubmit");
        Assert.False(prompt.enabled);

        Engine.RunSeconds(1.1f);
        Assert.True(prompt.enabled);
        Engine.RunUntil(() => Played("Intro1"), 8f);
        Assert.Equal((int)BuildScene.Intro, SceneManager.GetActiveScene().buildIndex);

        // A second press leaves the comic: Intro unloads, StartUI becomes active and GameManager's
        // currentScene is 2. The last page, Intro2, is never reached.
        Tap("UISubmit");
        Engine.RunUntil(() => !SceneManager.GetSceneByBuildIndex((int)BuildScene.Intro).isLoaded, 5f);
        Assert.Equal((int)BuildScene.StartUI, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, G.GameManager.currentScene);
        Assert.NotNull(Find<StartUI_Controller_CS>());
        Assert.False(Played("Intro2"));
    }

    [Fact]
    public void Music_PlaysTheMenuAtTheSavedVolumeAndCrossfadesToATrack()
    {
        // The music volume of 0.5 is saved before the start UI loads, so the menu track comes up
        // at 0.5 × 0.7 = 0.35.
        DataInterface_CS.SetFloat("Music_Volume", 0.5f);
        DataInterface_CS.Save();
        ToStartUI();
        AudioSource music = G.MusicManager.GetComponent<AudioSource>();
        Assert.Equal("Menu", music.clip.name);
        Assert.Equal(0.35f, music.volume, 3);
        Engine.RunSeconds(2f);
        Assert.True(music.isPlaying);

        // PlayMusic(0) fades the menu out before swapping clips. Half a second in, the clip is
        // still Menu at a volume between 0.01 and 0.3. After 1.1 seconds Himalaya plays, and a
        // second later it is at 0.3.
        G.MusicManager.PlayMusic(0);
        Engine.RunSeconds(0.5f);
        Assert.Equal("Menu", music.clip.name);
        Assert.InRange(music.volume, 0.01f, 0.3f);
        Engine.RunSeconds(0.6f);
        Assert.Equal("Himalaya", music.clip.name);
        Engine.RunSeconds(1f);
        Assert.Equal(0.3f, music.volume, 3);

        // Switching tracks restarts playback from 0, so the position of 5 set here is not carried
        // into the new track.
        music.time = 5f;
        G.MusicManager.PlayMusic(1);
        Assert.Equal(0f, music.time);

        // After GameOver and a new track, setting Volume to 1 gives a source volume of 0.7. After
        // StopMusic, asking for the same track again must start it playing.
        G.SFXManager.GameOver();
        G.MusicManager.PlayMusic(2);
        Engine.RunSeconds(2.2f);
        G.MusicManager.Volume = 1f;
        Assert.Equal(0.7f, music.volume, 3);
        G.MusicManager.StopMusic();
        G.MusicManager.PlayMusic(2);
        Engine.Step();
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void StartMenu_PressToStartThenOptionsPlayAndExit()
    {
        ToStartUI();
        var menu = Find<StartMenu_CS>();
        // The start screen opens in the press-to-start state with PressStart selected. One press
        // reveals the menu with Play selected.
        Assert.True(menu.IsShowingPressToStart);
        Assert.Equal("PressStart", Selected);
        Tap("UISubmit");
        Assert.False(menu.IsShowingPressToStart);
        Assert.Equal("Play", Selected);

        // The moves in this test show the menu order Play, Options, Exit. Moving down from Play
        // reaches Options and plays the navigation sound.
        Move(0, -1);
        Assert.Equal("Options", Selected);
        Assert.True(Played("_UI_Navigation"));
        Tap("UISubmit");
        // UI input is off during the panel change. Once it settles, Options is fully visible with
        // SFX selected, and the drop sound follows within 0.3 seconds.
        Assert.False(G.PlayerUI.isPlaying);
        Settle();
        Assert.Equal(PanelType.Options, Panels.LastPanel);
        Assert.Equal(1f, Alpha(Find<OptionMenu_Start_CS>()));
        Assert.Equal("SFX", Selected);
        Engine.RunSeconds(0.3f);
        Assert.True(Played("_UI_Drop"));

        // Backing out of Options returns to the start menu with Options still selected. One move
        // up then reaches Play, which opens the map and leaves Options at alpha 0.
        Submit("UICancel");
        Assert.Equal(PanelType.StartMenu, Panels.LastPanel);
        Assert.True(Played("_UI_Cancel"));
        Assert.Equal("Options", Selected);
        Move(0, 1);
        Submit();
        Assert.Equal(PanelType.Map, Panels.LastPanel);
        Assert.True(Find<MapController_CS>().IsOnFocus);
        Assert.Equal(0f, Alpha(Find<OptionMenu_Start_CS>()));

        Submit("UICancel");
        Assert.Equal(PanelType.StartMenu, Panels.LastPanel);
        // After returning from the map, two moves down reach Exit, and its press requests quit.
        Move(0, -1, 2);
        Tap("UISubmit");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void Pause_InTheGarageResumesToTheEarlierSelectionOpensOptionsAndGoesToTheStartScreen()
    {
        ToGarage();
        var pause = Find<PauseMenu_Start_CS>();
        // Pausing in the garage selects Resume and takes focus from the cars menu. Resuming hands
        // both the focus and the Cars selection back.
        Submit("Pausa");
        Assert.True(pause.IsOpen);
        Assert.Equal("Resume", Selected);
        Assert.False(Find<CarsMenu_StartUI_CS>().IsOnFocus);
        Submit();
        Assert.False(pause.IsOpen);
        Assert.Equal("Cars", Selected);
        Assert.True(Find<CarsMenu_StartUI_CS>().IsOnFocus);

        Submit("Pausa");
        // In the pause menu, one move down reaches Options and two reach the start screen.
        // Cancelling Options returns to Cars, not to the pause menu.
        Move(0, -1);
        Submit();
        Assert.Equal(PanelType.Options, Panels.LastPanel);
        Submit("UICancel");
        Assert.Equal(PanelType.Cars, Panels.LastPanel);

        Submit("Pausa");
        Move(0, -1, 2);
        Submit();
        Assert.Equal(PanelType.StartMenu, Panels.LastPanel);
        Assert.False(pause.IsOpen);
    }

    [Fact]
    public void Options_SlidersSetVolumesSavedOnQuitForTheNextBootAndVibrationToggles()
    {
        ToOptions();

        // Each horizontal move steps a slider by 0.1. SFX goes from 1 to 0.9 on both the manager
        // and its source, and two steps on Music give a saved 0.8, heard at 0.8 × 0.7.
        Move(-1, 0);
        Assert.Equal(0.9f, G.SFXManager.Volume, 3);
        Assert.Equal(0.9f, G.SFXManager.GetComponent<AudioSource>().volume, 3);
        Assert.True(Played("_UI_Confirm"));
        Move(0, -1);
        Move(-1, 0, 2);
        Assert.Equal(0.8f, DataInterface_CS.GetFloat("Music_Volume"), 3);
        Assert.Equal(0.8f * 0.7f, G.MusicManager.GetComponent<AudioSource>().volume, 3);

        // Vibration sits below Music. Each press flips CanRumble and switches the label between ON
        // and OFF.
        Move(0, -1);
        Text label = GameObject.Find("Vibration").GetComponentInChildren<Text>();
        Assert.Equal("Vibration : ON", label.text);
        Tap("UISubmit");
        Assert.False(G.RewiredManager.CanRumble);
        Assert.Equal("Vibration : OFF", label.text);
        Tap("UISubmit");
        Assert.True(G.RewiredManager.CanRumble);

        // Quitting from the start menu saves the settings. After Engine.Reset and Initialize, a
        // fresh boot restores 0.9 and 0.8 × 0.7.
        Submit("UICancel");
        Assert.Equal(PanelType.StartMenu, Panels.LastPanel);
        Move(0, -1);
        Tap("UISubmit");
        Assert.True(Application.QuitRequested);

        Engine.Reset();
        DataInterface_CS.Initialize();
        Boot();
        Assert.Equal(0.9f, G.SFXManager.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.8f * 0.7f, G.MusicManager.GetComponent<AudioSource>().volume, 3);
    }

    [Fact]
    public void Controls_ShowTheMapOfTheControllerAndSwitchLayout()
    {
        ToOptions();
        // Three moves down from SFX reach Controls, past Music and Vibration.
        Move(0, -1, 3);
        Submit();
        Assert.Equal(PanelType.Controls, Panels.LastPanel);
        GameObject xbox = GameObject.Find("Xbox");
        // On the Xbox map, child 1 shows the first layout and child 2 the second. Upgrade switches
        // to LayoutB: the title then reads Configuration 2 and the Config button offers
        // Configuration 1.
        Assert.True(xbox.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(xbox.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal("Configuration 1", GameObject.Find("Configuration").GetComponent<Text>().text);

        Tap("Upgrade");
        Assert.Equal(Layout.LayoutB, G.RewiredManager.CurrentLayout);
        Assert.True(xbox.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal("Configuration 2", GameObject.Find("Configuration").GetComponent<Text>().text);
        Assert.Equal("Configuration 1", GameObject.Find("Config").GetComponentInChildren<Text>().text);

        // A DualShock 4 used by player 1 hides the Xbox map and shows the Ps4 map, still on the
        // second layout.
        InputHost.Tap(1, "UISubmit", InputHost.ConnectJoystick("Sony DualShock 4", 1));
        Engine.Step();
        Assert.False(xbox.activeSelf);
        Assert.True(GameObject.Find("Ps4").transform.GetChild(2).gameObject.activeSelf);

        Submit("UICancel");
        Assert.Equal(PanelType.Options, Panels.LastPanel);
        Assert.Equal("Controls", Selected);
    }

    [Fact]
    public void Credits_PulseTheRolesAndBackReturnsToOptions()
    {
        ToOptions();
        // Four moves down from SFX reach Credits. The Code role must pulse past a scale of 1.02
        // within a second.
        Move(0, -1, 4);
        Submit();
        Assert.Equal(PanelType.Credits, Panels.LastPanel);
        Transform role = GameObject.Find("Code").transform;
        Engine.RunUntil(() => role.localScale.x > 1.02f, 1f);

        Submit("UICancel");
        Assert.Equal(PanelType.Options, Panels.LastPanel);
        Assert.Equal("Credits", Selected);
    }

    [Fact]
    public void Notices_NoControllerFollowsTheDrivingPadAndNoUserContinuesToTheMenu()
    {
        ToStartUI();
        var notice = Find<NoControllerPanel_CS>();
        var menu = Find<StartMenu_CS>();
        // The no-user panel is shown directly. Continue hides it and skips press-to-start, landing
        // on Play.
        Find<StartUI_Controller_CS>().ShowNoUserPanel();
        Assert.Equal(1f, Alpha(Find<XboxNoUserPanel>()));
        Assert.Equal("Continue", Selected);
        Tap("UISubmit");
        Assert.Equal(0f, Alpha(Find<XboxNoUserPanel>()));
        Assert.False(menu.IsShowingPressToStart);
        Assert.Equal("Play", Selected);

        // Losing Pad opens the notice, whose Notice rect reaches y 200 within 0.7 seconds.
        // Reconnecting closes it and fades it to 0 within 0.4 seconds. Pad is reassigned so later
        // code uses the new joystick.
        InputHost.Disconnect(Pad);
        Assert.True(notice.IsOpen);
        Engine.RunSeconds(0.7f);
        Assert.Equal(200f, ((RectTransform)notice.transform.parent.Find("Notice")).anchoredPosition.y, 1);
        Pad = InputHost.ConnectJoystick("Xbox One Controller", 0, 1);
        Assert.False(notice.IsOpen);
        Engine.RunSeconds(0.4f);
        Assert.Equal(0f, Alpha(notice));
    }

    [Fact]
    public void Notices_NoControllerIsSuppressedWhilePressToStartShows()
    {
        ToStartUI();
        // While press-to-start still shows, a disconnect leaves the notice closed and invisible.
        InputHost.Disconnect(Pad);
        Engine.Step();
        Assert.False(Find<NoControllerPanel_CS>().IsOpen);
        Assert.Equal(0f, Alpha(Find<NoControllerPanel_CS>()));
    }

    [Fact]
    public void Panels_ATypeHeldByTwoPanelsThrows()
    {
        Boot();
        // Two panels declaring the same PanelType under one canvas make PanelsController_CS throw
        // ArgumentException when it is added. Each type may belong to one panel only.
        GameObject root = Node("UI", null, typeof(Canvas));
        Panel<Credits_Start_CS>(root, PanelType.Credits);
        Panel<Credits_Start_CS>(root, PanelType.Credits);
        Assert.Throws<ArgumentException>(() => root.AddComponent<PanelsController_CS>());
    }

    [Fact]
    public void Panels_APanelThatNeverGetsReadyKeepsInputOff()
    {
        ToStartUI();
        // The two presses go from press-to-start to Play and into the map. Disabling the start
        // menu during that change leaves it unfinished: after 3 seconds Map is the last panel,
        // ChangingMenu is still true and UI input stays off.
        Tap("UISubmit");
        Tap("UISubmit");
        Find<StartMenu_CS>().gameObject.SetActive(false);
        Engine.RunSeconds(3f);
        Assert.Equal(PanelType.Map, Panels.LastPanel);
        Assert.False(G.PlayerUI.isPlaying);
        Assert.True(Panels.ChangingMenu);
    }

    [Fact]
    public void Pause_IsRefusedFromAKeyboardAndOutsideTheMapAndGarage()
    {
        ToStartUI();
        Tap("UISubmit");
        // On the start menu, Pausa is ignored.
        Tap("Pausa");
        Assert.False(Find<PauseMenu_Start_CS>().IsOpen);

        // On the map, pause from a keyboard assigned to player 1 is refused and UI input stays on,
        // while pause from the pad opens the menu.
        Submit();
        InputHost.Assign(ReInput.controllers.Keyboard, 1);
        InputHost.Tap(1, "Pausa", ReInput.controllers.Keyboard);
        Engine.RunFrames(2);
        Assert.False(Find<PauseMenu_Start_CS>().IsOpen);
        Assert.True(G.PlayerUI.isPlaying);
        Submit("Pausa");
        Assert.True(Find<PauseMenu_Start_CS>().IsOpen);

        Submit();
        // Even with nothing selected, pause opens and the next press resumes.
        EventSystem.current.SetSelectedGameObject(null);
        Submit("Pausa");
        Assert.True(Find<PauseMenu_Start_CS>().IsOpen);
        Submit();
        Assert.False(Find<PauseMenu_Start_CS>().IsOpen);
    }

    /// <summary>From the start UI: press start, then Options.</summary>
    static void ToOptions()
    {
        // Play is selected after the first press, so one move down and a submit open Options.
        ToStartUI();
        Tap("UISubmit");
        Move(0, -1);
        Submit();
    }
}
