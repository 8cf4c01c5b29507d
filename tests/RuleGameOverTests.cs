/*
 * Each test loads the game scene at a chosen challenge number and fakes a launch with Flew. It
 * then calls HandleGameOver and reads the rendered screen and the wallet. The tests cover the coin
 * tally, its doubling by video or by a bought coin doubler, and when the last hope is offered and
 * what it costs. Flew must come before HandleGameOver, because the tally and the offer read the
 * logged distance.
 */
using UnityEngine;
using Xunit;

/// <summary>Game over: the tally and the coin doubler, the last hope's offer and its price.</summary>
public class RuleGameOverTests : GameTest
{
    /// <summary>
    /// This IBillingStore accepts every purchase, so clicking the store item completes it.
    /// </summary>
    private class PayingStore : IBillingStore
    {
        public bool Purchase(PurchasableItem item) { return true; }
    }

    /// <summary>The game scene at the given challenge, tutorials done.</summary>
    private GameOver Enter(int challenge)
    {
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 2);
        // Challenges are completed on the game state before the scene loads, so the scene starts
        // at that number.
        for (int i = 0; i < challenge; i++) Assets.Challenges.CompleteChallenge(Assets.GameState);
        Do("load Game");
        Host.Run(0.5f);
        return Host.Find<GameOver>()[0];
    }

    /// <summary>A launch that flew the given distance, as the car's launch and trip meter log it.</summary>
    private static void Flew(int metres)
    {
        Assets.GameState.Launched();
        Assets.GameStats.LogEvent(Statistic.DistanceTravelled, metres);
    }

    /// <summary>
    /// The screen text shows each button as a tag, so the offer counts as shown while BuyLastHope
    /// is present.
    /// </summary>
    private static bool LastHopeShown() { return Screen().Contains("<BuyLastHope>"); }

    [Fact]
    public void TallyPaysTheRoundedDistanceAndTheVideoDoublesItOnce()
    {
        var gameOver = Enter(2);
        var wallet = Assets.Wallet;
        Flew(368);
        wallet.AddCoins(4); // a caravan's coins, in the wallet already
        var before = wallet.Coins;
        gameOver.HandleGameOver();
        Host.Run(5f);
        Assert.True(gameOver.HasTallied);
        // 368 / 35 is about 10.51, which rounds to 11. The screen shows 15 because it adds the 4
        // caravan coins.
        Assert.Equal(before + 11, wallet.Coins); // 368 / 35 = 10.5
        Assert.Contains("GameOverCoins: 15 coins", Screen());

        Do("click WatchVideo");
        Host.Run(3f);
        // The video adds the 15 again, for a total of 26, and the screen shows 30.
        Assert.Equal(before + 26, wallet.Coins);
        Assert.Contains("GameOverCoins: 30 coins", Screen());
        // A second doubling adds nothing.
        gameOver.DoubleCoins();
        Assert.Equal(before + 26, wallet.Coins);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void BoughtCoinDoublerDoublesTheTally()
    {
        Do("load Store");
        Host.Run(0.5f);
        // The store is cleared in finally so later tests don't purchase through it.
        Unibiller.TestStore = new PayingStore();
        try
        {
            Do("click Coin Doubler");
            Host.Run(0.2f);
        }
        finally
        {
            Unibiller.TestStore = null;
        }
        Assert.True(Assets.GameState.HasCoinDoubler);

        var gameOver = Enter(2);
        Flew(368);
        Assets.Wallet.AddCoins(4);
        var before = Assets.Wallet.Coins;
        gameOver.HandleGameOver();
        Host.Run(7f);
        // With the doubler owned, the 15 is doubled automatically during the tally.
        Assert.Equal(before + 11 + 15, Assets.Wallet.Coins);
        Assert.Contains("GameOverCoins: 30 coins", Screen());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void LastHopeIsOfferedFromChallengeFiveOverTwoHundredMetresOnceARunAfterTheTutorial()
    {
        var s = Assets.GameState;
        var gameOver = Enter(4);
        // At challenge 4 there is no offer, even after a 250 m flight.
        Assert.False(s.CanOfferLastHope());
        Flew(250);
        gameOver.HandleGameOver();
        Assert.False(LastHopeShown());

        Assets.Challenges.CompleteChallenge(s);
        // From challenge 5 on, the distance must be over 200 m, so exactly 200 isn't enough.
        Flew(200);
        gameOver.HandleGameOver();
        Assert.False(LastHopeShown());
        Flew(250);
        // Tutorial phase 0 blocks the offer, while phase 1 allows it.
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 0);
        gameOver.HandleGameOver();
        Assert.False(LastHopeShown());
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 1);
        Flew(201);
        gameOver.HandleGameOver();
        Assert.True(LastHopeShown());

        Do("click SkipLastHope"); // goes on to the game over, which offers no second last hope
        Host.Run(1f);
        Assert.False(LastHopeShown());
        Assert.Contains("<Retry>", Screen());
        Assert.False(s.CanOfferLastHope());
        // A new launch makes the offer available again.
        s.Launched();
        Assert.True(s.CanOfferLastHope());
    }

    [Fact]
    public void LastHopeCostsCoinsAndGemsAndShowsTheStoreAlertWhenShort()
    {
        var gameOver = Enter(5);
        var wallet = Assets.Wallet;
        var controller = Host.Find<CarController>()[0];
        wallet.Reset();
        wallet.AddCoins(100);
        Flew(250);
        gameOver.HandleGameOver();
        Assert.Contains("LastHopeCoins: 100", Screen());
        Assert.Contains("LastHopeGems: 1", Screen());
        // With pay 0, the wallet holds 100 coins and no gem. With pay 1, it holds 99 coins and 1
        // gem. Either way the alert shows and nothing is taken.
        foreach (var pay in new[] { 0, 1 }) // no gem, then a coin short
        {
            wallet.AddGems(pay);
            wallet.WithdrawCoins(pay);
            Do("click BuyLastHope");
            Assert.Contains("<StoreAlertClose>", Screen());
            Assert.Equal(new[] { 100 - pay, pay }, new[] { wallet.Coins, wallet.Gems });
            Do("click StoreAlertClose");
        }
        // Now the wallet holds 100 coins and 1 gem, exactly the price, so the purchase empties it.
        wallet.AddCoins(1);
        Do("click BuyLastHope");
        Assert.Equal(new[] { 0, 0 }, new[] { wallet.Coins, wallet.Gems });
        Host.Run(2f);
        Assert.False(LastHopeShown());
        Assert.True(controller.UsedLastHope);
        // Buying the last hope puts the car back in motion.
        Assert.False(Host.Find<CarPhysics>()[0].IsSleeping);
        Assert.Empty(Exceptions);
    }
}
