/*
 * Acts as the ad controller for a set of AdButtons, deciding from the shared session launch count
 * whether an ad is due and showing it through FuseSDK. Enabling registers with every button and
 * subscribes to the SDK's close and availability events, and Start preloads an ad for the
 * configured zone. When the shown ad closes, the stored completion callback runs once and the
 * shown event fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class FuseGameOverAds : MonoBehaviour, IAdShowable
{
    [SerializeField] private int _gameOverAdFreqyency = 5;

    [SerializeField] private AdsSessionManager _adsSessionManager;
    [SerializeField] private AdButton[] _adButtons;
    [SerializeField] private GameObject _adElement;
    [SerializeField] private ZoneId _zone;

    [SerializeField] private UnityEvent _onShowAd;
    [SerializeField] private UnityEvent _onShowingAd;
    [SerializeField] private UnityEvent _onShowedAd;

    [SerializeField] private Texture2D _debugOnTex;

    /// <summary>
    /// Shifts the launch count in the frequency check; reset to zero on every enable.
    /// </summary>
    private int _offset;
    private bool _adAvailable;

    private System.Action _shownAdAction;


    void OnEnable()
    {
        _offset = 0;

        for(int i = 0; i < _adButtons.Length; i++)
        {
            _adButtons[i].SetAdcontoller(this);
        }

        FuseSDK.AdWillClose += HandleAdWillClose;
        FuseSDK.AdAvailabilityResponse += HandleAdAvailabilityResponse;
    }


    void OnDisable()
    {
        FuseSDK.AdWillClose -= HandleAdWillClose;
        FuseSDK.AdAvailabilityResponse -= HandleAdAvailabilityResponse;
    }

    void Start()
    {
        FuseSDK.PreloadAdForZoneID(_zone.GetId(AdService.FusePowered));
    }

    public void HideButtonWhenNotAvailable()
    {
        var connected = FuseSDK.Connected();
        Debug.Log(string.Format("HideButtonWhenNotAvailable connected: {0} available {1}", connected, _adAvailable));
        _adElement.SetActive(connected && _adAvailable);
    }

    private void HandleAdWillClose()
    {
        if (_shownAdAction != null)
        {
            _shownAdAction();
            _shownAdAction = null;
        }

        _onShowedAd.Invoke();
    }

    private void HandleAdAvailabilityResponse(bool available, FuseMisc.FuseError error)
    {
        _adAvailable = available;

        if (available)
        {
            Debug.Log("Ad is available!");
        }
        else
        {
            Debug.Log("FuseSDK Ad Error: " + error.ToString());
        }
    }

    public void ShowAd(System.Action shownAdAction = null)
    {
        FuseSDK.ShowAdForZoneID(_zone.GetId(AdService.FusePowered), null);

         // Kept for HandleAdWillClose, which runs it once and clears it.
         _shownAdAction = shownAdAction;
    }

    public bool ShouldShowAd()
    {
        if (!FuseSDK.Connected())
        {
            return false;
        }

        // With frequency 5 and offset 0, launches 0, 5 and 10 give an ad while launches 1 to 4 do
        // not.
        return (_adsSessionManager.Session.Launches + _offset) % _gameOverAdFreqyency == 0;
    }
}
