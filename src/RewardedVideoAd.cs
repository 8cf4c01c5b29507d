/*
 * Plays a Chartboost rewarded video at a named location and credits its reward. ShowAd requests
 * the video, shows a spinner and arms a timeout; the display event cancels the timeout and pauses
 * game time. Completion adds the SDK's reward to the wallet as coins or gems and then ends the ad,
 * and dismiss and close also end it. HandleAdEnd is the single exit: it clears _isShowingAd and
 * the spinner and, for this location, resumes time, runs the one-shot callback and raises
 * _onShowedAd. Failure events only check the flag, so after a failure the video ends through the
 * timeout.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class RewardedVideoAd : MonoBehaviour, IAdShowable
{
    [SerializeField] private AdsSessionManager _adsSessionManager;
    [SerializeField] private string _cbLocationName = "Workshop";

    [SerializeField] private Wallet _wallet;
    [SerializeField] private RewardCurrency _rewardCurrency;

    [SerializeField] private UnityEvent _onShowAd;
    [SerializeField] private UnityEvent _onShowingAd;
    [SerializeField] private UnityEvent _onShowedAd;

    private ChartboostSDK.CBLocation _cbLocation;

    private bool _isShowingAd;
    private IEnumerator _safetyRoutine;
    private Action _shownAdAction;

    /// <summary>
    /// Selects which wallet balance a completed video credits; any value other than Gems credits
    /// coins.
    /// </summary>
    private enum RewardCurrency
    {
        Coins = 0,
        Gems = 1,
    }

    private void OnEnable()
    {
        _cbLocation = ChartboostSDK.CBLocation.locationFromName(_cbLocationName);
        ChartboostSDK.Chartboost.cacheRewardedVideo(_cbLocation);

        ChartboostSDK.Chartboost.didCacheRewardedVideo += HandleDidCache;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo += HandleAdStart;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += HandleAdViewed;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += HandleAdDismiss;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += HandleAdDismiss;
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += HandleAdFail;
    }

    private void OnDisable()
    {
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= HandleDidCache;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo -= HandleAdStart;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= HandleAdViewed;
        ChartboostSDK.Chartboost.didDismissRewardedVideo -= HandleAdDismiss;
        ChartboostSDK.Chartboost.didCloseRewardedVideo -= HandleAdDismiss;
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= HandleAdFail;
    }

    private IEnumerator Start()
    {
        yield return null;
        ChartboostSDK.Chartboost.cacheRewardedVideo(_cbLocation);
    }

    public void ShowVideo()
    {
        // Same as ShowAd with no completion callback.
        ShowAd(null);
    }

    public void ShowAd(Action shownAdAction)
    {
        // A second call while a video is pending is ignored.
        if (_isShowingAd)
        {
            return;
        }
        ChartboostSDK.Chartboost.showRewardedVideo(_cbLocation);
        _isShowingAd = true;
        _shownAdAction = shownAdAction;

        // Stops every coroutine on this component, including a pending timeout or the delayed
        // cache request from Start, before a fresh timeout is armed.
        StopAllCoroutines();
        PrepareSafetyNet();
        _onShowAd.Invoke();
    }

    public bool ShouldShowAd()
    {
        return true;
    }

    public bool IsVideoReady()
    {
        var hasRewarded = ChartboostSDK.Chartboost.hasRewardedVideo(_cbLocation);
        // A miss requests a cache, so a later call may return true.
        if (!hasRewarded)
        {
            ChartboostSDK.Chartboost.cacheRewardedVideo(_cbLocation);
        }
        return hasRewarded;
    }

    private void PrepareSafetyNet()
    {
        if (_safetyRoutine != null)
        {
            StopCoroutine(_safetyRoutine);
        }
        // The spinner starts with the timeout and is stopped by RemoveSafetyNet.
        Handheld.StartActivityIndicator();
        _safetyRoutine = SafetyNet();
        StartCoroutine(_safetyRoutine);
    }

    private void RemoveSafetyNet()
    {
        if (_safetyRoutine != null)
        {
            StopCoroutine(_safetyRoutine);
        }
        Handheld.StopActivityIndicator();
    }

    private IEnumerator SafetyNet()
    {
        yield return new WaitForSeconds(AdsSessionManager.SafetyTimeOut);
        // The timeout passes this object's own location, so HandleAdEnd resumes time and runs the
        // callback as if the video had closed.
        HandleAdEnd(_cbLocation);
    }

    private void HandleAdStart(ChartboostSDK.CBLocation location)
    {
        if (!_isShowingAd)
        {
            return;
        }
        RemoveSafetyNet();
        _onShowingAd.Invoke();
        // Time is paused only once the video is actually displayed; HandleAdEnd resumes it.
        GameController.Instance.TimeManager.Pause();
    }

    private void HandleAdViewed(ChartboostSDK.CBLocation location, int reward)
    {
        // Credit is given only while an ad started here is showing, and only for this location;
        // for example, a reward of 5 with Gems selected adds 5 gems.
        if (_wallet != null && _isShowingAd && location == _cbLocation)
        {
            switch (_rewardCurrency)
            {
                case RewardCurrency.Gems:
                    _wallet.AddGems(reward);
                    break;
                default:
                    _wallet.AddCoins(reward);
                    break;
            }
        }
        // Completion ends the ad at once, so a later dismiss or close for the same video hits the
        // _isShowingAd guard and is ignored.
        HandleAdEnd(location);
    }

    private void HandleAdEnd(ChartboostSDK.CBLocation location)
    {
        if (!_isShowingAd)
        {
            return;
        }

        _isShowingAd = false;

        RemoveSafetyNet();
        // On a mismatch it returns before resuming time or running the callback, though the flag
        // and the spinner are already cleared.
        if (location != _cbLocation)
        {
            Debug.LogWarning(string.Format("Getting an ended event for an ad on a different location({0}) than ours ({1})!",
                location, _cbLocation));
            return;
        }

        GameController.Instance.TimeManager.Resume();

        if (_shownAdAction != null)
        {
            _shownAdAction();
            _shownAdAction = null;
        }
        
        _onShowedAd.Invoke();
    }

    private void HandleAdDismiss(ChartboostSDK.CBLocation location)
    {
        if (!_isShowingAd)
        {
            return;
        }
        HandleAdEnd(location);
    }

    /// <summary>
    /// Only the flag is checked; the timeout is what ends the ad after a failure.
    /// </summary>
    private void HandleAdFail(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        if (!_isShowingAd)
        {
            return;
        }
    }

    private void HandleDidCache(ChartboostSDK.CBLocation location)
    {
    }
}
