/*
 * The first test runs the same checks on coins and on gems through delegates, then checks HasFunds
 * on both. The second saves through the store button, changes the balance, and restarts with and
 * without the prefs file. It checks that the larger of the saved and current currency is kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The wallet: what it refuses, and its currency restored from the save when billing is ready.</summary>
public class RuleWalletTests : GameTest
{
    [Fact]
    public void WalletPaysOnlyWhatItHolds()
    {
        var w = Assets.Wallet;
        var kinds = new[]
        {
            Tuple.Create<Action<int>, Func<int, bool>, Func<int>, Statistic>(w.AddCoins, w.WithdrawCoins, () => w.Coins, Statistic.CoinsEarned),
            Tuple.Create<Action<int>, Func<int, bool>, Func<int>, Statistic>(w.AddGems, w.WithdrawGems, () => w.Gems, Statistic.GemsEarned),
        };
        foreach (var k in kinds)
        {
            k.Item1(100);
            // A negative add is ignored, and CoinsEarned or GemsEarned counts only the 100.
            k.Item1(-5);
            Assert.Equal(100, k.Item3());
            Assert.Equal(100, Assets.GameStats.GetStatistic(k.Item4, Timeframe.InTotal));
            // Withdrawing more than is held, or a negative amount, is refused and leaves the
            // balance unchanged.
            Assert.False(k.Item2(101));
            Assert.False(k.Item2(-1));
            Assert.Equal(100, k.Item3());
            Assert.True(k.Item2(60));
            Assert.Equal(40, k.Item3());
        }
        // Both currencies must cover their amounts, 40 and 40 here.
        Assert.True(w.HasFunds(40, 40));
        Assert.False(w.HasFunds(41, 40));
        Assert.False(w.HasFunds(40, 41));
    }

    [Fact]
    public void SavedCurrencyIsRestoredWhenBillingHasLess()
    {
        Assets.Wallet.AddCoins(300);
        Assets.Wallet.AddGems(2);
        Do("click StoreButton"); // saves 300 coins, 2 gems
        Assets.Wallet.AddCoins(200);
        Restart();
        Assert.Equal(500, Assets.Wallet.Coins); // billing holds more than the save: kept

        Host.Quit();
        // The file is deleted after Host.Quit, so the next Start finds no billing balances and
        // restores the saved 300 coins and 2 gems.
        File.Delete(Path.Combine(DataPath, "prefs.txt")); // billing lost its balances
        Start();
        Assert.Equal(300, Assets.Wallet.Coins);
        Assert.Equal(2, Assets.Wallet.Gems);
        Assert.Empty(Exceptions);
    }
}
