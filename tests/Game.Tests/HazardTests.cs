/*
 * Checks the track hazards and obstacles that destroy, push, launch or react to the car. Each
 * hazard is built by hand from plain objects and components, and its serialized fields are wired
 * through public fields or Set. The car's collider or wheel collider is then fed into simulated
 * trigger and collision calls, or into Touch. Lethal hazards share one loop that resets the engine
 * and starts a fresh race for each one, then waits for the car's destruction. The other two tests
 * run several hazards one after another in a single race, so later checks depend on the car's
 * state left by earlier ones.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : RaceTest
{
    static Rigidbody2D Body { get { return Car.GetComponent<Rigidbody2D>(); } }
    /// <summary>
    /// The wheel collider is the one carrying ColliderCheck, which is what several hazards react
    /// to, rather than the car body's collider.
    /// </summary>
    static Collider2D Wheel { get { return Car.GetComponentInChildren<ColliderCheck>().GetComponent<Collider2D>(); } }

    /// <summary>
    /// The death zone must move its effect to x 4 and play it when the wheel enters. The car is
    /// placed at (5, 1.5) first, so the effect's position can be checked.
    /// </summary>
    static void DeathZone()
    {
        GameObject zone = Piece("DeathZone", 5f, typeof(DeathTrigger_CS));
        var effect = Part("Effect", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        zone.GetComponent<DeathTrigger_CS>().effect = effect.transform;
        Car.transform.position = new Vector3(5f, 1.5f, 0f);
        Physics2D.TriggerEnter(Wheel, zone.GetComponent<Collider2D>());
        Assert.Equal(4f, effect.transform.position.x);
        Assert.True(effect.isPlaying);
    }

    static void Meteor()
    {
        GameObject meteor = Engine.Prefab("Meteor", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Meteor_CS));
        Part("Sound", meteor.transform, typeof(SFX_Element_CS)).GetComponent<AudioSource>().clip = AudioClip.Create("MeteorFall", 1f);
        var m = meteor.GetComponent<Meteor_CS>();
        // The raycast mask selects layer 8 only.
        m.raycastLayer = 1 << 8;
        m.explosion = Part("MeteorBlast", meteor.transform).transform;
        m.explosion.gameObject.SetActive(false);
        m.particles = Part("Trail", meteor.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        m.particlesExplosion = Part("Blast", meteor.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        m.Set("dangerSignal", Engine.Prefab("DangerSignal", typeof(SpriteRenderer), typeof(DangerSignal_CS)));
        // Zero extra offsets keep the meteor's spawn position free of random spread.
        new GameObject("Meteors", typeof(MeteorSpawner_CS)).GetComponent<MeteorSpawner_CS>().Set("meteor", meteor).Set("minExtraOffset", 0f).Set("maxExtraOffset", 0f);

        // The danger signal must appear within two seconds, with the fall sound, and be hidden
        // again half a second later.
        Engine.RunUntil(() => GameObject.Find("DangerSignal(Clone)") != null, 2f);
        Assert.True(Played("MeteorFall"));
        var signal = Find<SpriteRenderer>("DangerSignal(Clone)");
        Assert.True(signal.enabled);
        Engine.RunSeconds(0.5f);
        Assert.False(signal.enabled);
        GameObject falling = GameObject.Find("Meteor(Clone)");
        Touch(falling);
        Engine.Step();
        // Touching the falling meteor destroys it and leaves its blast object in the scene.
        Assert.True(falling == null && GameObject.Find("MeteorBlast") != null);
    }

    /// <summary>
    /// A hit at height 15 must not kill, while the repeat at 20 is expected to, through the
    /// caller's wait for destruction.
    /// </summary>
    static void NutCracker()
    {
        var nut = new GameObject("NutCracker", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(NutCracker_CS));
        nut.GetComponent<Rigidbody2D>().gravityScale = 0f;
        nut.transform.position = new Vector3(0f, 15f, 0f);
        Physics2D.CollisionEnter(Car.GetComponent<Collider2D>(), nut.GetComponent<Collider2D>());
        Assert.False(GC.IsDestroyed);
        nut.transform.position = new Vector3(0f, 20f, 0f);
        Physics2D.CollisionEnter(Car.GetComponent<Collider2D>(), nut.GetComponent<Collider2D>());
    }

    /// <summary>
    /// A trigger tagged Watermelon on the bomb must not destroy the car, but an untagged rock must.
    /// </summary>
    static void ForeignTrigger()
    {
        var bomb = Car.GetComponentInChildren<CarBomb_CS>();
        GameObject melon = Piece("Watermelon", 0f);
        melon.tag = "Watermelon";
        Touch(melon, bomb);
        Assert.False(GC.IsDestroyed);
        Touch(Piece("Rock", 0f), bomb);
    }

    [Fact]
    public void Hazards_ThatKillDestroyTheCar()
    {
        foreach (Action hazard in new Action[] { DeathZone, Meteor, NutCracker, ForeignTrigger })
        {
            // A fresh engine and race per hazard keep a destroyed car or leftover hazard from one
            // case out of the next.
            Engine.Reset();
            StartRace();
            hazard();
            // Waits up to one second of game time for the car to be destroyed.
            Engine.RunUntil(() => GC.IsDestroyed, 1f);
        }
    }

    [Fact]
    public void Hazards_ThatPushOrLaunchTheCar()
    {
        StartRace();
        GameObject pad = Piece("BouncePad", 0f, typeof(JumpingElement_CS));
        pad.GetComponent<JumpingElement_CS>().spritesContainer = Part("Sprites", pad.transform).transform;
        // Steps once so the pad initialises before it is touched.
        Engine.Step();
        Touch(pad);
        Assert.True(Body.velocity.y > 20f);
        // Clearing velocity before the second touch shows that the pad launches only once.
        Body.velocity = Vector2.zero;
        Touch(pad);
        Assert.Equal(Vector2.zero, Body.velocity);

        GameObject storm = Engine.Prefab("Storm", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SFX_Element_CS), typeof(Storm_CS));
        storm.GetComponent<Rigidbody2D>().gravityScale = 0f;
        // Gravity is off and push and speed ranges are fixed, so the storm stays on its course and
        // its push is strong enough to check.
        storm.GetComponent<Storm_CS>().Set("pushPowerRange", new Vector2(24f, 30f)).Set("speedRange", new Vector2(4f, 6f));
        new GameObject("Storms", typeof(StormManager_CS)).GetComponent<StormManager_CS>()
            .Set("stormObject", storm).Set("camera", Camera.main).Set("timeBetweenStorms", new Vector2(0.5f, 0.5f));
        Engine.RunUntil(() => GameObject.Find("Storm(Clone)") != null, 2f);
        storm = GameObject.Find("Storm(Clone)");
        // A storm spawns more than 90 units past the right edge of the camera view, then pushes
        // the car left at more than 5 units per second.
        Assert.True(storm.transform.position.x > Camera.main.ViewportToWorldPoint(Vector3.one).x + 90f);
        Touch(storm);
        Engine.RunSeconds(0.5f);
        Assert.True(Body.velocity.x < -5f);
        // Exiting the storm's trigger ends its push before the manhole part.
        Physics2D.TriggerExit(Car.GetComponent<Collider2D>(), storm.GetComponent<Collider2D>());

        var hole = new GameObject("ManHole", typeof(SFX_Element_CS), typeof(ManHole_CS));
        hole.GetComponent<AudioSource>().clip = AudioClip.Create("Water", 5f);
        GameObject water = Part("Water", hole.transform);
        water.SetActive(false);
        hole.GetComponent<ManHole_CS>().Set("water", water).Set("timeInactive", 1f).raycastLayer = 1;
        Body.velocity = Vector2.zero;
        // The car is placed 1.5 above the manhole with zero velocity, so only the water can
        // account for the upward speed below.
        Car.transform.position = hole.transform.position + new Vector3(0f, 1.5f, 0f);
        Engine.RunUntil(() => water.activeSelf, 2f);
        Engine.RunSeconds(0.2f);
        Assert.True(Played("Water"));
        Assert.True(Body.velocity.y > 2f);
        Engine.RunSeconds(1f);
        // After a second of water the upward speed lies between 20 and three above the car's
        // maxYSpeed.
        Assert.InRange(Body.velocity.y, 20f, Car.maxYSpeed + 3f);
    }

    [Fact]
    public void TrackPieces_CollapseSinkBreakSpawnAndSoundAtTheCarsTouch()
    {
        StartRace();
        GameObject ramp = Piece("Ramp", 5f, typeof(CompositeRamp_CS));
        Rigidbody2D[] pieces = Enumerable.Range(0, 2).Select(i => Part("Piece", ramp.transform, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>()).ToArray();
        // The ramp pieces start kinematic, so the collapse can be seen when they turn dynamic.
        foreach (Rigidbody2D piece in pieces) piece.isKinematic = true;
        ramp.GetComponent<CompositeRamp_CS>().Set("elements", pieces).Set("coll", ramp.GetComponent<Collider2D>())
            .Set("particles", Engine.Prefab("Dust")).Set("destroyTime", 1f);
        var platform = new GameObject("Platform", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SinkingElement_CS));
        platform.GetComponent<Rigidbody2D>().isKinematic = true;
        var rock = new GameObject("Rock", typeof(BoxCollider2D), typeof(SmallRock_CS));
        rock.GetComponent<SmallRock_CS>().Set("particles", Engine.Prefab("Pebbles"));
        Engine.Step();

        Touch(ramp);
        // Touching the ramp makes every piece dynamic and disables the ramp's collider at once.
        Assert.True(pieces.All(p => !p.isKinematic) && !ramp.GetComponent<Collider2D>().enabled);
        Physics2D.CollisionEnter(Wheel, platform.GetComponent<Collider2D>());
        Physics2D.CollisionEnter(Wheel, rock.GetComponent<Collider2D>());
        Engine.RunSeconds(1f);
        Assert.True(ramp == null);
        // After the one-second destroyTime the ramp is gone and two dust effects exist.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Dust(Clone)"));
        Assert.True(platform.transform.position.y < -0.2f);
        Physics2D.CollisionExit(Wheel, platform.GetComponent<Collider2D>());
        // The sunk platform needs up to 4.5 seconds after the wheel leaves to return to y 0.
        Engine.RunSeconds(4.5f);
        Assert.Equal(0f, platform.transform.position.y);
        Assert.True(rock == null && GameObject.Find("Pebbles(Clone)") != null);

        GameObject spawner = Piece("SandStormSpawner", 5f, typeof(SandStormSpawner_CS));
        GameObject sand = Engine.Prefab("SandStorm", typeof(BoxCollider2D));
        sand.tag = "SandStorm";
        spawner.GetComponent<SandStormSpawner_CS>().sandstorm = sand;
        Touch(spawner);
        sand = GameObject.Find("SandStorm(Clone)");
        // The sandstorm spawns at (305, 11.5) and the spawner disables its own collider so it
        // fires once; a deleter placed at x 305 is then entered.
        Assert.Equal(new Vector3(305f, 11.5f, 0f), sand.transform.position);
        Assert.False(spawner.GetComponent<Collider2D>().enabled);
        Physics2D.TriggerEnter(sand.GetComponent<Collider2D>(), Piece("SandStormDeleter", 305f, typeof(SandStormDeleter)).GetComponent<Collider2D>());

        GameObject rocketOff = Piece("RocketOff", 5f, typeof(RocketOff_CS));
        Touch(rocketOff);
        Engine.Step();
        // After the rocket-off pickup and one step, both the sandstorm and the pickup are gone.
        Assert.True(sand == null && rocketOff == null);

        var bridge = new GameObject("Bridge", typeof(AudioSource), typeof(BridgeVolume_CS));
        AudioSource creak = bridge.GetComponent<AudioSource>();
        (creak.clip, creak.loop, creak.playOnAwake) = (AudioClip.Create("Creak", 1f), true, false);
        Collider2D plank = Part("Plank", bridge.transform, typeof(BoxCollider2D), typeof(BridgeSound)).GetComponent<Collider2D>();
        Engine.Step();
        Physics2D.CollisionEnter(Car.GetComponent<Collider2D>(), plank);
        Assert.True(creak.isPlaying);
        Physics2D.CollisionExit(Car.GetComponent<Collider2D>(), plank);
        // The creak must outlast the exit by at least 0.1 s and be stopped by 0.3 s.
        Engine.RunSeconds(0.1f);
        Assert.True(creak.isPlaying);
        Engine.RunSeconds(0.2f);
        Assert.False(creak.isPlaying);
        // No error or exception may have been logged anywhere in this sequence of hazards.
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("[Error]") || l.StartsWith("[Exception]"));
    }
}
