/*
 * Exercises the player car in a running race through input, simulated time and the HUD. Each test
 * calls StartRace or LoadRace first, drives the car through InputHost axes and taps, and advances
 * the game with Engine. It then reads the car, its rigidbody, HUD objects found by path, played
 * sounds and achievement flags. Shared accessors fetch the car's Rigidbody2D, its bomb component
 * and a powerup counter, so every check sees the live objects of the current race.
 */
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarTests : RaceTest
{
    static Rigidbody2D Body { get { return Car.GetComponent<Rigidbody2D>(); } }
    static CarBomb_CS Bomb { get { return Car.GetComponentInChildren<CarBomb_CS>(); } }
    /// <summary>
    /// The counter draws its "x" inside a size tag, so the tag is stripped to compare plain text:
    /// "&lt;size=30&gt;x&lt;/size&gt;1" becomes "x1".
    /// </summary>
    static string Counter(PowerupType type) { return Find<Text>("PowerUps/" + type + "/Counter").text.Replace("<size=30>x</size>", "x"); }

    [Fact]
    public void Drive_ThrottleMovesTheCarAndTheHudAndCameraFollow()
    {
        StartRace();
        InputHost.SetAxis(0, "Move", 1f);
        Engine.RunSeconds(1.5f);

        float x = Car.transform.position.x, speed = Car.GetSpeed();
        Assert.InRange(speed, 10f, 40f);
        Assert.InRange(x, 10f, 100f);
        Assert.True(Car.GetRpm() > 800f);
        string shown = Find<Text>("Dashboard/Cent").text + Find<Text>("Dashboard/Dec").text + Find<Text>("Dashboard/Unit").text;
        // The speedometer shows speed times six, assembled from three digit fields, and may lag by
        // up to 40 below. For example, a speed of 20 allows 80 to 121.
        Assert.InRange(int.Parse(shown), (int)(speed * 6f) - 40, (int)(speed * 6f) + 1);
        Assert.True(Find<Image>("Dashboard/Rpm").fillAmount > 0f);
        // Progress is the car's x over the finish x, checked to two decimals on the player
        // marker's anchor.
        Assert.Equal(x / RaceScene.FinishX, Find<RectTransform>("ProgressBar/Player").anchorMin.x, 2);
        // The camera is expected 15 units ahead of the car, to whole units.
        Assert.Equal(x + 15f, Camera.main.transform.position.x, 0);
        Assert.True(Car.GetComponentInChildren<CarSounds>().GetComponent<AudioSource>().pitch > 1f);
        Assert.Equal(1f, Car.TerrainDistance(), 3);

        // Reversing for two seconds must bring the speed below zero and keep the car within 20
        // units of where throttle was released.
        InputHost.SetAxis(0, "Move", -1f);
        Engine.RunSeconds(2f);
        Assert.True(Car.GetSpeed() < 0f);
        Assert.True(Car.transform.position.x < x + 20f);
    }

    [Fact]
    public void Upgrades_FromTheGarageMakeTheCarFaster()
    {
        float[] reached = new float[2];
        for (int level = 0; level < 2; level++)
        {
            // Each level needs a fresh engine, because the engine level is applied in StartRace's
            // setup callback before the race builds.
            if (level > 0) Engine.Reset();
            StartRace(() => G.DataManager.Engine[0] = level * 9);
            InputHost.SetAxis(0, "Move", 1f);
            Engine.RunSeconds(1f);
            reached[level] = Car.transform.position.x;
        }
        // Engine level 9 must cover more than one and a half times the distance of level 0 in the
        // same second.
        Assert.True(reached[1] > reached[0] * 1.5f);
    }

    [Fact]
    public void Fuel_RunsOutAndStopsTheCarUntilAPickupRefillsItThenTheBombGoesOff()
    {
        StartRace();
        GameObject fuel = GameObject.Find("Fuel");
        Image marker = Find<Image>("ProgressBar/Fuel(Clone)/Image");
        Assert.Equal(1f, marker.color.a);
        // Burns the fuel down with up to 31 seconds of game time, then steps once so the
        // empty-tank reactions can run.
        Engine.RunUntil(() => GC.Fuel == 0f, 31f);
        Engine.Step();
        Assert.True(Played("gasolineDanger"));
        // An empty tank puts the fuel needle between 180 and 186 degrees.
        Assert.InRange(Find<RectTransform>("Dashboard/FuelNeedle").eulerAngles.z, 180f, 186f);
        Assert.True(Find<HUD_KamikazeIndicator_CS>("Kamikaze").IsShowing);
        InputHost.SetAxis(0, "Move", 1f);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0f, Car.GetSpeed());
        // Half a second into the kamikaze countdown the skull fill is between 0.1 and 0.16, and
        // the timer reads "00:30".
        Assert.InRange(Find<Image>("Kamikaze/Skull/Fill").fillAmount, 0.1f, 0.16f);
        Assert.Equal("00:30", Find<TextMeshProUGUI>("Timer/Text").text);

        Touch(fuel);
        // The pickup is touched a second time through the wheel's ColliderCheck before the step
        // that applies the refill.
        Touch(fuel, Car.GetComponentInChildren<ColliderCheck>());
        Engine.Step();
        Assert.Equal(30f, GC.Fuel, 0);
        Assert.True(fuel == null);
        Assert.Single(Object.FindObjectsOfType<MoveTimeToBomb>());
        Engine.RunSeconds(1f);
        Assert.True(Car.GetSpeed() > 0f);
        Assert.False(Find<HUD_KamikazeIndicator_CS>("Kamikaze").IsShowing);
        Assert.Null(GameObject.Find("TimeToBomb(Clone)"));
        Assert.Equal(0f, marker.color.a);

        InputHost.SetAxis(0, "Move", 0f);
        // One second has run since the refill, so subtracting it gives the refill moment as the
        // base for timing the bomb.
        float refilled = Time.unscaledTime - 1f;
        Engine.RunUntil(() => GC.IsDestroyed, 40f);
        // The bomb must go off 34 seconds after the refill, to whole seconds, with the skull fill
        // full.
        Assert.Equal(34f, Time.unscaledTime - refilled, 0);
        Assert.True(Find<Image>("Kamikaze/Skull/Fill").fillAmount > 0.99f);
    }

    [Fact]
    public void Spring_IsPickedUpOnceAndJumps()
    {
        StartRace();
        GameObject spring = Piece("Spring", 5f, typeof(SpringAdd_CS));
        Touch(spring);
        Touch(spring, Car.GetComponentInChildren<ColliderCheck>());
        Engine.Step();

        Assert.Equal("x1", Counter(PowerupType.Spring));
        Assert.True(Played("powerupSound"));
        // Spending the spring must give an upward speed above 5 and bring the counter back to
        // "x0".
        InputHost.Tap(0, "Spring");
        Engine.Step();
        Assert.True(Body.velocity.y > 5f);
        Assert.True(Played("jumpSound"));
        Assert.Equal("x0", Counter(PowerupType.Spring));
    }

    [Fact]
    public void Trash_SplatsTheScreenAndMakesTheWheelsSlipperyUntilASpongeCleansThem()
    {
        StartRace();
        GameObject trash = Piece("Trash", 5f, typeof(NYC_Trash_CS));
        GameObject explosion = new GameObject("TrashExplosion");
        explosion.transform.SetParent(trash.transform);
        explosion.SetActive(false);
        trash.GetComponent<NYC_Trash_CS>().explosion = explosion;
        var splats = Find<CanvasGroup>("Splats");
        var slipperySound = Car.GetComponentInChildren<CarSlipperySound>(true).gameObject;

        Touch(trash);
        InputHost.SetAxis(0, "Move", 1f);
        Engine.RunSeconds(1f);
        Assert.True(trash == null && explosion.activeSelf);
        Assert.True(Played("splatSound"));
        Assert.True(splats.alpha > 0.5f);
        // Samples four times, 50 ms apart, so the slippery sound has to stay on rather than flash
        // once.
        for (int i = 0; i < 4; i++)
        {
            Engine.RunSeconds(0.05f);
            Assert.True(slipperySound.activeSelf);
        }

        // The sponge is placed at the car's current x, so the following step is enough for the
        // pickup.
        Touch(Piece("Sponge", Car.transform.position.x, typeof(SpongeAdd_CS)));
        Engine.Step();
        Assert.Equal("x1", Counter(PowerupType.Sponge));
        InputHost.Tap(0, "Sponge");
        Engine.RunSeconds(1.5f);
        Assert.True(Played("spongeSound"));
        Assert.Equal(0f, splats.alpha);
        Assert.False(slipperySound.activeSelf);
        Assert.Equal("x0", Counter(PowerupType.Sponge));
    }

    [Fact]
    public void Coin_IsCountedOnTheHud()
    {
        StartRace();
        GameObject coin = Piece("Coin", 5f, typeof(Coin_CS));
        coin.GetComponent<Coin_CS>().Set("val", 5);
        Touch(coin, Car.GetComponentInChildren<ColliderCheck>());
        Engine.Step();

        Assert.Equal("5", Find<TextMeshProUGUI>("Coins/Value").text);
        Assert.Equal(5, G.DataManager.Coins[0]);
        Assert.True(Played("coinSound"));
        Assert.True(coin == null);
    }

    [Fact]
    public void Input_IsIgnoredBeforeGoWhenTheFuelIsOutAndWithoutPowerups()
    {
        LoadRace();
        InputHost.SetAxis(0, "Move", 1f);
        // Throttle held through the countdown must leave the car at x 0 once the race starts.
        Engine.RunUntil(() => GC.IsStarted);
        Assert.Equal(0f, Car.transform.position.x);
        InputHost.SetAxis(0, "Move", 0f);

        InputHost.Tap(0, "Spring");
        InputHost.Tap(0, "Sponge");
        Engine.Step();
        Assert.Equal(0f, Body.velocity.y);
        Assert.False(Played("spongeSound"));

        Touch(Piece("Spring", 0f, typeof(SpringAdd_CS)));
        // With the bomb timer at zero, neither throttle nor the spring may act, so the velocity
        // stays zero and the counter stays at "x1".
        Bomb.SetTimer(0f);
        InputHost.SetAxis(0, "Move", 1f);
        InputHost.Tap(0, "Spring");
        Engine.RunSeconds(0.5f);
        Assert.Equal(Vector2.zero, Body.velocity);
        Assert.Equal("x1", Counter(PowerupType.Spring));
    }

    [Fact]
    public void Flips_CountOnlyThroughBothBandsAndBackUpright()
    {
        StartRace();
        // Ground(false) takes the car off the ground, so the rotations below are treated as
        // airborne.
        Ground(false);
        System.Action<float, int> turn = (step, steps) =>
        {
            for (int i = 0; i < steps; i++)
            {
                Car.transform.rotation = Quaternion.Euler(0f, 0f, Car.transform.eulerAngles.z + step);
                Engine.Step();
            }
        };
        // A full turn in 20-degree steps, then half a turn each way in 10-degree steps, must
        // unlock neither flip.
        turn(-20f, 18);
        turn(10f, 18);
        turn(-10f, 18);
        Assert.False(Achievements.FrontflipsUnlocked || Achievements.BackflipsUnlocked);

        // A full positive turn in 10-degree steps counts as a backflip only.
        turn(10f, 36);
        Assert.True(Achievements.BackflipsUnlocked);
        Assert.False(Achievements.FrontflipsUnlocked);
    }
}
