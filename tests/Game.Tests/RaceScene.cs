/*
 * Builds the objects of a track scene in code for the race tests, using the Node, Panel, Control,
 * Add, Rect, Label, Chain and Set helpers. Set fills a named private field and returns the
 * component, so each object is wired through chained calls. Build first creates the camera,
 * GameControl_CS with the Waypoints table, the car, CarControl, the start, finish, fuel and
 * ground. It then builds the UI, and the last UI step hands the HUD, notice and splats to
 * InGameUIController_CS. Tests look objects up by the paths these names form, such as
 * "Finish/Title", "Coins/Value" and "Car/Bomb", so renaming a node breaks those lookups.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// A track scene as its scene file holds it: the race controller with its waypoints, the car (wheels,
/// sounds, bomb), its control, the following camera, start, finish line, a fuel pickup and ground, and the in-game UI
/// (HUD, pause, options, controls, credits, finish, garage and first-game controls panels, splats,
/// cleaner, no-controller notice). The stand-in physics has no collision response, so the car body
/// floats (gravity scale 0) and the wheels ride with it (not simulated), as the scene's joints would.
/// </summary>
public static class RaceScene
{
    /// <summary>
    /// The x position of the finish line. Progress-bar markers are fractions of it, so a best of 40
    /// sits at 40 / 300 ≈ 0.133.
    /// </summary>
    public const float FinishX = 300f;
    /// <summary>
    /// Distance and coin reward for each waypoint, in increasing distance. Passing 50 pays 20
    /// coins, and the waypoint marker then moves to 150.
    /// </summary>
    public static readonly (float distance, int coins)[] Waypoints = { (50f, 20), (150f, 30) };

    static T Controls<T>(Transform canvas, PanelType type) where T : ControlsMenu_CS
    {
        // This setup is shared by the in-game and first-game controls panels: controller maps, a
        // Config button and its two labels.
        var c = Panel<T>(canvas, type);
        return c.Set("_controllersMaps", ControllerMaps(c)).Set("_configButton", Node("Config", c))
            .Set("_configText", Label(c, "ConfigText")).Set("_configButtonText", Label(c, "ConfigButtonText"));
    }

    public static void Build()
    {
        var camera = Node("Main Camera", null, typeof(Camera), typeof(CameraFollow2D));
        camera.tag = "MainCamera";
        camera.GetComponent<CameraFollow2D>().startSize = 10f;
        Node("UICamera", camera, typeof(Camera));

        Node("GameControl", null).AddComponent<GameControl_CS>()
            .Set("_waypoints", Waypoints.Select(w => new GameControl_CS.Waypoint { distance = w.distance, coins = w.coins }).ToArray());
        BuildCar();
        Node("CarControl", null, typeof(CarControl));

        Node("Start", null).tag = "Start";
        var finish = Node("Finish", null, typeof(BoxCollider2D), typeof(FinishLine));
        finish.tag = "Finish";
        // The finish is a trigger, so a TriggerEnter between the car and it counts as crossing the
        // line. Its fireworks child starts inactive.
        finish.GetComponent<BoxCollider2D>().isTrigger = true;
        finish.GetComponent<FinishLine>().fireworks = Node("Fireworks", finish);
        finish.GetComponent<FinishLine>().fireworks.SetActive(false);
        finish.transform.position = new Vector3(FinishX, 0f, 0f);
        // The fuel pickup sits at x 100, between the two waypoints, at the car's height of 1.5. It
        // is given a TimeToBomb prefab.
        var fuel = Node("Fuel", null, typeof(BoxCollider2D), typeof(TimerAdd_CS));
        fuel.transform.position = new Vector3(100f, 1.5f, 0f);
        fuel.GetComponent<BoxCollider2D>().isTrigger = true;
        fuel.GetComponent<TimerAdd_CS>().Set("_timeToBomb", Engine.Prefab("TimeToBomb", typeof(MoveTimeToBomb)).GetComponent<MoveTimeToBomb>());
        var ground = Node("Ground", null, typeof(BoxCollider2D));
        // The ground uses layer 8 and is 2000 wide, enough to span from the start to the finish at
        // 300.
        ground.layer = 8;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(2000f, 1f);

        BuildUI();
    }

    static void BuildCar()
    {
        var car = Node("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Vehicle_CS));
        car.tag = "Car";
        car.GetComponent<Rigidbody2D>().gravityScale = 0f;
        car.GetComponent<Rigidbody2D>().angularDrag = 3f;
        foreach (float x in new[] { -1f, 1f })
        {
            // The back wheel sits at x -1 and the front wheel at +1, both 0.5 below the body.
            var wheel = Node(x < 0 ? "BackWheel" : "FrontWheel", car, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ColliderCheck));
            wheel.tag = "CarWheel";
            wheel.transform.localPosition = new Vector3(x, -0.5f, 0f);
            wheel.GetComponent<Rigidbody2D>().simulated = false;
        }
        var sounds = Node("CarSounds", car, typeof(AudioSource), typeof(CarSounds));
        Node("CarSlipperySound", sounds, typeof(AudioSource), typeof(CarSlipperySound));
        var bomb = Node("Bomb", car, typeof(BoxCollider2D), typeof(CarBomb_CS), typeof(AudioSource), typeof(CarBombSoundDeactivator_CS));
        bomb.GetComponent<BoxCollider2D>().isTrigger = true;
        AudioSource ticking = bomb.GetComponent<AudioSource>();
        (ticking.clip, ticking.loop, ticking.playOnAwake) = (AudioClip.Create("BombTicking", 1f), true, false);
        var explosion = Node("Explosion", car);
        // The explosion starts inactive, which keeps GameObject.Find from finding "Car/Explosion"
        // until the car is destroyed.
        explosion.SetActive(false);
        car.GetComponent<Vehicle_CS>().Set("_skullTarget", Rect("SkullTarget", car)).Set("_explosion", explosion);
        // The car starts at x 0, height 1.5, and tests move it along that line to set distances.
        car.transform.position = new Vector3(0f, 1.5f, 0f);
    }

    static void BuildUI()
    {
        var canvas = Node("InGameUI", null, typeof(Canvas), typeof(PanelsController_CS)).transform;
        // HUD is the default menu, and tests expect it as the last panel after GO and after
        // resuming.
        canvas.GetComponent<PanelsController_CS>().Set("_defaultMenu", PanelType.HUD);

        HudController_CS hud = BuildHud(canvas);

        var pause = Panel<PauseMenu_InGame_CS>(canvas, PanelType.Pause);
        // The button order is Resume, Retry, Options, Exit. Each button passes its own index from
        // Select to OnSubmit, and each cancels through OnBack.
        var pauseButtons = new[] { "Resume", "Retry", "Options", "Exit" }.Select((n, i) => Control<Button>(n, pause, () => pause.OnSubmit(i), cancel: pause.OnBack)).ToArray();
        Chain(pauseButtons);
        pause.Set("_buttons", pauseButtons).Set("_background", Add<Image>("Background", pause)).Set("_defaultSelected", pauseButtons[0]);

        var options = Panel<OptionsMenu_InGame_CS>(canvas, PanelType.Options);
        // The indices passed to OnButtonClick match positions in entries: 2 is Vibration, 3
        // Controls and 4 Credits. The two sliders only have a cancel action.
        Selectable[] entries = { Control<Slider>("Sfx", options, cancel: options.OnBack), Control<Slider>("Music", options, cancel: options.OnBack),
            Control<Button>("Vibration", options, () => options.OnButtonClick(2), cancel: options.OnBack),
            Control<Button>("Controls", options, () => options.OnButtonClick(3), cancel: options.OnBack),
            Control<Button>("Credits", options, () => options.OnButtonClick(4), cancel: options.OnBack) };
        Chain(entries);
        options.Set("_selectables", entries).Set("_rumbleText", Label(options, "Rumble")).Set("_defaultSelected", entries[0]);

        var controls = Controls<ControlsMenu_InGame_CS>(canvas, PanelType.Controls);
        controls.Set("_defaultSelected", Control<Button>("Back", controls, cancel: controls.OnBack));
        var controlsStart = Controls<ControlsMenu_InGame_Start_CS>(canvas, PanelType.Controls_Start);
        var background = Add<Image>("Background", controlsStart);
        // The first-game panel's background starts fully transparent. The race-start test expects
        // it at alpha 1 after 3 seconds.
        background.color = new Color(1f, 1f, 1f, 0f);
        controlsStart.Set("_background", background)
            .Set("_defaultSelected", Control<Button>("Play", controlsStart, controlsStart.OnPlay, cancel: controlsStart.OnBack));

        var credits = Panel<Credits_InGame_CS>(canvas, PanelType.Credits);
        credits.Set("_roles", new[] { Rect("Role", credits) }).Set("_mibenex", Rect("Logo", credits))
            .Set("_defaultSelected", Control<Button>("Back", credits, cancel: credits.OnBack));

        BuildFinish(canvas);
        Garage(Panel<CarsMenu_InGame_CS>(canvas, PanelType.Cars, typeof(Button)));

        var splats = Node("Splats", canvas, typeof(CanvasGroup), typeof(Splats_CS)).GetComponent<Splats_CS>();
        // Three splat images, Splat0 to Splat2, fill the splats array.
        splats.Set("_splats", Enumerable.Range(0, 3).Select(i => Add<Image>("Splat" + i, splats)).ToArray());
        var cleaner = Add<CleanerEffect_CS>("Cleaner", canvas);
        cleaner.Set("_foam", Add<ParticleSystem>("Particles", cleaner)).Set("_drops", Add<ParticleSystem>("Particles", cleaner))
            .Set("_distortion", Add<ParticleSystem>("Particles", cleaner));
        // These two times are public fields, set directly to 1 and 0.5.
        cleaner._foamTime = 1f;
        cleaner._distortionTime = 0.5f;
        var noController = Node("NoController", canvas, typeof(CanvasGroup), typeof(NoControllerPanel_CS)).GetComponent<NoControllerPanel_CS>();
        // The notice's Panel rect is the one tests expect at y 200 while the notice shows.
        noController.Set("_panel", Rect("Panel", noController)).Set("_background", Add<Image>("Background", noController));

        // It is added last, so every field it receives already exists.
        canvas.gameObject.AddComponent<InGameUIController_CS>().Set("_hud", hud).Set("_missingControllerPanel", noController).Set("_splats", splats);
    }

    static HudController_CS BuildHud(Transform canvas)
    {
        var hud = Panel<HudController_CS>(canvas, PanelType.HUD);

        var bar = Add<ProgressBar_CS>("ProgressBar", hud);
        // Each marker is a rect with an Image child, one each for player, fuel, best and waypoint.
        Func<string, RectTransform> marker = n => { var m = Rect(n, bar); Add<Image>("Image", m); return m; };
        bar.Set("_playerIndicator", marker("Player")).Set("_fuelIndicator", marker("Fuel")).Set("_bestIndicator", marker("Best")).Set("_waypointIndicator", marker("Waypoint"));

        var dash = Add<PowerUpDash_CS>("PowerUps", hud);
        // PowerUpIcon_CS is looked up by name in the assembly of PowerUpDash_CS.
        // Array.CreateInstance builds an array of that exact element type for _powerups, with one
        // icon for each PowerupType value 0 and 1.
        Type iconType = typeof(PowerUpDash_CS).Assembly.GetType("PowerUpIcon_CS");
        Array icons = Array.CreateInstance(iconType, 2);
        for (int i = 0; i < 2; i++)
        {
            Component icon = Node(((PowerupType)i).ToString(), dash, iconType).GetComponent(iconType);
            icons.SetValue(icon.Set("_container", Rect("Container", icon)).Set("_image", Rect("Image", icon))
                .Set("_counter", Label(icon, "Counter")).Set("_type", (PowerupType)i), i);
        }
        dash.Set("_powerups", icons);

        var board = Add<Dashboard_CS>("Dashboard", hud);
        board.Set("_fuelIndicator", Rect("FuelNeedle", board)).Set("_fuelLed", Add<Image>("FuelLed", board)).Set("_RPMIndicator", Add<Image>("Rpm", board))
            .Set("_unit", Label(board, "Unit")).Set("_dec", Label(board, "Dec")).Set("_cent", Label(board, "Cent"));

        var messages = Add<Messages_CS>("Messages", hud);
        // Central messages get a CanvasGroup, a Message rect, particles and a Value rect that
        // holds the TextMeshProUGUI. They are used for the waypoint and new-record messages.
        Func<string, CentralMessage> central = n =>
        {
            var c = Node(n, messages, typeof(CanvasGroup), typeof(CentralMessage)).GetComponent<CentralMessage>();
            var value = Rect("Value", c);
            Add<TextMeshProUGUI>("Text", value);
            return c.Set("_message", Rect("Message", c)).Set("_value", value).Set("_particles", Add<ParticleSystem>("Particles", c));
        };
        // Popups start inactive. Tests read the copies the HUD shows, under names ending in
        // "(Clone)".
        Func<string, HUD_Message_CS> popup = n =>
        {
            var m = Add<HUD_Message_CS>(n, messages);
            m.Set("_value", Add<TextMeshProUGUI>("Value", m)).gameObject.SetActive(false);
            return m;
        };
        messages.Set("_wayPoint", central("Waypoint")).Set("_newRecord", central("NewRecord")).Set("_airTimeRef", popup("AirTime"))
            .Set("_backflipsRef", popup("BackFlips")).Set("_frontflipsRef", popup("FrontFlips")).Set("_particles", Add<ParticleSystem>("Particles", messages));

        var coins = Add<HudCoins_CS>("Coins", hud);
        // The container is the Coins rect itself, and its Value text is what tests watch count up.
        coins.Set("_symbolImage", Add<Image>("Symbol", coins)).Set("_value", Add<TextMeshProUGUI>("Value", coins))
            .Set("_particles", Add<ParticleSystem>("Particles", coins)).Set("_container", (RectTransform)coins.transform);

        var countDown = Node("CountDown", hud, typeof(CanvasGroup), typeof(CountDown_CS)).GetComponent<CountDown_CS>();
        countDown.Set("_text", Add<TextMeshProUGUI>("Text", countDown)).Set("_particle_lines", Add<ParticleSystem>("Particles", countDown))
            .Set("_particle_squares", Add<ParticleSystem>("Particles", countDown));

        var skull = Node("Kamikaze", hud, typeof(CanvasGroup), typeof(HUD_KamikazeIndicator_CS)).GetComponent<HUD_KamikazeIndicator_CS>();
        skull.Set("_skullFill", Add<Image>("Fill", Rect("Skull", skull))).Set("_smoke", Add<ParticleSystem>("Particles", skull))
            .Set("_smallSkulls", Add<ParticleSystem>("Particles", skull));

        // The timer text lives under Timer/Text, which reads 00:00 during the countdown.
        return hud.Set("_progressBar", bar).Set("_powerUpDash", dash).Set("_dashBoard", board).Set("_messageController", messages).Set("_hudCoins", coins)
            .Set("_countDown", countDown).Set("_kamikazeIndicator", skull).Set("_timer", Add<TextMeshProUGUI>("Text", Rect("Timer", hud)));
    }

    static void BuildFinish(Transform canvas)
    {
        var finish = Panel<FinishPanel_CS>(canvas, PanelType.Finish);
        // Panel has already made a Title child. It gets the TextMeshProUGUI that tests read as
        // Congratulation or Game Over.
        finish.transform.Find("Title").gameObject.AddComponent<TextMeshProUGUI>();
        var coins = Add<HudCoins_FinishPanel_CS>("Coins", finish);
        coins.Set("_symbolImage", Add<Image>("Symbol", coins)).Set("_value", Add<TextMeshProUGUI>("Value", coins))
            .Set("_particles", Add<ParticleSystem>("Particles", coins)).Set("_container", (RectTransform)coins.transform);
        // Retry submits and Home backs out, and both cancel through OnBack.
        var retry = Control<Button>("Retry", finish, finish.OnSubmit, cancel: finish.OnBack);
        var home = Control<Button>("Home", finish, finish.OnBack, cancel: finish.OnBack);
        Chain(retry, home);
        // The six labels map by index: Distance, Money, AirTime, FrontFlips, BackFlips, Time.
        var stats = new[] { "Distance", "Money", "AirTime", "FrontFlips", "BackFlips", "Time" }.Select(n => Label(finish, n)).ToArray();
        // Each stat bounces using one transform for both name and value. There is one win sprite,
        // one destroyed sprite and one coin image, and Retry is selected by default.
        finish.Set("_background", Add<Image>("Background", finish)).Set("_illustrationImage", Add<Image>("Illustration", finish))
            .Set("_distance", stats[0]).Set("_money", stats[1]).Set("_airTime", stats[2]).Set("_frontFlips", stats[3]).Set("_backFlips", stats[4]).Set("_finishTime", stats[5])
            .Set("_statsToBounce", stats.Select(s => new StatsToBounce { statName = s.transform, statValue = s.transform }).ToArray())
            .Set("_winIllustrationSprites", new[] { Sprite.Create("Win") }).Set("_destroyedIllustrationSprites", new[] { Sprite.Create("Destroyed") })
            .Set("_valutImages", new[] { Add<Image>("Coin", finish) }).Set("_coins", coins).Set("_retry", retry.gameObject).Set("_home", home.gameObject)
            .Set("_upgrade", Node("Upgrade", finish)).Set("_defaultSelected", retry);
    }
}
