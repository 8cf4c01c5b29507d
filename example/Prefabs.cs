// The models and prefabs that the scenes load or spawn: each car's model under its PrefabName (fixture
// points, wheels), the ramp model, caravans, ground chunks with their props, effects, the last hope's
// blimp and falling caravan, the friend score marker, and the actions the car and the caravans run.
using System;
using UnityEngine;

public static class Prefabs
{
    /// <summary>The ground caravans, rarest first (the spawners' priority order), and their chances.</summary>
    public static CaravanController[] Caravans;
    /// <summary>
    /// There are nine values, the same count as the Caravans array built in Create, so they pair by
    /// index: Megaton 0.02 through Normal 0.45.
    /// </summary>
    public static float[] CaravanChances = { 0.02f, 0.05f, 0.08f, 0.11f, 0.14f, 0.18f, 0.23f, 0.28f, 0.45f };
    public static CaravanController FlyingCaravan;
    public static ChunkProperties StartChunk;
    public static GameObject Blimp, FallingCaravan;
    public static FriendScoreMarker FriendMarker;
    public static BaseAction PerfectLaunch, LastHope, Landed, Floor, FloorCrash, CrashedOnFloor, Crashed, HealthWarning, AirTime;

    /// <summary>
    /// Indexed in step with Enum.GetNames(typeof(CarFixturePoint)), so it needs at least as many
    /// entries as that enum has names.
    /// </summary>
    private static readonly Vector3[] FixtureAt =
    {
        new Vector3(0f, -0.3f, 0f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0f, 2.1f), new Vector3(0f, 0f, -2.1f),
        new Vector3(0.9f, 0f, 0f), new Vector3(0f, -0.5f, 0.5f), new Vector3(0f, 0.9f, 1.2f), new Vector3(0f, 1f, -0.5f),
    };

