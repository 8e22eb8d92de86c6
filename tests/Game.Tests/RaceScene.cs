using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A track scene as its scene file holds it: the race controller with its waypoints, the car (wheels,
/// sounds, bomb), its control, the following camera, start, finish line, a fuel pickup and ground, and the in-game UI
/// (HUD, pause, options, controls, credits, finish, garage and first-game controls panels, splats,
/// cleaner, no-controller notice). The stand-in physics has no collision response, so the car body
/// floats (gravity scale 0) and the wheels ride with it (not simulated), as the scene's joints would.
/// </summary>
public static class RaceScene
{
    public const float FinishX = 300f;
    public static readonly (float distance, int coins)[] Waypoints = { (50f, 20), (150f, 30) };

    /// <summary>The scene's cancel wiring (an EventTrigger's Cancel entry): back on the panel.</summary>
    public class Back : MonoBehaviour, ICancelHandler
    {
        public UnityAction action;
        public void OnCancel(BaseEventData data) { action(); }
    }

    static GameObject Go(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Ui<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        return Go(name, parent, new[] { typeof(RectTransform) }.Concat(more).Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    static RectTransform Rt(string name, Transform parent) { return (RectTransform)Go(name, parent, typeof(RectTransform)).transform; }
    static ParticleSystem Ps(Transform parent) { return Go("Particles", parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); }
    static Text Label(string name, Transform parent) { return Ui<Text>(name, parent); }
    static TextMeshProUGUI Tmp(string name, Transform parent) { return Ui<TextMeshProUGUI>(name, parent); }
    static Image Img(string name, Transform parent) { return Ui<Image>(name, parent); }

    static Button Btn(string name, Transform parent, UnityAction click, UnityAction back = null)
    {
        var b = Ui<Button>(name, parent);
        Label("Text", b.transform);
        if (click != null) b.onClick.AddListener(click);
        if (back != null) b.gameObject.AddComponent<Back>().action = back;
        return b;
    }

    static void Nav(params Selectable[] s)
    {
        for (int i = 0; i + 1 < s.Length; i++) { s[i].selectOnDown = s[i + 1]; s[i + 1].selectOnUp = s[i]; }
    }

    static T Panel<T>(Transform canvas, PanelType type) where T : Main_UI_Panel_CS
    {
        var p = Ui<T>(type.ToString(), canvas);
        return p.Set("_type", type).Set("_title", (RectTransform)Tmp("Title", p.transform).transform);
    }

    static T Controls<T>(Transform canvas, PanelType type) where T : ControlsMenu_CS
    {
        var c = Panel<T>(canvas, type);
        var maps = Enum.GetNames(typeof(ControllerVersion)).Select(n =>
        {
            var map = Go(n, c.transform);
            foreach (string child in new[] { "Buttons", "LayoutA", "LayoutB" }) Go(child, map.transform);
            return map;
        }).ToArray();
        return c.Set("_controllersMaps", maps).Set("_configButton", Go("Config", c.transform))
            .Set("_configText", Label("ConfigText", c.transform)).Set("_configButtonText", Label("ConfigButtonText", c.transform));
    }

    static Stat_CS Stat(Transform parent, int id)
    {
        var s = Ui<Stat_CS>("Stat" + id, parent, typeof(Button));
        var cursor = Ui<Cursor_CS>("Cursor", s.transform);
        cursor.Set("_leftCursor", Img("Left", Rt("LeftHolder", cursor.transform)).transform).Set("_rightCursor", Img("Right", Rt("RightHolder", cursor.transform)).transform);
        return s.Set("_id", id).Set("_statName", Label("Name", Rt("NameBox", s.transform))).Set("_fill", Img("Fill", s.transform))
            .Set("_upgradePriceText", Label("Price", Rt("PriceBox", s.transform))).Set("_coinImage", Img("Coin", s.transform)).Set("_cursor", cursor);
    }

    public static void Build()
    {
        var camera = Go("Main Camera", null, typeof(Camera), typeof(CameraFollow2D));
        camera.tag = "MainCamera";
        camera.GetComponent<CameraFollow2D>().startSize = 10f;
        Go("UICamera", camera.transform, typeof(Camera));

        Go("GameControl", null).AddComponent<GameControl_CS>()
            .Set("_waypoints", Waypoints.Select(w => new GameControl_CS.Waypoint { distance = w.distance, coins = w.coins }).ToArray());
        BuildCar();
        Go("CarControl", null, typeof(CarControl));

        Go("Start", null).tag = "Start";
        var finish = Go("Finish", null, typeof(BoxCollider2D), typeof(FinishLine));
        finish.tag = "Finish";
        finish.transform.position = new Vector3(FinishX, 0f, 0f);
        finish.GetComponent<BoxCollider2D>().isTrigger = true;
        finish.GetComponent<FinishLine>().fireworks = Go("Fireworks", finish.transform);
        finish.GetComponent<FinishLine>().fireworks.SetActive(false);
        var fuel = Go("Fuel", null, typeof(BoxCollider2D), typeof(TimerAdd_CS));
        fuel.transform.position = new Vector3(100f, 1.5f, 0f);
        fuel.GetComponent<BoxCollider2D>().isTrigger = true;
        fuel.GetComponent<TimerAdd_CS>().Set("_timeToBomb", Engine.Prefab("TimeToBomb", typeof(MoveTimeToBomb)).GetComponent<MoveTimeToBomb>());
        var ground = Go("Ground", null, typeof(BoxCollider2D));
        ground.layer = 8;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(2000f, 1f);

        BuildUI();
    }

    static void BuildCar()
    {
        var car = Go("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Vehicle_CS));
        car.tag = "Car";
        car.transform.position = new Vector3(0f, 1.5f, 0f);
        car.GetComponent<Rigidbody2D>().gravityScale = 0f;
        car.GetComponent<Rigidbody2D>().angularDrag = 3f;
        foreach (float x in new[] { -1f, 1f })
        {
            var wheel = Go(x < 0 ? "BackWheel" : "FrontWheel", car.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ColliderCheck));
            wheel.tag = "CarWheel";
            wheel.transform.localPosition = new Vector3(x, -0.5f, 0f);
            wheel.GetComponent<Rigidbody2D>().simulated = false;
        }
        var sounds = Go("CarSounds", car.transform, typeof(AudioSource), typeof(CarSounds));
        Go("CarSlipperySound", sounds.transform, typeof(AudioSource), typeof(CarSlipperySound));
        var bomb = Go("Bomb", car.transform, typeof(BoxCollider2D), typeof(CarBomb_CS), typeof(AudioSource), typeof(CarBombSoundDeactivator_CS));
        bomb.GetComponent<BoxCollider2D>().isTrigger = true;
        AudioSource ticking = bomb.GetComponent<AudioSource>();
        (ticking.clip, ticking.loop, ticking.playOnAwake) = (AudioClip.Create("BombTicking", 1f), true, false);
        var explosion = Go("Explosion", car.transform);
        explosion.SetActive(false);
        car.GetComponent<Vehicle_CS>().Set("_skullTarget", Go("SkullTarget", car.transform).transform).Set("_explosion", explosion);
    }

    static void BuildUI()
    {
        var canvas = Go("InGameUI", null, typeof(Canvas), typeof(PanelsController_CS)).transform;
        canvas.GetComponent<PanelsController_CS>().Set("_defaultMenu", PanelType.HUD);

        HudController_CS hud = BuildHud(canvas);

        var pause = Panel<PauseMenu_InGame_CS>(canvas, PanelType.Pause);
        var pauseButtons = new[] { "Resume", "Retry", "Options", "Exit" }.Select((n, i) => Btn(n, pause.transform, () => pause.OnSubmit(i), pause.OnBack)).ToArray();
        Nav(pauseButtons);
        pause.Set("_buttons", pauseButtons).Set("_background", Img("Background", pause.transform)).Set("_defaultSelected", pauseButtons[0]);

        var options = Panel<OptionsMenu_InGame_CS>(canvas, PanelType.Options);
        Func<string, Slider> slider = n => { var s = Ui<Slider>(n, options.transform); Label("Text", s.transform); s.gameObject.AddComponent<Back>().action = options.OnBack; return s; };
        Selectable[] entries = { slider("Sfx"), slider("Music"), Btn("Vibration", options.transform, () => options.OnButtonClick(2), options.OnBack),
            Btn("Controls", options.transform, () => options.OnButtonClick(3), options.OnBack), Btn("Credits", options.transform, () => options.OnButtonClick(4), options.OnBack) };
        Nav(entries);
        options.Set("_selectables", entries).Set("_rumbleText", Label("Rumble", options.transform)).Set("_defaultSelected", entries[0]);

        var controls = Controls<ControlsMenu_InGame_CS>(canvas, PanelType.Controls);
        controls.Set("_defaultSelected", Btn("Back", controls.transform, null, controls.OnBack));
        var controlsStart = Controls<ControlsMenu_InGame_Start_CS>(canvas, PanelType.Controls_Start);
        controlsStart.Set("_background", Img("Background", controlsStart.transform))
            .Set("_defaultSelected", Btn("Play", controlsStart.transform, controlsStart.OnPlay, controlsStart.OnBack));

        var credits = Panel<Credits_InGame_CS>(canvas, PanelType.Credits);
        credits.Set("_roles", new[] { Rt("Role", credits.transform) }).Set("_mibenex", Rt("Logo", credits.transform))
            .Set("_defaultSelected", Btn("Back", credits.transform, null, credits.OnBack));

        BuildFinish(canvas);
        BuildGarage(canvas);

        var splats = Ui<Splats_CS>("Splats", canvas, typeof(CanvasGroup));
        splats.Set("_splats", Enumerable.Range(0, 3).Select(i => Img("Splat" + i, splats.transform)).ToArray());
        var cleaner = Go("Cleaner", canvas, typeof(CleanerEffect_CS)).GetComponent<CleanerEffect_CS>();
        cleaner.Set("_foam", Ps(cleaner.transform)).Set("_drops", Ps(cleaner.transform)).Set("_distortion", Ps(cleaner.transform));
        cleaner._foamTime = 1f;
        cleaner._distortionTime = 0.5f;
        var noController = Ui<NoControllerPanel_CS>("NoController", canvas, typeof(CanvasGroup));
        noController.Set("_panel", Rt("Panel", noController.transform)).Set("_background", Img("Background", noController.transform));

        canvas.gameObject.AddComponent<InGameUIController_CS>().Set("_hud", hud).Set("_missingControllerPanel", noController).Set("_splats", splats);
    }

    static HudController_CS BuildHud(Transform canvas)
    {
        var hud = Panel<HudController_CS>(canvas, PanelType.HUD);
        Transform t = hud.transform;

        var bar = Ui<ProgressBar_CS>("ProgressBar", t);
        Func<string, RectTransform> marker = n => { var m = Rt(n, bar.transform); Img("Image", m); return m; };
        bar.Set("_playerIndicator", marker("Player")).Set("_fuelIndicator", marker("Fuel")).Set("_bestIndicator", marker("Best")).Set("_waypointIndicator", marker("Waypoint"));

        var dash = Ui<PowerUpDash_CS>("PowerUps", t);
        Type iconType = typeof(PowerUpDash_CS).Assembly.GetType("PowerUpIcon_CS");
        Array icons = Array.CreateInstance(iconType, 2);
        for (int i = 0; i < 2; i++)
        {
            Component icon = Go(((PowerupType)i).ToString(), dash.transform, typeof(RectTransform), iconType).GetComponent(iconType);
            icons.SetValue(icon.Set("_container", Rt("Container", icon.transform)).Set("_image", Rt("Image", icon.transform))
                .Set("_counter", Label("Counter", icon.transform)).Set("_type", (PowerupType)i), i);
        }
        dash.Set("_powerups", icons);

        var board = Ui<Dashboard_CS>("Dashboard", t);
        board.Set("_fuelIndicator", Rt("FuelNeedle", board.transform)).Set("_fuelLed", Img("FuelLed", board.transform)).Set("_RPMIndicator", Img("Rpm", board.transform))
            .Set("_unit", Label("Unit", board.transform)).Set("_dec", Label("Dec", board.transform)).Set("_cent", Label("Cent", board.transform));

        var messages = Ui<Messages_CS>("Messages", t);
        Func<string, CentralMessage> central = n =>
        {
            var c = Ui<CentralMessage>(n, messages.transform, typeof(CanvasGroup));
            var value = Rt("Value", c.transform);
            Tmp("Text", value);
            return c.Set("_message", Rt("Message", c.transform)).Set("_value", value).Set("_particles", Ps(c.transform));
        };
        Func<string, HUD_Message_CS> popup = n =>
        {
            var m = Ui<HUD_Message_CS>(n, messages.transform);
            m.Set("_value", Tmp("Value", m.transform)).gameObject.SetActive(false);
            return m;
        };
        messages.Set("_wayPoint", central("Waypoint")).Set("_newRecord", central("NewRecord")).Set("_airTimeRef", popup("AirTime"))
            .Set("_backflipsRef", popup("BackFlips")).Set("_frontflipsRef", popup("FrontFlips")).Set("_particles", Ps(messages.transform));

        var coins = Ui<HudCoins_CS>("Coins", t);
        coins.Set("_symbolImage", Img("Symbol", coins.transform)).Set("_value", Tmp("Value", coins.transform))
            .Set("_particles", Ps(coins.transform)).Set("_container", (RectTransform)coins.transform);

        var countDown = Ui<CountDown_CS>("CountDown", t, typeof(CanvasGroup));
        countDown.Set("_text", Tmp("Text", countDown.transform)).Set("_particle_lines", Ps(countDown.transform)).Set("_particle_squares", Ps(countDown.transform));

        var skull = Ui<HUD_KamikazeIndicator_CS>("Kamikaze", t, typeof(CanvasGroup));
        skull.Set("_skullFill", Img("Fill", Rt("Skull", skull.transform))).Set("_smoke", Ps(skull.transform)).Set("_smallSkulls", Ps(skull.transform));

        return hud.Set("_progressBar", bar).Set("_powerUpDash", dash).Set("_dashBoard", board).Set("_messageController", messages).Set("_hudCoins", coins)
            .Set("_countDown", countDown).Set("_kamikazeIndicator", skull).Set("_timer", Tmp("Text", Rt("Timer", t)));
    }

    static void BuildFinish(Transform canvas)
    {
        var finish = Panel<FinishPanel_CS>(canvas, PanelType.Finish);
        Transform t = finish.transform;
        var coins = Ui<HudCoins_FinishPanel_CS>("Coins", t);
        coins.Set("_symbolImage", Img("Symbol", coins.transform)).Set("_value", Tmp("Value", coins.transform))
            .Set("_particles", Ps(coins.transform)).Set("_container", (RectTransform)coins.transform);
        var retry = Btn("Retry", t, finish.OnSubmit, finish.OnBack);
        var home = Btn("Home", t, finish.OnBack, finish.OnBack);
        Nav(retry, home);
        var stats = new[] { "Distance", "Money", "AirTime", "FrontFlips", "BackFlips", "Time" }.Select(n => Label(n, t)).ToArray();
        finish.Set("_background", Img("Background", t)).Set("_illustrationImage", Img("Illustration", t))
            .Set("_distance", stats[0]).Set("_money", stats[1]).Set("_airTime", stats[2]).Set("_frontFlips", stats[3]).Set("_backFlips", stats[4]).Set("_finishTime", stats[5])
            .Set("_statsToBounce", stats.Select(s => new StatsToBounce { statName = s.transform, statValue = s.transform }).ToArray())
            .Set("_winIllustrationSprites", new[] { Sprite.Create("Win") }).Set("_destroyedIllustrationSprites", new[] { Sprite.Create("Destroyed") })
            .Set("_valutImages", new[] { Img("Coin", t) }).Set("_coins", coins).Set("_retry", retry.gameObject).Set("_home", home.gameObject)
            .Set("_upgrade", Go("Upgrade", t)).Set("_defaultSelected", retry);
    }

    static void BuildGarage(Transform canvas)
    {
        var cars = Panel<CarsMenu_InGame_CS>(canvas, PanelType.Cars);
        Transform t = cars.transform;
        cars.gameObject.AddComponent<Button>();
        Stat_CS[] stats = Enumerable.Range(0, 4).Select(i => Stat(t, i)).ToArray();
        Nav(stats.Select(s => s.GetComponent<Button>()).ToArray());
        var confirm = Ui<ButtonLegend_CS>("Confirm", t);
        confirm.Set("_text", Label("Text", confirm.transform));
        cars.Set("_coinsImage", Img("CoinImage", t)).Set("_coins", Label("Coins", Rt("CoinsBox", t))).Set("_confirmButton", confirm)
            .Set("_upgradeButton", Go("UpgradeLegend", t, typeof(CanvasGroup)).GetComponent<CanvasGroup>()).Set("_carPreview", Img("Preview", t))
            .Set("_carName", Tmp("Name", Rt("NameBox", t))).Set("_carDescriptions", Label("Description", t))
            .Set("_stat1", stats[0]).Set("_stat2", stats[1]).Set("_stat3", stats[2]).Set("_stat4", stats[3]);
    }
}
