/*
 * Each test builds challenge and condition assets the way the editor loads them, then asserts what
 * they report against the game state's statistics, wallet and current car and humdinger. Make and
 * Value set private fields by name before the object is used. Most checks drive the state with
 * GameStats.LogEvent or by setting a current index, then read IsMet, GetProgress or the challenge
 * number. Some tests depend on statistics kept from their own earlier steps, so the order of steps
 * inside a test matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Challenges: completion and reward, looping, dynamic values, every condition kind, random picks.</summary>
public class RuleChallengeTests : GameTest
{
    /// <summary>An asset built as the editor loads one: fields set before its OnEnable.</summary>
    private static T Make<T>(params object[] fields) where T : ScriptableObject
    {
        // The asset is assigned inside the callback given to Host.Hold, so Make returns it only
        // after that call has run the callback. The fields come as name and value pairs, such as
        // "_loopIndex", 1.
        T asset = null;
        Host.Hold(() => asset = B.Asset<T>(typeof(T).Name, fields));
        return asset;
    }

    private static DynamicChallengeValue Value(DynamicChallengeValue.ScaleMode mode, int baseValue, int offset = 0, float scale = 1f, int rounding = 5)
    {
        // The same name and value pairs go to Host.Set. With the default rounding of 5, results
        // snap to multiples of 5, as the cases in DynamicValuesScaleWithTheChallengeNumberAndRound
        // show.
        return Host.Set(new DynamicChallengeValue(), "_scaleMode", mode, "_baseValue", baseValue, "_offset", offset, "_scale", scale, "_rounding", rounding);
    }

    [Fact]
    public void MetChallengePaysItsRewardAndTheNextHasItsDynamicTarget()
    {
        var s = Assets.GameState;
        // On a fresh state the first challenge isn't met until a car has launched.
        Assert.False(s.CheckChallengeCompletion());
        s.GameStats.LogEvent(Statistic.CarsLaunched);
        // Completing pays 50 coins, moves to challenge 1 and clears IsFirstRun. The in-challenge
        // launch count goes back to 0 while the total keeps it.
        Assert.True(s.CheckChallengeCompletion());
        Assert.Equal(50, s.Wallet.Coins);
        Assert.Equal(1, s.CurrentChallengeNumber);
        Assert.False(s.IsFirstRun);
        Assert.Equal(0, s.GameStats.GetStatistic(Statistic.CarsLaunched, Timeframe.InChallenge));
        Assert.Equal(1, s.GameStats.GetStatistic(Statistic.CarsLaunched, Timeframe.InTotal));

        // Challenge 1: 100 m + 20 a challenge, 100 coins + 10 a challenge.
        Assert.Equal("Fly 120 m in one launch", s.CurrentChallenge.Description);
        // The reward is 100 + 10 × 1 = 110.
        Assert.Equal(110, s.CurrentChallenge.CoinReward);
        s.GameStats.LogEvent(Statistic.DistanceTravelled, 119);
        Assert.Equal("119/120", s.ChallengeProgress);
        Assert.False(s.CheckChallengeCompletion());
        // LogEvent with no amount adds one, taking 119 to the 120 target.
        s.GameStats.LogEvent(Statistic.DistanceTravelled);
        Assert.True(s.CheckChallengeCompletion());
        // The 50 coins already held plus 110 make 160.
        Assert.Equal(160, s.Wallet.Coins);
        Assert.Equal(2, s.CurrentChallengeNumber);
    }

    [Fact]
    public void ChallengesLoopFromTheLoopIndex()
    {
        // There are four distinct assets, so Array.IndexOf can tell which one is current.
        var list = new BaseChallenge[4];
        for (int i = 0; i < list.Length; i++) list[i] = Make<BaseChallenge>();
        // Passing the last challenge restarts the list at _loopIndex 1, not at 0.
        var challenges = Make<Challenges>("_challengeList", list, "_loopIndex", 1);
        var seen = new List<int>();
        for (int n = 0; n < 9; n++)
        {
            seen.Add(Array.IndexOf(list, challenges.CurrentChallenge));
            challenges.CompleteChallenge(Assets.GameState);
        }
        // Nine completions visit 0 to 3 once, then cycle 1, 2, 3.
        Assert.Equal(new[] { 0, 1, 2, 3, 1, 2, 3, 1, 2 }, seen);
        // The ninth completion left index 2 and moved on to index 3.
        Assert.Same(list[2], challenges.PreviousChallenge);
        Assert.Same(list[3], challenges.CurrentChallenge);
    }

    [Fact]
    public void DynamicValuesScaleWithTheChallengeNumberAndRound()
    {
        var none = DynamicChallengeValue.ScaleMode.None;
        var linear = DynamicChallengeValue.ScaleMode.Linear;
        var exponential = DynamicChallengeValue.ScaleMode.Exponential;
        // Each tuple holds a value, a challenge number and the expected result. Linear with scale
        // 10 at number 3 gives 100 + 30 = 130. Offset 2 makes the number 5, so 100 + 50 = 150.
        // Offset -5 makes it -2, which counts as 0, so the result stays 100. Mode None ignores the
        // number.
        var cases = new[]
        {
            Tuple.Create(Value(none, 100, 0, 10f), 7, 100),
            Tuple.Create(Value(linear, 100, 0, 10f), 3, 130),
            Tuple.Create(Value(linear, 100, 0, 3f), 8, 125),   // 124 to the nearest 5
            Tuple.Create(Value(linear, 100, 2, 10f), 3, 150),
            Tuple.Create(Value(linear, 100, -5, 10f), 3, 100), // a negative offset number counts as 0
            Tuple.Create(Value(exponential, 10, 0, 2f), 4, 25), // 10 + 4^2 = 26
        };
        foreach (var c in cases)
        {
            // UpdateValue returns the new value and also leaves it in Value.
            Assert.Equal(c.Item3, c.Item1.UpdateValue(c.Item2));
            Assert.Equal(c.Item3, c.Item1.Value);
        }
    }

    [Fact]
    public void StatConditionsCompareInTheirTimeframeAndShowProgress()
    {
        var stats = Assets.GameStats;
        // Every condition built here watches AirTime. Only the comparator, target, timeframe and
        // units differ.
        Func<Comperator, int, Timeframe, StatMeasuringUnits, StatCondition> stat = (comparator, value, timeframe, units) =>
            Make<StatCondition>("_statistic", Statistic.AirTime, "_comperator", comparator, "_value", value, "_timeframe", timeframe, "_statMeasuringUnits", units);
        var atLeast = stat(Comperator.GreaterThan, 3, Timeframe.InLaunch, StatMeasuringUnits.Generic);
        var exactly = stat(Comperator.ExactlyIs, 3, Timeframe.InLaunch, StatMeasuringUnits.Generic);
        var atMost = stat(Comperator.LessThan, 3, Timeframe.InLaunch, StatMeasuringUnits.Generic);
        var total = stat(Comperator.GreaterThan, 3, Timeframe.InTotal, StatMeasuringUnits.Generic);
        var ms = stat(Comperator.GreaterThan, 3000, Timeframe.InLaunch, StatMeasuringUnits.Milliseconds);
        // GreaterThan and LessThan both pass at exactly 3, so they act as at least and at most.
        // The GreaterThan progress is capped at its target, so 5 logged shows 3/3.
        var rows = new[]
        {
            // logged, at least, exactly, at most, its progress
            Tuple.Create(2, false, false, true, "2/3"),
            Tuple.Create(3, true, true, true, "3/3"),
            Tuple.Create(5, true, false, false, "3/3"),
        };
        foreach (var r in rows)
        {
            // Only the launch timeframe is reset for each row, so the total grows to 2 + 3 + 5 =
            // 10.
            stats.Reset(Timeframe.InLaunch);
            stats.LogEvent(Statistic.AirTime, r.Item1);
            Assert.Equal(new[] { r.Item2, r.Item3, r.Item4 }, new[] { atLeast.IsMet(Assets.GameState), exactly.IsMet(Assets.GameState), atMost.IsMet(Assets.GameState) });
            Assert.Equal(r.Item5, atLeast.GetProgress(Assets.GameState));
        }
        // ExactlyIs reports the raw count without the cap.
        Assert.Equal("5/3", exactly.GetProgress(Assets.GameState));
        stats.Reset(Timeframe.InLaunch);
        Assert.False(atLeast.IsMet(Assets.GameState));
        Assert.True(total.IsMet(Assets.GameState)); // 10 in total
        // Millisecond units show whole seconds. 2999 ms shows 2, not 3, against a target of 3000
        // ms, which is shown as 3.
        stats.LogEvent(Statistic.AirTime, 2999);
        Assert.Equal("2/3", ms.GetProgress(Assets.GameState));
        Assert.Equal(3, ms.GetConditionDescriptionValue());

        // The humdinger picks the statistic; another humdinger keeps the last pick.
        var byHumdinger = Make<HumdingerBasedStatCondition>("_humdingers", new[] { Assets.Humdingers[0], Assets.Humdingers[1] },
            "_statistics", new[] { Statistic.ThrustTime, Statistic.GlideTime }, "_statistic", Statistic.AirTime, "_statValue", Value(DynamicChallengeValue.ScaleMode.None, 4));
        // Mode None sets the target to 4 whatever the number.
        byHumdinger.UpdateDynamicValues(1);
        stats.LogEvent(Statistic.GlideTime, 4);
        // Index 0 maps to ThrustTime, where nothing is logged. Index 1 maps to GlideTime, where 4
        // is logged.
        Assets.GameState.CurrentHumdingerIndex = 0;
        Assert.False(byHumdinger.IsMet(Assets.GameState));
        Assets.GameState.CurrentHumdingerIndex = 1;
        Assert.True(byHumdinger.IsMet(Assets.GameState));
        // Index 3 isn't in _humdingers, so the condition still reads GlideTime.
        Assets.GameState.CurrentHumdingerIndex = 3;
        Assert.Equal("4/4", byHumdinger.GetProgress(Assets.GameState));
    }

    [Fact]
    public void CarAndHumdingerConditionsFollowTheGameState()
    {
        var s = Assets.GameState;
        var cars = Assets.Cars;
        var humdingers = Assets.Humdingers;
        var perf = Make<PerformanceCondition>("_performance", Performance.Tires, "_value", 3);
        // Each row pairs a condition with the state change that should satisfy it. Rows run in
        // order, so an earlier action, such as switching to car 5, is the state a later row reads.
        var rows = new List<Tuple<Condition, Action>>
        {
            Tuple.Create<Condition, Action>(Make<CarWeightCondition>("_weight", CarWeight.Medium), () => s.CurrentCarIndex = 1),
            Tuple.Create<Condition, Action>(Make<CarCoolFactorCondition>("_coolFactor", CarCoolFactor.ExtraLarge), () => s.CurrentCarIndex = 5),
            Tuple.Create<Condition, Action>(perf, () => cars[5].Tires.Current = 3),
            Tuple.Create<Condition, Action>(Make<CarCondition>("_car", cars[1]), () => cars[1].IsPurchased = true),
            Tuple.Create<Condition, Action>(Make<HumdingerCondition>("_humdinger", humdingers[1]), () => humdingers[1].IsPurchased = true),
            Tuple.Create<Condition, Action>(Make<HumdingerPurchasedCondition>("_humdinger", humdingers[2]), () => humdingers[2].IsPurchased = true),
            Tuple.Create<Condition, Action>(Make<HumdingerEquippedCondition>("_humdinger", humdingers[0]), () => s.CurrentHumdingerIndex = 0),
            Tuple.Create<Condition, Action>(Make<HumdingerTypeCondition>("_category", Category.Gliding), () => s.CurrentHumdingerIndex = 1),
        };
        foreach (var row in rows)
        {
            // The type name is the failure message, so a failing row names itself.
            Assert.False(row.Item1.IsMet(s), row.Item1.GetType().Name);
            // Before its tires are raised, the current car reads 2 against a target of 3.
            if (row.Item1 == perf) Assert.Equal("2/3", perf.GetProgress(s));
            row.Item2();
            Assert.True(row.Item1.IsMet(s), row.Item1.GetType().Name);
        }
        // Once the condition is met, its progress is empty.
        Assert.Equal("", perf.GetProgress(s));
        Assert.False(Make<NeverCondition>().IsMet(s));
        Assert.False(Make<CaravanTypeCondition>().IsMet(s));
    }

    [Fact]
    public void RandomPicksStayTheSameForAChallengeNumber()
    {
        var s = Assets.GameState;
        // All humdingers are owned, so ownership never blocks a pick.
        foreach (var h in Assets.Humdingers) h.IsPurchased = true;
        var potentials = new[] { Statistic.IronCaravansHit, Statistic.GoldCaravansHit, Statistic.GemCaravansHit };
        var randomStat = Make<RandomStatCondition>("_potentialStatistics", potentials, "_timeframe", Timeframe.InLaunch, "_statValue", Value(DynamicChallengeValue.ScaleMode.None, 1));
        var equipped = Make<RandomHumdingerEquippedCondition>("_humdingers", Assets.Humdingers);
        var owned = Make<RandomHumdingerCondition>("_humdingers", Assets.Humdingers);
        // The last challenge in the list is expected to be a RandomChallenge.
        var random = (RandomChallenge)Assets.ChallengeList.Last();
        // For challenge number n, picks records four things, joined by bars. They are the first
        // word of the random challenge's description, the index of the statistic that meets
        // randomStat, the index of the humdinger that meets the equipped condition, and the owned
        // condition's description value.
        Func<int, string> picks = n =>
        {
            random.UpdateDynamicValues(n);
            randomStat.UpdateDynamicValues(n);
            equipped.UpdateDynamicValues(n);
            owned.UpdateDynamicValues(n);
            // Each candidate statistic is tried alone: launch stats are cleared, then it is logged
            // once, which meets the target of 1.
            var stat = Array.FindIndex(potentials, p =>
            {
                Assets.GameStats.Reset(Timeframe.InLaunch);
                Assets.GameStats.LogEvent(p);
                return randomStat.IsMet(s);
            });
            // Each humdinger is equipped in turn until the equipped condition accepts one.
            // FindIndex gives -1 if none does.
            var equip = Array.FindIndex(Assets.Humdingers, h =>
            {
                s.CurrentHumdingerIndex = Array.IndexOf(Assets.Humdingers, h);
                return equipped.IsMet(s);
            });
            return string.Join("|", random.Description.Split(' ')[0], stat, equip, owned.GetConditionDescriptionValue());
        };
        var first = Enumerable.Range(10, 30).Select(picks).ToList();
        // Each of the four parts must differ somewhere across numbers 10 to 39, so the picks
        // depend on the number.
        foreach (var part in Enumerable.Range(0, 4)) Assert.True(first.Select(p => p.Split('|')[part]).Distinct().Count() > 1, "pick " + part + " never changes");
        // Going through the numbers in reverse order must give the same list, so a pick depends
        // only on its number, not on the order of calls.
        Assert.Equal(first, Enumerable.Range(10, 30).Reverse().Select(picks).Reverse());
        // This re-selects the picks for number 10 before equipping the humdinger recorded for it.
        picks(10);
        s.CurrentHumdingerIndex = int.Parse(first[0].Split('|')[2]);
        Assert.True(equipped.IsMet(s) && owned.IsMet(s));
        // Once nothing is owned, the equipped condition fails too, even with its pick equipped.
        foreach (var h in Assets.Humdingers) h.IsPurchased = false;
        Assert.False(equipped.IsMet(s) || owned.IsMet(s));
    }
}
