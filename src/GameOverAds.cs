/*
 * Shows a Chartboost interstitial on every Nth launch, where N is _gameOverAdFreqyency.
 * ShouldShowAd checks the session's launch count against N and whether an interstitial is cached,
 * and ShowAd starts the ad, a spinner and a timeout coroutine. SDK display, dismiss, close, click
 * and failure events clear the spinner, and end events run the caller's one-shot callback and
 * raise _onShowedAd. The timeout goes through the failure path if no event arrives. _isShowingAd
 * gates every handler, and _offset shifts the schedule when an ad turn finds nothing cached.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GameOverAds : MonoBehaviour, IAdShowable
{
    [SerializeField] private AdsSessionManager _adsSessionManager;
    [SerializeField] private int _gameOverAdFreqyency = 5;

    [SerializeField] private AdButton[] _adButtons;

    [SerializeField] private ZoneId _zone;

    [SerializeField] private UnityEvent _onShowAd;
    [SerializeField] private UnityEvent _onShowingAd;
    [SerializeField] private UnityEvent _onShowedAd;

    [SerializeField] private Texture2D _debugOnTex;

    private ChartboostSDK.CBLocation _cbLocation;
    /// <summary>
    /// Set in ShowAd and cleared in HandleAdEnd; it blocks a second show and makes handlers ignore
    /// events when no ad was started here.
    /// </summary>
    private bool _isShowingAd;
    private Action _shownAdAction;
    private IEnumerator _safetyRoutine;
    /// <summary>
    /// Zero or negative: each ad turn that finds nothing cached lowers it by one, shifting which
    /// launch counts as the next turn.
    /// </summary>
    private int _offset;

    void OnEnable()
    {
        // The location is built from the zone's plain id.
        _cbLocation = ChartboostSDK.CBLocation.locationFromName(_zone.GetId(AdService.ChartBoost));

        for (int i = 0; i < _adButtons.Length; i++)
        {
            _adButtons[i].SetAdcontoller(this);
        }

        ChartboostSDK.Chartboost.cacheInterstitial(_cbLocation);

        ChartboostSDK.Chartboost.didCacheInterstitial += HandleDidCache;

        ChartboostSDK.Chartboost.didDisplayInterstitial += HandleAdStart;

        ChartboostSDK.Chartboost.didDismissInterstitial += HandleAdEnd;
        ChartboostSDK.Chartboost.didCloseInterstitial += HandleAdEnd;
        // A click is treated like a dismissal and ends the ad.
        ChartboostSDK.Chartboost.didClickInterstitial += HandleAdEnd;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += HandleAdFail;
    }

    void OnDisable()
    {
        ChartboostSDK.Chartboost.didCacheInterstitial -= HandleDidCache;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= HandleAdStart;

        ChartboostSDK.Chartboost.didDismissInterstitial -= HandleAdEnd;
        ChartboostSDK.Chartboost.didCloseInterstitial -= HandleAdEnd;
        ChartboostSDK.Chartboost.didClickInterstitial -= HandleAdEnd;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= HandleAdFail;
    }

    IEnumerator Start()
    {
        yield return null;
        ChartboostSDK.Chartboost.cacheInterstitial(_cbLocation);
    }

    public void ShowAd(Action shownAdAction = null)
    {
        // ShouldShowAd runs here too, so calling ShowAd can change _offset and request a cache.
        if (!ShouldShowAd() || _isShowingAd)
        {
            return;
        }
        ChartboostSDK.Chartboost.showInterstitial(_cbLocation);
        _shownAdAction = shownAdAction;
        _isShowingAd = true;
        Handheld.StartActivityIndicator();
        // Without the timeout, a missing SDK callback would leave the spinner running and
        // _isShowingAd stuck at true.
        PrepareSafetyNet();
        _onShowAd.Invoke();
    }

    private void PrepareSafetyNet()
    {
        // Any earlier timeout is stopped, so only one is pending at a time.
        if (_safetyRoutine != null)
        {
            StopCoroutine(_safetyRoutine);
        }
        _safetyRoutine = SafetyNet();
        StartCoroutine(_safetyRoutine);
    }

    private void RemoveSafetyNet()
    {
        Handheld.StopActivityIndicator();
        if (_safetyRoutine != null)
        {
            StopCoroutine(_safetyRoutine);
        }
    }

    private IEnumerator SafetyNet()
    {
        // After AdsSessionManager.SafetyTimeOut seconds without a display event, the ad is treated
        // as failed and ends through HandleAdEnd.
        yield return new WaitForSeconds(AdsSessionManager.SafetyTimeOut);
        HandleAdFail(_cbLocation, ChartboostSDK.CBImpressionError.Internal);
    }

    public bool ShouldShowAd()
    {
        // For example, with frequency 5, 10 launches and offset 0, it is an ad turn; if nothing is
        // cached, offset becomes -1, so at 11 launches (11 - 1) % 5 == 0 and that launch is a turn
        // again.
        bool isAdTurn = (_adsSessionManager.Session.Launches + _offset)%_gameOverAdFreqyency == 0;
        bool isReady = ChartboostSDK.Chartboost.hasInterstitial(_cbLocation);
        if (isAdTurn && !isReady)
        {
            _offset--;
        }
        else
        {
            _offset = 0;
        }

        // Any check that finds nothing cached also asks Chartboost to cache an interstitial.
        if (!isReady)
        {
            ChartboostSDK.Chartboost.cacheInterstitial(_cbLocation);
        }

        return isAdTurn && isReady;
    }

    private void HandleAdStart(ChartboostSDK.CBLocation location)
    {
        if (!_isShowingAd)
        {
            return;
        }
        // Once the ad is on screen the timeout is cancelled, and only an end event can finish it.
        RemoveSafetyNet();
        _onShowingAd.Invoke();
    }

    private void HandleAdEnd(ChartboostSDK.CBLocation location)
    {
        if (!_isShowingAd)
        {
            return;
        }

        // Cleared first, so a second end event for the same ad (for example, both dismiss and
        // close) returns at the guard.
        _isShowingAd = false;
        RemoveSafetyNet();

        // A mismatched location is only logged; the ad still counts as ended.
        if (location != _cbLocation)
        {
            Debug.LogWarning(string.Format("Getting an ended event for an ad on a different location({0}) than ours ({1})!",
                location, _cbLocation));
        }

        if (_shownAdAction != null)
        {
            _shownAdAction();
            _shownAdAction = null;
        }

        _onShowedAd.Invoke();
    }

    private void HandleAdFail(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        if (!_isShowingAd)
        {
            return;
        }
        // A failure ends the ad the same way a dismissal does.
        HandleAdEnd(location);
    }

    private void HandleDidCache(ChartboostSDK.CBLocation location)
    {
    }
}
