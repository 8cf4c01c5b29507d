/*
 * Checks the save file written by GameStateArchiver: state saved on a scene change comes back
 * after Restart, each save moves an old enough file into numbered backups, and loading reverts a
 * car left bought in an invalid state. Save forces a write at once, and SavePath is the file the
 * tests inspect under DataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The save file: every IArchivable through a restart, rolling backups, repair on load.</summary>
public class RuleArchiveTests : GameTest
{
    /// <summary>
    /// The backups share this path with the extension swapped for 001, 002 and 003.
    /// </summary>
    private string SavePath { get { return Path.Combine(DataPath, "caravancrasher.log"); } }

    private static void Save() { Host.Find<GameStateArchiver>()[0].Save(); }

    [Fact]
    public void GameStateComesBackAfterARestart()
    {
        var s = Assets.GameState;
        s.GameStats.LogEvent(Statistic.CarsLaunched);
        // The launch completes challenge 0, moving the number to 1.
        Assert.True(s.CheckChallengeCompletion());
        s.GameStats.LogEvent(Statistic.CaravanBlown, 9);
        // Resetting the launch timeframe zeroes its value but keeps its Max of 9, which is checked
        // after the restart.
        s.GameStats.Reset(Timeframe.InLaunch);
        s.CurrentCarIndex = 2;
        s.CurrentHumdingerIndex = 1;
        var car = Assets.Cars[2];
        car.IsPurchased = true;
        car.PerformancePoints = 2;
        car.Suspension.Current = 3;
        car.Tires.Current = 4;
        car.CoolFactor = CarCoolFactor.Large;
        Assets.Humdingers[1].IsPurchased = true;
        Do("click StoreButton"); // the scene change saves
        Restart();

        s = Assets.GameState;
        Assert.Equal(1, s.CurrentChallengeNumber);
        Assert.Equal("0/120", s.ChallengeProgress); // the loaded challenge's dynamic target, not its base 100
        Assert.False(s.IsFirstRun);
        Assert.Equal(9, s.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InTotal));
        Assert.Equal(0, s.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InLaunch));
        Assert.Equal(9, s.GameStats.GetStatisticEntry(Statistic.CaravanBlown, Timeframe.InLaunch).Max);
        Assert.Equal(2, s.CurrentCarIndex);
        Assert.Equal(1, s.CurrentHumdingerIndex);
        car = Assets.Cars[2];
        Assert.True(car.IsPurchased);
        Assert.Equal(new[] { 2, 3, 4 }, new[] { car.PerformancePoints, car.Suspension.Current, car.Tires.Current });
        Assert.Equal(CarCoolFactor.Large, car.CoolFactor);
        Assert.True(Assets.Humdingers[1].IsPurchased);
        Assert.False(Assets.Humdingers[2].IsPurchased);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void SaveKeepsThreeBackupsOfFilesOlderThanThreeMinutes()
    {
        Func<string, string> backup = n => Path.ChangeExtension(SavePath, n);
        Save();
        // At 2.5 minutes old the file is under the three-minute limit, so the second save makes no
        // backup.
        File.SetLastWriteTimeUtc(SavePath, DateTime.UtcNow.AddMinutes(-2.5));
        Save();
        Assert.False(File.Exists(backup("001")));

        var before = new List<byte[]>();
        for (int i = 0; i < 4; i++)
        {
            File.SetLastWriteTimeUtc(SavePath, DateTime.UtcNow.AddMinutes(-4));
            // Each round ages the file past three minutes and puts its bytes at the front, so
            // before[k] must match backup k+1: 001 is the newest, and after four saves the oldest
            // copy has dropped off.
            before.Insert(0, File.ReadAllBytes(SavePath));
            Save();
            for (int k = 0; k < Math.Min(before.Count, 3); k++) Assert.Equal(before[k], File.ReadAllBytes(backup((k + 1).ToString("000"))));
        }
        Assert.False(File.Exists(backup("004")));
        // The live file does not hold the bytes of backup 001.
        Assert.NotEqual(before[0], File.ReadAllBytes(SavePath));

        Save(); // just written: the backups stay
        Assert.Equal(before[0], File.ReadAllBytes(backup("001")));
    }

    [Fact]
    public void LoadRevertsANewChassisCarBoughtWithoutUpgrades()
    {
        var cars = Assets.Cars;
        Action unlockWhiteVan = () =>
        {
            Assets.Cars[3].IsPurchased = true;
            // Bought with every upgrade at 0, the chassis included, is the state the load reverts.
            foreach (var p in new[] { Assets.Cars[3].Suspension, Assets.Cars[3].Tires, Assets.Cars[3].Acceleration, Assets.Cars[3].Chassis }) p.Current = 0;
        };
        unlockWhiteVan();
        cars[4].IsPurchased = true; // named too, but upgraded
        cars[1].IsPurchased = true; // not upgraded, but not a new-chassis car
        cars[2].Suspension.Current = 3; // not bought: its stats go back to the defaults
        Assets.GameState.CurrentCarIndex = 3;
        Save();
        Restart();

        cars = Assets.Cars;
        Assert.False(cars[3].IsPurchased);
        // Reverting also puts the chassis back to 1.
        Assert.Equal(1, cars[3].Chassis.Current);
        // The reverted car was current, so the current car falls back to index 0.
        Assert.Equal(0, Assets.GameState.CurrentCarIndex);
        Assert.True(cars[4].IsPurchased);
        Assert.True(cars[1].IsPurchased);
        Assert.Equal(1, cars[2].Suspension.Current);
        // The revert is logged with the car's name key.
        Assert.Contains(Log, l => l.Contains("Reverting incorrectly unlocked Car [whitevanname]"));

        unlockWhiteVan(); // while another car is current, that one stays current
        Assets.GameState.CurrentCarIndex = 4;
        Save();
        Restart();
        Assert.False(Assets.Cars[3].IsPurchased);
        Assert.Equal(4, Assets.GameState.CurrentCarIndex);
    }
}
