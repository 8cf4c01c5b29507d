/*
 * Drives a debug screen for the Fuse ad SDK. The public methods act on the zone typed into the
 * input field, and they report results and SDK events through Debug.Log. HandleLog captures every
 * Unity log message, including these, and appends it to an on-screen Text, adding stack traces for
 * errors and exceptions. Event handlers are attached in Awake and detached in OnDestroy.
 */
using FuseMisc;
using UnityEngine;
using UnityEngine.UI;

public class FuseTest : MonoBehaviour
{
    [SerializeField]
    private Text _logText;

    [SerializeField]
    private InputField _zone;

    /// <summary>
    /// The field is read afresh on every call, so events report whatever zone is typed at that
    /// moment. A null text becomes an empty id.
    /// </summary>
    private string ZoneId
    {
        get { return _zone.text ?? string.Empty; }
    }

    void Awake ()
    {
        // Sends every Unity log message, not just this class's, to HandleLog.
        Application.RegisterLogCallback(HandleLog);

        FuseSDK.SessionStartReceived += FuseSDK_SessionStartReceived;
        FuseSDK.SessionLoginError += FuseSDK_SessionLoginError;
        FuseSDK.AdAvailabilityResponse += FuseSDK_AdAvailabilityResponse;
        FuseSDK.AdWillClose += FuseSDK_AdWillClose;

        FuseSDK.RewardedAdCompletedWithObject += FuseSDK_RewardedAdCompletedWithObject;
        FuseSDK.IAPOfferAcceptedWithObject += FuseSDK_IAPOfferAcceptedWithObject;
        FuseSDK.VirtualGoodsOfferAcceptedWithObject += FuseSDK_VirtualGoodsOfferAcceptedWithObject;
        FuseSDK.PurchaseVerification += FuseSDK_PurchaseVerification;
        FuseSDK.GameConfigurationReceived += FuseSDK_GameConfigurationReceived;
        FuseSDK.NotificationAction += FuseSDK_NotificationAction;
        FuseSDK.NotificationWillClose += FuseSDK_NotificationWillClose;
    }

	void OnDestroy ()
	{
	    Application.RegisterLogCallback(null);
	    // Must remove the same handlers that Awake added, or the static SDK events keep calling
	    // this destroyed component.
	    FuseSDK.SessionStartReceived -= FuseSDK_SessionStartReceived;
        FuseSDK.SessionLoginError -= FuseSDK_SessionLoginError;
        FuseSDK.AdAvailabilityResponse -= FuseSDK_AdAvailabilityResponse;
        FuseSDK.AdWillClose -= FuseSDK_AdWillClose;

        FuseSDK.RewardedAdCompletedWithObject -= FuseSDK_RewardedAdCompletedWithObject;
        FuseSDK.IAPOfferAcceptedWithObject -= FuseSDK_IAPOfferAcceptedWithObject;
        FuseSDK.VirtualGoodsOfferAcceptedWithObject -= FuseSDK_VirtualGoodsOfferAcceptedWithObject;
        FuseSDK.PurchaseVerification -= FuseSDK_PurchaseVerification;
        FuseSDK.GameConfigurationReceived -= FuseSDK_GameConfigurationReceived;
        FuseSDK.NotificationAction -= FuseSDK_NotificationAction;
        FuseSDK.NotificationWillClose -= FuseSDK_NotificationWillClose;
    }

    public void CheckAdAvailable()
    {
        bool available = FuseSDK.IsAdAvailableForZoneID(ZoneId);
        Log("{0} IsAdAvailableForZoneID: {1}", ZoneId, available);
    }

    public void PreloadAd()
    {
        FuseSDK.PreloadAdForZoneID(ZoneId);
    }
    
    public void ShowAd()
    {
        FuseSDK.ShowAdForZoneID(ZoneId, null);
    }

    public void LogRewardedInfo()
    {
        bool hasReward = FuseSDK.ZoneHasRewarded(ZoneId);
        Log("{0} Has rewarded video: {1}", ZoneId, hasReward);

        // Rewarded info is fetched only when the zone reports a rewarded video.
        if (hasReward)
        {
            Debug.Log("Rewarded info: " + FuseSDK.GetRewardedInfoForZone(ZoneId));
        }
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        // The type comes before the message, for example "Warning low memory". The text is only
        // appended to and is never trimmed.
        _logText.text += string.Format("{1} {0}\n", condition, type);
        if (type == LogType.Error || type == LogType.Exception)
        {
            // Stack traces are added only for errors and exceptions, in smaller rich text.
            _logText.text += string.Format("<size=10>{0}</size>\n", stackTrace);
        }
    }

    //--------------------------------
    // FUSE
    //--------------------------------
    private void Log(string message, params object[] args)
    {
        // Message and args go through string.Format first, so braces in a message with no matching
        // argument throw FormatException.
        Debug.Log(string.Format(message, args));
    }

    /// <summary>
    /// The empty handlers below are still subscribed, so these events arrive but produce no output.
    /// </summary>
    void FuseSDK_NotificationWillClose()
    {
    }

    void FuseSDK_NotificationAction(string action)
    {
    }

    void FuseSDK_GameConfigurationReceived()
    {
    }
    
    void FuseSDK_PurchaseVerification(int verified, string transactionId, string originalTransactionId)
    {
    }
    
    void FuseSDK_VirtualGoodsOfferAcceptedWithObject(VGOfferInfo vgOfferInfo)
    {
    }
    
    void FuseSDK_IAPOfferAcceptedWithObject(IAPOfferInfo iapInfo)
    {
    }

    void FuseSDK_RewardedAdCompletedWithObject(RewardedInfo rewardedInfo)
    {
        // Logs the zone currently in the field, which need not be the zone that showed the ad.
        Log("{0} FuseSDK_RewardedAdCompletedWithObject: {1} {2}", ZoneId, rewardedInfo.RewardItem, rewardedInfo.RewardMessage);
    }

    void FuseSDK_AdWillClose()
    {
        Log("{0} Ad will close", ZoneId);
    }

    void FuseSDK_AdAvailabilityResponse(bool available, FuseError error)
    {
        if (available)
        {
            Log("Ad is available!");
        }
        else
        {
            // Only the unavailable case logs the error, using its enum name.
            Log(error.ToString());
        }
    }

    void FuseSDK_SessionLoginError(FuseError error)
    {
        Log(error.ToString());
    }

    void FuseSDK_SessionStartReceived()
    {
        Log("FuseSDK_SessionStartReceived");
    }
}
