// Stands in for the Fuse ad SDK: no real ads; the session, zones, rewards and closing answer on later frames.
using System;
using System.Collections.Generic;
using FuseMisc;
using UnityEngine;

namespace FuseMisc
{
    public struct RewardedInfo
    {
        public string PreRollMessage;
        public string RewardMessage;
        public string RewardItem;
        public int RewardAmount;

        public override string ToString()
        {
            return RewardAmount + " " + RewardItem;
        }
    }

    public struct VGOfferInfo
    {
    }

    public struct IAPOfferInfo
    {
    }
}

public static class FuseSDK
{
    public static event Action SessionStartReceived;
    public static event Action<FuseError> SessionLoginError;
    public static event Action<bool, FuseError> AdAvailabilityResponse;
    public static event Action AdWillClose;
    public static event Action<RewardedInfo> RewardedAdCompletedWithObject;
    public static event Action<IAPOfferInfo> IAPOfferAcceptedWithObject;
    public static event Action<VGOfferInfo> VirtualGoodsOfferAcceptedWithObject;
    public static event Action<int, string, string> PurchaseVerification;
    public static event Action GameConfigurationReceived;
    public static event Action<string> NotificationAction;
    public static event Action NotificationWillClose;

    // The rewards the network's dashboard holds for its rewarded zones, by zone id.
    private static readonly Dictionary<string, RewardedInfo> s_rewards = new Dictionary<string, RewardedInfo>
    {
        { "RewardedVideo", new RewardedInfo { PreRollMessage = "Watch a video for 100 coins?", RewardMessage = "You earned 100 coins!", RewardItem = "Coins", RewardAmount = 100 } }
    };
    private static readonly HashSet<string> s_loaded = new HashSet<string>();
    private static bool s_connected;

    // A new start of the player has no session and no loaded ads.
    static FuseSDK()
    {
        Host.Resetting += () => { s_connected = false; s_loaded.Clear(); };
    }

    public static bool Connected()
    {
        return s_connected;
    }

    public static void PreloadAdForZoneID(string zoneId)
    {
        StartSession();
        PluginRunner.Later(() =>
        {
            s_loaded.Add(zoneId);
            AdAvailabilityResponse?.Invoke(true, FuseError.NONE);
        });
    }

    public static bool IsAdAvailableForZoneID(string zoneId)
    {
        return s_loaded.Contains(zoneId);
    }

    // An ad that is not loaded fails; either way the ad closes, as the callers wait for that.
    public static void ShowAdForZoneID(string zoneId, Dictionary<string, string> options)
    {
        StartSession();
        bool available = s_loaded.Remove(zoneId);
        PluginRunner.Later(() =>
        {
            RewardedInfo info;
            if (!available)
            {
                AdAvailabilityResponse?.Invoke(false, FuseError.REQUEST_FAILED);
            }
            else if (s_rewards.TryGetValue(zoneId, out info))
            {
                RewardedAdCompletedWithObject?.Invoke(info);
            }
            AdWillClose?.Invoke();
        });
    }

    public static bool ZoneHasRewarded(string zoneId)
    {
        return s_rewards.ContainsKey(zoneId);
    }

    public static RewardedInfo GetRewardedInfoForZone(string zoneId)
    {
        RewardedInfo info;
        s_rewards.TryGetValue(zoneId, out info);
        return info;
    }

    // Until connected, a call asks for the session, which starts on a later frame.
    private static void StartSession()
    {
        if (s_connected)
        {
            return;
        }
        PluginRunner.Later(() =>
        {
            if (!s_connected)
            {
                s_connected = true;
                SessionStartReceived?.Invoke();
            }
        });
    }
}