    public static void Create()
    {
        // Cars: the fixture points are the model's direct children; the wheels come off in a crash.
        var wheel = B.Go("Wheel");
        B.Mesh(wheel, 0.8f, 0.8f, 0.3f);
        // One wheel prefab is made before the loop, and its DynamicPropController is given to
        // every car's DynamicPropsLoader.
        var wheelProp = wheel.Add<DynamicPropController>();
        wheel.Add<Rigidbody>("m_isKinematic", true);
        Host.Prefab(wheel);
        var fixtures = Enum.GetNames(typeof(CarFixturePoint));
        foreach (var car in Assets.Cars)
        {
            var model = B.Go(car.name);
            B.Mesh(model, 1.8f, 1.4f, 4.2f);
            model.Add<Animator>();
            // Each fixture child takes the enum name as its name and gets its offset from
            // FixtureAt at the same index.
            for (int i = 0; i < fixtures.Length; i++) B.Go(fixtures[i], model.transform).transform.localPosition = FixtureAt[i];
            var wheels = new Transform[4];
            // Even i is left (x -0.8) and odd i is right (x 0.8); i below 2 is front (z 1.4), the
            // rest rear (z -1.4). So i = 3 gives WheelRearRight at (0.8, -0.4, -1.4).
            for (int i = 0; i < 4; i++)
                wheels[i] = B.Go("Wheel" + (i < 2 ? "Front" : "Rear") + (i % 2 == 0 ? "Left" : "Right"), model.transform).At(i % 2 == 0 ? -0.8f : 0.8f, -0.4f, i < 2 ? 1.4f : -1.4f).transform;
            model.Add<DynamicPropsLoader>("_wheelPrefab", wheelProp, "_wheelTransforms", wheels);
            // Each model is registered under the car's PrefabName.
            Host.RegisterResource(car.PrefabName, model);
        }
        var ramp = B.Go("Ramp");
        B.Mesh(ramp, 12.75f, 0.5f, 3f);
        Host.RegisterResource("Models/Ramp", ramp);

        // The car's actions.
        var shake = Shake(0.3f, 2f);
        var boom = Fx("Explosion", SpawnActionParent.None, 1f);
        PerfectLaunch = All("PerfectLaunch", Sfx("PerfectLaunch"), Fx("Sparkle", SpawnActionParent.Target, 1f), shake);
        LastHope = All("LastHope", Bounce(1f, 1f, new Vector3(45f, 45f, 0f), false), Sfx("LastHopeBoost"), boom, shake);
        Landed = All("Landed", Log(Statistic.CarLanded), Sfx("Landed"));
        Floor = All("Floor", Bounce(0.3f, 0.75f, Vector3.zero, true), Sfx("FloorHit"), Fx("Dust", SpawnActionParent.None, 0.5f));
        FloorCrash = All("FloorCrash", Damage(1), Sfx("FloorCrash"), shake);
        CrashedOnFloor = All("CrashedOnFloor", boom, Shake(0.5f, 4f), Sfx("Wreck"));
        // The crash's fire gets a life of 0, so Fx gives it no RecycleAfterDelay.
        Crashed = All("Crashed", Log(Statistic.CarCrashes), Spin(8f), Fx("Fire", SpawnActionParent.Target, 0f), Sfx("Crash"), B.Asset<FreezeAction>("Freeze", "_freezeTime", 0.15f));
        HealthWarning = Fx("Smoke", SpawnActionParent.Target, 0f);
        AirTime = Log(Statistic.AirTime);

        // Caravans: each hit bounces (only while falling), damages and pays; special ones do more.
        var falling = B.Asset<VelocityRequirement>("Falling");
        // The always-met requirement is used only by the Megaton caravan's freeze.
        var always = B.Asset<FixedRequirement>("Always", "_requirementIsMet", true);
        var blown = Log(Statistic.CaravanBlown);
        // The shared hit picks between two sounds with weights 2 and 1 and, on every caravan, also
        // logs CaravanBlown, deals 1 damage and spawns the explosion.
        var hit = All("CaravanHit", blown, Damage(1), boom, B.Asset<RandomAction>("CaravanSfx", "_randomPairs", new[] { Pair("RandomPair", "Weight", 2, "Action", Sfx("CaravanHit1")), Pair("RandomPair", "Weight", 1, "Action", Sfx("CaravanHit2")) }));
        var bounce = Bounce(0.3f, 0.8f, new Vector3(0f, 2f, 0f), true, falling);
        // The hit is appended last, so each kind's own actions come before the shared hit in its
        // compound action.
        Func<string, BaseAction[], BaseAction> kind = (name, extra) => All(name, Append(extra, hit));
        // topAction is shared by the stacked top caravan and by FlyingCaravan.
        var topAction = kind("StackedHit", new[] { bounce, Log(Statistic.AirCaravansBlown), Reward(1, 0) });
        var top = Caravan("StackedTop", topAction, 0f);
        // A tall trailer with two caravans stacked behind its pivot, so they pass the recycle limit (and leave it) first.
        var stack = B.Go("StackedCaravan");
        B.Mesh(stack, 4f, 1f, 2f);
        stack.Add<StackedCaravanController>("_caravan", top, "_spawnTransforms", new[] { B.Go("Stack1", stack.transform).At(-4f, 2.6f).transform, B.Go("Stack2", stack.transform).At(-4f, 5.2f).transform });
        var normal = kind("NormalHit", new[] { bounce, Reward(1, 0) });
        Caravans = new[]
        {
            Caravan("Megaton", kind("MegatonHit", new[] { Bounce(0.8f, 1f, new Vector3(5f, 20f, 0f), false), Log(Statistic.MegatonCaravansHit), Damage(2), Shake(0.6f, 5f), B.Asset<FreezeAction>("MegaFreeze", "_freezeTime", 0.3f, "_requirements", new[] { always }), Spin(12f) }), 0f),
            Caravan("Golden", kind("GoldenHit", new[] { bounce, Log(Statistic.GoldCaravansHit), Reward(10, 0), B.Asset<DelayedAction>("Cheer", "_nextAction", Sfx("Cheer", false), "_delay", 0.5f) }), 0f),
            Caravan("Gem", kind("GemHit", new[] { bounce, Log(Statistic.GemCaravansHit), Reward(0, 1) }), 0f),
            Caravan("Tnt", kind("TntHit", new[] { Bounce(0.6f, 1f, new Vector3(0f, 12f, 0f), false), Log(Statistic.TNTCaravansHit), Damage(1), shake }), 0f),
            Caravan("Nitro", kind("NitroHit", new[] { Bounce(0.4f, 1f, new Vector3(15f, 3f, 0f), false), Log(Statistic.NitroCaravansHit) }), 0f),
            Caravan("Iron", kind("IronHit", new[] { Bounce(0.3f, 0.6f, Vector3.zero, true, falling), Log(Statistic.IronCaravansHit), Damage(1) }), 0f),
            Caravan("Fancy", kind("FancyHit", new[] { bounce, Log(Statistic.FancyCaravansHit), Reward(3, 0) }), 0f),
            Host.Prefab(stack).GetComponent<CaravanController>(),
            Caravan("Normal", normal, 0f),
        };
        // Only this caravan gets a nonzero speed: a velocity of (-2, 0, 0) through
        // CaravanMovement.
        FlyingCaravan = Caravan("Flying", topAction, -2f);

        // Ground chunks: a balloon prop floats above the caravans; the start chunk has parked caravans.
        var parked = B.Go("ParkedCaravan");
        B.Mesh(parked, 4f, 2.5f, 2f);
        var chunks = new[] { Chunk("StartChunk"), Chunk("FieldChunk"), Chunk("FarmChunk") };
        // Only the start chunk gets parked caravans: five at x 10, spaced 5 to 8 apart, spawned on
        // Awake.
        B.Go("ParkedCaravans", chunks[0].transform).At(10f, 0f).Add<LegacyCaravanSpawner>("_instances", 5, "_minSpacing", 5f, "_maxSpacing", 8f, "_spawnOnAwake", true,
            "_caravanPrefab", Host.Prefab(parked).transform, "_spawnPairs", new[] { Pair("SpawnPair", "Prefab", parked.transform, "Weight", 1) });
        // Every chunk, the start chunk included, lists only Field and Farm as next chunks, so the
        // start chunk never follows another chunk.
        foreach (var chunk in chunks) Host.Set(chunk, "_nextChunks", new[] { chunks[1], chunks[2] });
        StartChunk = chunks[0];

        // The last hope's blimp (its caravan swings below) and the caravan it drops.
        Blimp = B.Go("CaravanBlimp");
        B.Mesh(Blimp, 8f, 3f, 3f);
        // The hanging caravan sits 3 below the blimp and is given a speed of 2 and a radius of
        // 0.3.
        B.Go("HangingCaravan", Blimp.transform).At(0f, -3f).Add<TempMover>("_speed", 2f, "_radius", 0.3f);
        Host.Prefab(Blimp);
        FallingCaravan = B.Go("FallingCaravan");
        B.Mesh(FallingCaravan, 4f, 2.5f, 2f);
        Host.Prefab(FallingCaravan);
        var marker = B.Ui("FriendScoreMarker", null);
        FriendMarker = marker.Add<FriendScoreMarker>("_text", B.Text("FriendName", marker.transform));
        Host.Prefab(marker);
    }

