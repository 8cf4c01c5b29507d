/*
 * Drives the car workshop through text commands. It checks that a suspension point the wallet
 * can't pay for shows the store alert, turns the price red and leaves coins and car unchanged. It
 * then buys points and checks that each later price climbs, and calls the private cost method by
 * reflection to check both ends of the price table.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The car workshop's performance points: their price, and the store alert when coins are short.</summary>
public class RuleWorkshopTests : GameTest
{
    /// <summary>
    /// Returns the first Text with that name; First throws if none matches.
    /// </summary>
    private static Text Text(string name) { return Host.Find<Text>().First(t => t.name == name); }

    [Fact]
    public void PointsCostFromTheCarsPerformanceAndShortCoinsShowTheStoreAlert()
    {
        Do("load CarWorkshop");
        Host.Run(0.5f);
        var car = Assets.Cars[0]; // costs 100, 200, 400, 700, 1000, 1500, 2000 from its performance 0
        Assert.Equal("100", Text("SuspensionPriceCoins").text);

        // 99 coins is one short of the 100 price.
        Assets.Wallet.AddCoins(99);
        Do("click BuySuspension");
        Assert.Contains("<StoreAlertClose>", Screen());
        Assert.Equal(Color.red, Text("SuspensionPriceCoins").color);
        Assert.Equal(0, car.Suspension.Current);
        Assert.Equal(99, Assets.Wallet.Coins);
        Do("click StoreAlertClose");
        Assert.DoesNotContain("<StoreAlertClose>", Screen());
        Assert.Equal(Assets.PriceColors.CoinColor, Text("SuspensionPriceCoins").color);

        // 99 plus 201 gives 300, exactly enough for 100 and then 200.
        Assets.Wallet.AddCoins(201);
        Do("click BuySuspension");
        Assert.Equal(200, Assets.Wallet.Coins);
        Assert.Equal(new[] { 1, 0 }, new[] { car.Suspension.Current, car.PerformancePoints });
        Assert.Equal("200", Text("TiresPriceCoins").text);
        Do("click BuyTires");
        Assert.Equal(0, Assets.Wallet.Coins);
        Assert.Equal(1, car.Tires.Current);
        Assert.Equal("400", Text("ChassisPriceCoins").text);

        // The price follows the car's performance (2).
        var pointsCost = typeof(PointsPane).GetMethod("PointsCost", BindingFlags.NonPublic | BindingFlags.Instance);
        var pane = Host.Find<PointsPane>()[0];
        Assert.Equal(400, pointsCost.Invoke(pane, new object[] { car, 0 }));
        car.PerformancePoints = 20; // beyond the table: its last price
        // 20 is past the seven-entry table, so the last price, 2000, applies.
        Assert.Equal(2000, pointsCost.Invoke(pane, new object[] { car, 1 }));
        Assert.Equal(100, Assets.PointCosts.GetPointCost(-1));
        // Exceptions recorded during the run must stay empty.
        Assert.Empty(Exceptions);
    }
}
