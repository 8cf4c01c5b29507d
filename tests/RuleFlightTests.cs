/*
 * Each test loads the game scene with the first car's part levels set, takes its physics,
 * controller and health components, and then steps physics one fixed step at a time. The tests
 * check when bounces apply and how strong they are, floor hits and landing, crash behaviour, and
 * health events with their smoke and wheel effects. The final test needs no scene and checks a
 * compound token on a disabled target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The car in flight: bounces, the floor (crash, landing) and its health.</summary>
public class RuleFlightTests : GameTest
{
    /// <summary>
    /// These fields are filled by Enter, which each test calls first except the token test.
    /// </summary>
    private CarPhysics _physics;
    private CarController _car;
    private CarHealth _health;

    /// <summary>The game scene (tutorials done) with the current car's stats set first.</summary>
    private void Enter(int chassis, int suspension = 0, int tires = 0)
    {
        // The prefs are set before the load so the scene starts with the tutorial finished.
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 2);
        var car = Assets.Cars[0];
        // The part levels are set on the asset before the load, so the scene's car reads them.
        car.Chassis.Current = chassis;
        car.Suspension.Current = suspension;
        car.Tires.Current = tires;
        Do("load Game");
        Host.Run(0.5f);
        _physics = Host.Find<CarPhysics>()[0];
        _car = Host.Find<CarController>()[0];
        _health = Host.Find<CarHealth>()[0];
    }

    /// <summary>Runs fixed steps, one a frame.</summary>
    private static void Steps(int n)
    {
        // The frame time is set to the fixed step so each Host.Frame advances physics exactly
        // once. The finally block restores it even if a frame throws.
        var frame = Host.FrameTime;
        Host.FrameTime = Time.fixedDeltaTime;
        try
        {
            for (int i = 0; i < n; i++) Host.Frame();
        }
        finally
        {
            Host.FrameTime = frame;
        }
    }

    /// <summary>
    /// This allows a tolerance of 0.001 either way.
    /// </summary>
    private static void Near(float expected, float actual) { Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f); }

    [Fact]
    public void BouncesMergeToTheStrongestForTheNextStepAndCarPropertiesClampThem()
    {
        Enter(4, 10, 10); // suspension bounces 1.5 times, tires grip 1.25 times
        _car.Launch(30f, 60f);
        Steps(1);
        var v = _physics.Velocity;
        // With merging on, both bounces only queue. The next step applies the strongest of each
        // axis: 0.5 vertical (against 0.3) and 1 horizontal (against 0.6).
        _physics.Bounce(0.5f, 0.6f);
        _physics.BounceWithCarProperties(0.2f, 0.8f); // 0.3, 1
        Assert.Equal(v, _physics.Velocity);
        Steps(1);
        Near(v.x, _physics.Velocity.x);
        // Vertical speed is reflected upward before gravity acts.
        Near(Mathf.Abs(v.y) * 0.5f - 0.8f, _physics.Velocity.y); // then a step of gravity: 40 * 0.02

        // With merging off, BounceWithCarProperties changes the velocity immediately.
        _physics.MergeBounces = false;
        v = _physics.Velocity;
        _physics.BounceWithCarProperties(0.5f, 0.5f); // 0.75, 0.625 at once
        Near(v.x * 0.625f, _physics.Velocity.x);
        Near(Mathf.Abs(v.y) * 0.75f, _physics.Velocity.y);
        v = _physics.Velocity;
        _physics.BounceWithCarProperties(1f, 1f); // never above 1
        Assert.Equal(v, _physics.Velocity);
    }

    [Fact]
    public void FloorDamagesAboveCrashSpeedBouncesAndLandsOnce()
    {
        Enter(4);
        var health = new List<float>();
        // Every value that HealthChanged reports is recorded in order.
        _health.HealthChanged += health.Add;
        int floors = 0, landed = 0;
        _physics.FloorCollision += () => floors++;
        _physics.OnLanded.AddListener(x => landed++);

        _car.Launch(20f, -89.9f); // hits the floor at 20.8 m/s: no damage, bounces 0.3 back up
        Steps(1);
        Assert.Equal(1, floors);
        // This is the velocity at the floor hit, before the bounce is applied.
        var hit = _physics.Velocity.y;
        Assert.InRange(hit, -30f, -5f);
        Steps(1);
        Near(-hit * 0.3f - 0.8f, _physics.Velocity.y);
        Assert.Empty(health);
        // A hundred steps let the bounces die out. Landing is counted once even though the car
        // hits the floor several times.
        Steps(100);
        Assert.True(_physics.IsSleeping);
        Assert.True(floors > 1);
        Assert.Equal(1, Assets.GameStats.GetStatistic(Statistic.CarLanded, Timeframe.InTotal));
        Assert.Equal(1, landed);

        // The car is reset before the second launch so it starts from the launch position again.
        _car.Reset();
        _car.Launch(40f, -89.9f); // 40.8 m/s: over the crash speed of 30
        Steps(1);
        Assert.True(_physics.Velocity.y < -30f);
        // The event reports 1, then 0.75 after one hit, and the car doesn't crash.
        Assert.Equal(new[] { 1f, 0.75f }, health);
        Assert.False(_health.HasCrashed);
    }

    [Fact]
    public void CrashedCarStopsDeadOnTheFloorWithoutTheLandedAction()
    {
        Enter(4);
        _health.CrashCar();
        Host.Run(0.5f); // the crash's freeze frame
        _car.Launch(20f, -89.9f);
        var landed = Assets.GameStats.GetStatistic(Statistic.CarLanded, Timeframe.InTotal);
        // The first step reaches the floor while still moving. The next step stops the car dead
        // without bouncing or logging a landing.
        Steps(1);
        Assert.False(_physics.IsSleeping);
        Steps(1);
        Assert.True(_physics.IsSleeping);
        Assert.Equal(Vector3.zero, _physics.Velocity);
        Assert.Equal(landed, Assets.GameStats.GetStatistic(Statistic.CarLanded, Timeframe.InTotal));
    }

    [Fact]
    public void HealthWarnsAtAQuarterAndCrashesAtZeroOnce()
    {
        Enter(4);
        var health = new List<float>();
        _health.HealthChanged += health.Add;
        // Smoke is found by child name and wheels are counted as DynamicPropController children.
        // There are four before any crash.
        System.Func<bool> smoking = () => _car.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith("Smoke"));
        System.Func<int> wheels = () => _car.GetComponentsInChildren<DynamicPropController>().Length;
        Assert.Equal(4, wheels());

        // Two hits bring health to 0.5 with no smoke yet. One more brings it to 0.25, which starts
        // the smoke.
        _health.DamageCar(2);
        Assert.False(smoking());
        _health.DamageCar();
        Assert.True(smoking());
        // While the car is invincible, a hit changes nothing and raises no event.
        _health.Invincible = true;
        _health.DamageCar();
        _health.Invincible = false;
        Assert.Equal(new[] { 0.5f, 0.25f }, health);

        // Health stops at 0, and the event keeps reporting 0. CarCrashes is still counted only
        // once.
        _health.DamageCar(5);
        _health.DamageCar();
        Host.Run(0.5f);
        Assert.True(_health.HasCrashed);
        Assert.Equal(new[] { 0.5f, 0.25f, 0f, 0f, 0f }, health); // the second hit crashes nothing more
        Assert.Equal(1, Assets.GameStats.GetStatistic(Statistic.CarCrashes, Timeframe.InTotal));
        Assert.False(smoking());
        // The crash removes the smoke and the wheels.
        Assert.Equal(0, wheels());

        // Reset restores full health, reports 1 and brings back the four wheels.
        _health.Reset();
        Assert.False(_health.HasCrashed);
        Assert.Equal(1f, health.Last());
        Assert.Equal(4, wheels());
        Host.Frame();
        _health.DamageCar(3);
        Assert.Equal(0.25f, _health.NormalizedHealth);
        Assert.True(smoking()); // the warning and the crash play again after a reset
        // Calling CrashCar directly counts a second crash after the reset.
        _health.CrashCar();
        Assert.Equal(2, Assets.GameStats.GetStatistic(Statistic.CarCrashes, Timeframe.InTotal));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void ADisabledCompoundTokenStopsWithoutBeingDestroyed()
    {
        var target = new GameObject("Target");
        // The token acts on a target that is then disabled. After a frame the token must still
        // exist by Unity's null check.
        var token = Prefabs.Landed.PerformActionWithToken(target, target);
        target.SetActive(false);
        Host.Frame();
        Assert.True(token != null);
    }
}