    private static CaravanController Caravan(string name, BaseAction action, float speed)
    {
        var go = B.Go(name + "Caravan");
        // The bounds are centred at y 1.25 with height 2.5, so they span y 0 to 2.5 above the
        // pivot. The 2D collider's offset and size below cover the same span.
        B.Mesh(go, 4f, 2.5f, 2f).bounds = new Bounds(new Vector3(0f, 1.25f, 0f), new Vector3(4f, 2.5f, 2f));
        go.Add<BoxCollider2D>("m_size", new Vector2(4f, 2.5f), "m_offset", new Vector2(0f, 1.25f));
        // The caravan is destroyed once its action has been applied.
        go.Add<ApplyActionOnCollision>("_action", action, "_destroyAfterEffectIsApplied", true);
        go.Add<CaravanShadow>();
        // A speed of 0 adds no movement component.
        if (speed != 0f) go.Add<CaravanMovement>("_velocity", new Vector3(speed, 0f, 0f));
        Host.Prefab(go);
        return go.Add<CaravanController>();
    }

    private static ChunkProperties Chunk(string name)
    {
        var go = B.Go(name);
        var ground = B.Go("GroundMesh", go.transform).At(50f, -0.5f);
        var chunk = go.Add<ChunkProperties>("_rendererForBounds", B.Mesh(ground, 100f, 1f, 40f));
        var prop = B.Go("BalloonProp", go.transform).At(70f, 17f);
        var balloon = B.Go("Balloon", prop.transform);
        B.Mesh(balloon, 2f, 2f, 2f);
        // The balloon is the released prop, while the trigger and its 2×2 collider sit on its
        // parent BalloonProp.
        var released = balloon.Add<DynamicPropController>("_explosionScaleFactor", 0.5f);
        balloon.Add<Rigidbody>("m_isKinematic", true);
        prop.Add<DynamicPropTriggerRelease>("_collider2D", prop.Add<BoxCollider2D>("m_size", new Vector2(2f, 2f)), "_prop", released, "_explosionOffset", new Vector3(-3f, 17f, 0f));
        Host.Prefab(go);
        return chunk;
    }

