/*
 * Builds the start UI scene's object tree in code and fills each component's private fields
 * through chained Set calls keyed by field name. Build makes the root and hands its transform to
 * one helper per panel, in order. It then creates the pause menu, the boss card and the two
 * notices. It adds StartUI_Controller_CS last because its Set calls need the components made
 * above. The map helper also places track and intersection nodes and links their neighbours, so
 * the cursor has a graph to move on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// The start UI scene as its scene file holds it: a canvas (scaled 0.01, as a camera canvas is) with the panels
/// controller, the start UI controller and its panels: start menu, world map, garage, options, controls, credits,
/// pause, the boss card and the no-controller and Xbox no-user notices. The boss card's and the track panel's
/// animators get their clips' events.
/// </summary>
public static class StartUIScene
{
    public static void Build()
    {
        var root = Node("StartUI", null, typeof(Canvas), typeof(PanelsController_CS));
        // Vector3.one times 0.01f gives a uniform scale of (0.01, 0.01, 0.01) on all three axes.
        root.transform.localScale = Vector3.one * 0.01f;
        StartMenu(root.transform);
        Map(root.transform);
        Garage(root.transform);
        Options(root.transform);
        Controls(root.transform);
        Credits(root.transform);

        var pause = Panel<PauseMenu_Start_CS>(root, PanelType.Pause);
        // The trailing names fix the button order, so pauseButtons[0] is "Resume", and that button
        // becomes the default selection below.
        Button[] pauseButtons = Buttons(pause, pause.OnSubmit, pause.OnButtonSelect, pause.OnButtonDeselect, pause.OnBack, "Resume", "Options", "StartScreen");
        pause.Set("_buttons", pauseButtons).Set("_background", Add<Image>("Background", pause)).Set("_defaultSelected", pauseButtons[0]);

        // Node only returns the GameObject, so GetComponent fetches the BossPresentation_CS that
        // Set then fills.
        var boss = Node("BossPresentation", root, typeof(CanvasGroup), typeof(Animator), typeof(BossPresentation_CS)).GetComponent<BossPresentation_CS>();
        boss.Set("_heroImages", new[] { Sprite.Create("Hero") }).Set("_heroImage", Add<Image>("Hero", boss)).Set("_bossImage", Add<Image>("Boss", boss))
            .Set("_phrase", Label(boss, "Phrase")).Set("_bolt", Rect("Bolt", boss)).Set("_star", Rect("Star", boss))
            .Set("_particles", Add<ParticleSystem>("Particles", boss));
        Animator bossClips = boss.GetComponent<Animator>();
        // A disabled Animator does not update, so the boss clips stay still until something
        // enables the component.
        bossClips.enabled = false;
        // Both events get identical arguments apart from the method name, so PlayParticles and
        // ShakeStar share one clip argument and the same time, 0.5f.
        bossClips.AddEvent(null, true, 0.5f, "PlayParticles");
        bossClips.AddEvent(null, true, 0.5f, "ShakeStar");

        var noController = Add<NoControllerPanel_CS>("NoController", root).Set("_panel", Rect("Notice", root)).Set("_background", Add<Image>("Dark", root));
        var noUser = Add<XboxNoUserPanel>("XboxNoUser", root);
        // The single Continue button is the panel's default selection and also calls OnContinue
        // when clicked.
        noUser.Set("_defaultSelected", Control<Button>("Continue", noUser, noUser.OnContinue));

        // This comes after everything it references, because each Set here takes a component that
        // must already exist.
        root.AddComponent<StartUI_Controller_CS>().Set("_pauseMenu", pause).Set("_bossPresentation", boss)
            .Set("_noControllerPanel", noController).Set("_xboxNoUser", noUser);
    }

    static void StartMenu(Transform root)
    {
        var menu = Panel<StartMenu_CS>(root, PanelType.StartMenu, typeof(Animator));
        var press = Node("PressToStart", menu);
        // The lambda defers the call, so OnPressToStartClicked runs on the menu captured here when
        // the button is clicked.
        Control<Button>("PressStart", press, () => menu.OnPressToStartClicked());
        var container = Node("Buttons", menu);
        Button[] buttons = Buttons(container.transform, menu.OnButtonClick, menu.OnButtonSelection, menu.OnButtonDeselection, menu.OnBack, "Play", "Options", "Exit");
        // With the names "Play", "Options" and "Exit", buttons[2] is the Exit button and
        // buttons[0] the default selection.
        menu.Set("_buttons", buttons).Set("_exitButton", buttons[2]).Set("_pressToStart", press).Set("_buttonsContainer", container)
            .Set("_defaultSelected", buttons[0]);
    }

    /// <summary>
    /// Track 0 at the centre, an intersection to its right with track 1 above it and an off-screen intersection
    /// further right that wraps to track 2 at the left edge; track 2 leads right back to track 0.
    /// </summary>
    static void Map(Transform root)
    {
        var map = Panel<MapController_CS>(root, PanelType.Map);
        var cursor = Node("Cursor", map, typeof(Button), typeof(MapCursor_CS)).GetComponent<MapCursor_CS>();
        Add<Image>("Car", cursor);
        cursor.GetComponent<Button>().onClick.AddListener(cursor.OnSubmit);
        On(cursor, cancel: cursor.OnCancel);

        // The coordinates put track 0 at (0, 0), track 1 at (300, 300) and track 2 at (-800, 0).
        TrackNode_CS t0 = Track(map, 0, 0, 0), t1 = Track(map, 1, 300, 300), t2 = Track(map, 2, -800, 0);
        var cross = Node("Intersection", map, typeof(IntersectionNode_CS)).GetComponent<IntersectionNode_CS>();
        // At (300, 0) the intersection sits level with track 0 and straight below track 1.
        cross.transform.localPosition = new Vector3(300, 0, 0);
        // _nextNodeOUT points at track 2, so moving right past x = 1100 continues at x = -800.
        var edge = Node("OffScreen", map, typeof(IntersectionNodeOutOfScreen_CS)).GetComponent<IntersectionNodeOutOfScreen_CS>().Set("_nextNodeOUT", t2);
        edge.transform.localPosition = new Vector3(1100, 0, 0);
        // Each Link call writes all four directions, so a direction left out is stored as null;
        // track 0 therefore has no left neighbour, and track 1 only has down.
        Link(t0, right: cross);
        Link(cross, left: t0, up: t1, right: edge);
        Link(t1, down: cross);
        Link(t2, right: t0);

        var bar = Node("InfoBar", map, typeof(Animator), typeof(CanvasGroup), typeof(InfoBar_CS)).GetComponent<InfoBar_CS>();
        var description = Node("Description", bar, typeof(CanvasGroup));
        Label(description, "Matchup");
        Label(description, "Best");
        bar.Set("_trackDescriptionRef", description).Set("_bossImage", Add<Image>("Boss", Node("BossFrame", bar)))
            .Set("_bossDefeated", Node("Defeated", bar)).Set("_heroImage", Add<Image>("Hero", bar));

        var info = Node("TrackInfo", map, typeof(Animator), typeof(TrackInfoPanel_CS)).GetComponent<TrackInfoPanel_CS>();
        var infos = Add<CanvasGroup>("Infos", info);
        var difficulty = Add<CanvasGroup>("Difficulty", info);
        // The normal button passes index 0 to the selection callbacks and hard passes 1, while
        // both share OnDifficultyCancel.
        var normal = Control<Button>("Normal", difficulty, info.OnNormalMode, () => info.OnDifficultyButtonSelection(0),
            () => info.OnDifficultyButtonDeselection(0), info.OnDifficultyCancel);
        var hard = Control<Button>("Hard", difficulty, info.OnHardMode, () => info.OnDifficultyButtonSelection(1),
            () => info.OnDifficultyButtonDeselection(1), info.OnDifficultyCancel);
        Chain(normal, hard);
        // The Race button is the track panel's default selection, and its cancel calls OnCancel
        // with a null argument.
        info.Set("_defaultSelected", Control<Button>("Race", infos, info.OnTrackSelection, cancel: () => info.OnCancel(null)))
            .Set("_bossPreview", Add<Image>("Boss", infos)).Set("_bossDefeated", Node("Defeated", infos)).Set("_cityName", Label(infos, "City"))
            .Set("_cityDescription", Label(infos, "Description")).Set("_distance", Label(infos, "Distance")).Set("_infos", infos)
            .Set("_difficultyButtons", difficulty).Set("_normalButton", normal).Set("_hardButton", hard);
        // Both completion events sit on the "Show" clip and differ in the boolean and in time,
        // 0.5f against 0.3f.
        info.GetComponent<Animator>().AddEvent("Show", true, 0.5f, "OnShowAnimationCompleted");
        info.GetComponent<Animator>().AddEvent("Show", false, 0.3f, "OnHideAnimationCompleted");

        // This panel is parented to the map panel rather than the root, and its own Selectable
        // serves as its default selection.
        var completed = Panel<GameCompletedPanel_CS>(map, PanelType.GameCompleted, typeof(Selectable));
        completed.Set("_defaultSelected", completed.GetComponent<Selectable>()).Set("_background", Add<Image>("Background", completed))
            .Set("_fireworks", Add<ParticleSystem>("Fireworks", completed)).Set("_sun1", Rect("Sun1", completed)).Set("_sun2", Rect("Sun2", completed))
            .Set("_imBak", Add<Image>("Backdrop", completed)).Set("_sun1Rotation", 30f).Set("_sun2Rotation", -20f).Set("_colorSwitchTime", 1f);

        map.Set("_defaultSelected", cursor.GetComponent<Button>()).Set("_cursor", cursor).Set("_infoBar", bar).Set("_trackInfoPanel", info).Set("_gameCompletedPanel", completed);
    }

    static TrackNode_CS Track(Component map, int id, float x, float y)
    {
        // The name is built from the id, so id 2 gives a node named "Track2".
        var node = Node("Track" + id, map, typeof(TrackNode_CS)).GetComponent<TrackNode_CS>();
        node.transform.localPosition = new Vector3(x, y, 0);
        // The id goes to the node's IntersectionsData_CS, the same component whose four neighbour
        // fields Link fills.
        node.GetComponent<IntersectionsData_CS>().Set("_id", id);
        var boss = Add<Image>("Boss", node);
        // The boss image sits 120 units above the node's own position.
        boss.transform.localPosition = new Vector3(0, 120, 0);
        Add<Image>("Outline", boss);
        var defeated = Rect("DefeatedText", node);
        // The defeated text starts inactive, while the defeated icon next to it is left in
        // whatever state Add gives it.
        defeated.gameObject.SetActive(false);
        return node.Set("_defeatedIcon", Add<CanvasGroup>("DefeatedIcon", node)).Set("_defeatedText", defeated);
    }

    static void Link(MapNode_CS node, MapNode_CS up = null, MapNode_CS down = null, MapNode_CS left = null, MapNode_CS right = null)
    {
        // All four fields are always assigned, so calling Link twice on one node keeps only the
        // second call's links.
        node.GetComponent<IntersectionsData_CS>().Set("_up", up).Set("_down", down).Set("_left", left).Set("_right", right);
    }

    /// <summary>The garage: the panel's own button plays (back returns to the map), with four stat bars under it.</summary>
    static void Garage(Transform root)
    {
        var cars = Panel<CarsMenu_StartUI_CS>(root, PanelType.Cars, typeof(Button));
        // The panel itself is the button: submit goes to OnSubmit and cancel to OnBack, and the
        // same Button is the default selection.
        cars.GetComponent<Button>().onClick.AddListener(cars.OnSubmit);
        On(cars, cancel: cars.OnBack);
        Parts.Garage(cars);
        cars.Set("_defaultSelected", cars.GetComponent<Button>());
    }

    static void Options(Transform root)
    {
        var o = Panel<OptionMenu_Start_CS>(root, PanelType.Options);
        // Index i decides the control type: 0 and 1 (SFX, Music) become sliders with no click
        // handler, and 2 to 4 become buttons whose click passes i to OnButtonClick. Each closure
        // keeps the i of its own Select call.
        Selectable[] s = new[] { "SFX", "Music", "Vibration", "Controls", "Credits" }.Select((n, i) => i < 2
            ? (Selectable)Control<Slider>(n, o, null, () => o.OnButtonSelection(i), () => o.OnButtonDeselecttion(i), o.OnBack)
            : Control<Button>(n, o, () => o.OnButtonClick(i), () => o.OnButtonSelection(i), () => o.OnButtonDeselecttion(i), o.OnBack)).ToArray();
        Chain(s);
        // s[2] is the Vibration button, so _rumbleText is the first Text found on it or its
        // children.
        o.Set("_selectables", s).Set("_rumbleText", s[2].GetComponentInChildren<Text>()).Set("_defaultSelected", s[0]);
    }

    static void Controls(Transform root)
    {
        var controls = Panel<ControlsMenu_Start_CS>(root, PanelType.Controls);
        var button = Control<Button>("Config", controls, cancel: controls.OnBack);
        // _configButton receives the button's GameObject rather than the Button, while
        // _defaultSelected gets the Button itself.
        controls.Set("_controllersMaps", ControllerMaps(controls)).Set("_configButton", button.gameObject).Set("_configText", Label(controls, "Configuration"))
            .Set("_configButtonText", button.GetComponentInChildren<Text>()).Set("_defaultSelected", button);
    }

    static void Credits(Transform root)
    {
        var credits = Panel<Credits_Start_CS>(root, PanelType.Credits);
        // The three role rectangles are named "Code", "Art" and "Music" and are stored in that
        // order. Back is the default selection and, on cancel, calls OnBack.
        credits.Set("_roles", new[] { "Code", "Art", "Music" }.Select(n => Rect(n, credits)).ToArray()).Set("_mibenex", Rect("Logo", credits))
            .Set("_defaultSelected", Control<Button>("Back", credits, cancel: credits.OnBack));
    }
}
