/*
 * Shows a rewarded ad through the Fuse SDK for one zone and reports the result. ShowAd pauses game
 * time and requests the ad, and the completion callback stores the reward info. The close callback
 * resumes time, runs the caller's one-shot callback, and raises the reward event if a reward
 * arrived before the close. SDK handlers are added in OnEnable and removed in OnDisable, and ad
 * buttons are pointed at this component on every enable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class FuseRewardedAd : MonoBehaviour, IAdShowable
{
    [SerializeField] private AdButton[] _adButtons;
    [SerializeField] private ZoneId _zone;
    [SerializeField] private UnityEvent _onShowAd;
    [SerializeField] private UnityEvent _onShowingAd;
    [SerializeField] private UnityEvent _onShowedAd;

    [SerializeField] private RewardedEvent _onRewardedComplete;

    private bool _adAvailable;
    /// <summary>
    /// Null until the SDK reports completion; it is cleared on each ShowAd and after delivery, so a
    /// reward is reported at most once.
    /// </summary>
    private FuseMisc.RewardedInfo? _rewardedInfo;
    private Action _shownAdAction;

    private void OnEnable()
    {
        for (int i = 0; i < _adButtons.Length; i++)
        {
            _adButtons[i].SetAdcontoller(this);
        }

        FuseSDK.AdWillClose += HandleAdWillClose;
        FuseSDK.AdAvailabilityResponse += HandleAdAvailabilityResponse;
        FuseSDK.RewardedAdCompletedWithObject += HandleRewardedAdCompletedWithObject;
    }

    private void OnDisable()
    {
        FuseSDK.AdWillClose -= HandleAdWillClose;
        FuseSDK.AdAvailabilityResponse -= HandleAdAvailabilityResponse;
        FuseSDK.RewardedAdCompletedWithObject -= HandleRewardedAdCompletedWithObject;
    }

    void Start()
    {
        // Preloads at Start, so an ad can be ready before the first ShowAd.
        FuseSDK.PreloadAdForZoneID(_zone.GetId(AdService.FusePowered));
    }

    private void HandleAdWillClose()
    {
        // Time is resumed on every close, whether or not a reward was earned.
        GameController.Instance.TimeManager.Resume();

        if (_shownAdAction != null)
        {
            _shownAdAction();
            _shownAdAction = null;
        }

        // Set only if completion arrived before the close; an ad closed without completing raises
        // no reward event.
        if (_rewardedInfo != null)
        {
            _onRewardedComplete.Invoke(_rewardedInfo.Value.PreRollMessage, _rewardedInfo.Value.RewardMessage,
                _rewardedInfo.Value.RewardItem,
                _rewardedInfo.Value.RewardAmount);
            _rewardedInfo = null;
        }

        _onShowedAd.Invoke();
    }

    private void HandleRewardedAdCompletedWithObject(FuseMisc.RewardedInfo rewardedInfo)
    {
        EventTracker.Emit("Ads:RewardedVideoCompleted:" + _zone.name);
        _rewardedInfo = rewardedInfo;
    }

    void HandleAdAvailabilityResponse(bool available, FuseMisc.FuseError error)
    {
        // Availability is only recorded and logged here; ShouldShowAd always returns true without
        // reading it.
        _adAvailable = available;
        if (_adAvailable)
        {
            Debug.Log("Ad is available!");
        }
        else
        {
            Debug.Log(error.ToString());
        }
    }

    public void ShowAd(Action shownAdAction = null)
    {
        GameController.Instance.TimeManager.Pause();
        // Stale reward info is cleared first, so a previous reward cannot be reported for this ad.
        _rewardedInfo = null;
        FuseSDK.ShowAdForZoneID(_zone.GetId(AdService.FusePowered), null);
        _shownAdAction = shownAdAction;
    }

    public bool ShouldShowAd()
    {
        return true;
    }
}