    /// <summary>An effect prefab (recycled after its life, or by its action's token when life is 0) and the action that spawns it.</summary>
    private static BaseAction Fx(string name, SpawnActionParent parent, float life)
    {
        var fx = B.Go(name);
        // A life of 0 adds no recycler, leaving the effect to its action's token; every effect
        // uses a pool size of 4.
        if (life > 0f) fx.Add<RecycleAfterDelay>("_delay", life);
        return B.Asset<SpawnAction>("Spawn" + name, "_fx", Host.Prefab(fx), "_parent", parent, "_poolSize", 4);
    }

    /// <summary>One of the game's internal serializable pairs (RandomPair, SpawnPair), boxed.</summary>
    private static object Pair(string type, params object[] fields) { return Host.Set(Activator.CreateInstance(typeof(BaseAction).Assembly.GetType(type)), fields); }

    private static BaseAction[] Append(BaseAction[] actions, BaseAction action)
    {
        // A new array is built, so the caller's array is left unchanged; for example, 3 actions
        // become 4, with the added action last.
        var all = new BaseAction[actions.Length + 1];
        actions.CopyTo(all, 0);
        all[actions.Length] = action;
        return all;
    }

    private static BaseAction All(string name, params BaseAction[] actions) { return B.Asset<CompoundAction>(name, "_actions", actions); }
    /// <summary>
    /// Each log action is named "Log" followed by the statistic, for example LogAirTime.
    /// </summary>
    private static BaseAction Log(Statistic statistic) { return B.Asset<LogAction>("Log" + statistic, "_gameStats", Assets.GameStats, "_statistic", statistic); }
    private static BaseAction Sfx(string name, bool atTarget = true) { return B.Asset<SfxAction>(name, "_audioClip", B.Clip(name), "_playAtTargetLocation", atTarget); }
    private static BaseAction Damage(int amount) { return B.Asset<DamageAction>("Damage" + amount, "_damageAmount", amount); }
    private static BaseAction Reward(int coins, int gems) { return B.Asset<RewardAction>("Reward", "_coinReward", coins, "_gemsReward", gems, "_wallet", Assets.Wallet); }
    private static BaseAction Spin(float scale) { return B.Asset<SpinAction>("Spin", "_spinScale", scale); }
    private static BaseAction Shake(float duration, float amplitude)
    {
        return B.Asset<CameraShakeAction>("Shake", "_duration", duration, "_amplitude", new Vector3(amplitude, amplitude, 0f), "_shakeType", GoShakeType.Eulers);
    }

    /// <summary>
    /// With no requirements passed, params gives an empty array, so that bounce has no requirement.
    /// </summary>
    private static BaseAction Bounce(float bounce, float friction, Vector3 impulse, bool carProperties, params BaseRequirement[] requirements)
    {
        return B.Asset<BounceAction>("Bounce", "_response", new BounceResponse { Bounce = bounce, Friction = friction }, "_explosionImpulse", impulse,
            "_useCarPropertiesForBounce", carProperties, "_requirements", requirements);
    }
}
