using System;
using ChartboostSDK;
using UnityEngine;
using Xunit;

/// <summary>Interstitials at game over and from the pause menu: every fifth launch, an uncached one moved on a launch.</summary>
public class RuleAdTests : GameTest, IDisposable
{
    private AdsSession _session;
    private int _launches;

    private AdsSession Enter()
    {
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 2);
        Do("load Game");
        _session = Host.Find<AdsSessionManager>()[0].Session;
        _launches = _session.Launches;
        return _session;
    }

    /// <summary>The session outlives a start: the next tests count launches on from where they were.</summary>
    public new void Dispose()
    {
        if (_session != null) _session.Launches = _launches;
        base.Dispose();
    }

    [Fact]
    public void RetryShowsAnInterstitialEveryFifthLaunchAndAnUncachedOneOnTheNext()
    {
        var session = Enter();
        Host.Run(0.5f);
        int shown = 0;
        Action<CBLocation> count = l => shown++;
        Chartboost.didDisplayInterstitial += count;
        try
        {
            foreach (var launches in new[] { 4, 5 })
            {
                session.Launches = launches;
                var gameOver = Host.Find<GameOver>()[0];
                gameOver.HandleGameOver();
                Host.Run(0.5f);
                Do("click Retry");
                Host.Run(0.5f);
                Assert.False(gameOver); // the scene started again
                Assert.Equal(launches == 5 ? 1 : 0, shown);
            }
        }
        finally
        {
            Chartboost.didDisplayInterstitial -= count;
        }

        // With none cached at the 10th launch, the 11th shows it.
        Chartboost.showInterstitial(CBLocation.GameOver);
        var ads = Host.Find<GameOverAds>()[0];
        Func<int, bool> at = n =>
        {
            session.Launches = n;
            return ads.ShouldShowAd();
        };
        Assert.False(at(10));
        Host.Run(0.1f);
        Assert.True(at(11));
        Assert.False(at(12));
    }

    [Fact]
    public void PauseMenuAdComesEveryFifthLaunchOnceConnected()
    {
        var session = Enter();
        var ads = Host.Find<FuseGameOverAds>()[0];
        session.Launches = 5;
        Assert.False(ads.ShouldShowAd());
        Host.Run(0.1f);
        Assert.True(ads.ShouldShowAd());
        session.Launches = 6;
        Assert.False(ads.ShouldShowAd());
    }
}
