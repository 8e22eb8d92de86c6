/*
 * Creates the boot scene's objects in code and registers every BuildScene value with SceneManager
 * under its integer and its name. RegisterBuildList pairs Boot with Build. It pairs every other
 * value with whatever the optional builders function returns for it. Build creates the managers,
 * input, GUI, audio and startup-animation objects, and fills their private fields by name through
 * Set. An object that is handed to another is always created first, so the blocks keep that order.
 */
using System;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The boot scene's objects as its scene file holds them, and the build list.
/// </summary>
public static class BootScene
{
    /// <summary>
    /// Registers every BuildScene value under its name and index; the boot scene gets its builder,
    /// the others the builders given (or none: an empty scene).
    /// </summary>
    public static void RegisterBuildList(Func<BuildScene, Action> builders = null)
    {
        // Each value's integer becomes its build index, so renumbering BuildScene changes which
        // index loads which scene.
        foreach (BuildScene scene in Enum.GetValues(typeof(BuildScene)))
        {
            // Boot never asks builders for its Action. When builders is null, every other scene
            // gets a null Action.
            Action build = scene == BuildScene.Boot ? Build : builders?.Invoke(scene);
            SceneManager.AddToBuild((int)scene, scene.ToString(), build);
        }
    }

    static AudioClip Clip(string name) { return AudioClip.Create(name, 1f); }

    public static void Build()
    {
        new GameObject("GameManager").AddComponent<GameManager_CS>().dataManager = new DataManager_CS();
        new GameObject("RewiredManager").AddComponent<RewiredManager_CS>();

        var eventSystem = new GameObject("EventSystem", typeof(EventSystem), typeof(RewiredStandaloneInputModule));
        // Player id 1 is RewiredManager_CS's default _playerUIId, so UI navigation reads the menu
        // player, not the driving one.
        eventSystem.GetComponent<RewiredStandaloneInputModule>().RewiredPlayerIds = new[] { 1 };
        var gui = new GameObject("GUI_Manager", typeof(Canvas));
        var fade = new GameObject("Fade", typeof(Image));
        fade.transform.SetParent(gui.transform);
        // Fade is placed under the canvas before GUI_Manager is given it. The event system is
        // given first and then also moved under the canvas.
        gui.AddComponent<GUI_Manager_CS>().Set("_eventSystem", eventSystem.GetComponent<EventSystem>()).Set("_fade", fade.GetComponent<Image>());
        eventSystem.transform.SetParent(gui.transform);

        var music = new GameObject("MusicManager", typeof(AudioSource), typeof(AudioLowPassFilter));
        music.GetComponent<AudioSource>().loop = true;
        music.AddComponent<MusicManager>().Set("_intro", new[] { Clip("Intro0"), Clip("Intro1"), Clip("Intro2"), Clip("Intro3") })
            .Set("_menu", Clip("Menu")).Set("_himalaya", Clip("Himalaya")).Set("_treasureIsland", Clip("TreasureIsland"))
            .Set("_jungle", Clip("Jungle")).Set("_moon", Clip("Moon")).Set("_newYork", Clip("NewYork"));

        SFXManager sfx = new GameObject("SFXManager").AddComponent<SFXManager>();
        // Each string is both the SFXManager field that Set fills and the name of the clip put
        // into it.
        foreach (string field in new[] { "_UI_Navigation", "_UI_Confirm", "_UI_Cancel", "_UI_Drop", "_UI_CarMoving", "boxesFallClip",
            "bossPresentationSound", "countdownClip", "countdownGoClip", "pauseSound", "gasolineDanger", "explosion", "coinSound",
            "powerupSound", "kaChingSound", "splatSound", "fanfareSound", "gameOverSound", "zombieImpactSound", "jumpSound",
            "spongeSound", "waypointClip" })
        {
            sfx.Set(field, Clip(field));
        }

        new GameObject("Analytics").AddComponent<Analytics_CS>();
        new GameObject("Achievements").AddComponent<Achievements>();

        var video = new GameObject("MibenexVideo", typeof(VideoPlayer), typeof(MibenexAnimation_CS));
        var switchAnimation = new GameObject("SwitchStartAnimation", typeof(SwitchStartAnimation_CS));
        var animation = new GameObject("MibenexAnimation").AddComponent<MibenexAnimationController_CS>()
            .Set("_videoPlayer", video).Set("_switchStartAnimation", switchAnimation.GetComponent<SwitchStartAnimation_CS>());
        // The Initializer comes last because it is handed the animation controller built just
        // above.
        new GameObject("Initializer").AddComponent<Initializer_CS>().Set("_mibenexAnimationController", animation);
    }
}
