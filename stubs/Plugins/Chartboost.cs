// Stands in for the Chartboost ad plug-in: no real ads; caching and showing answer on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        private static readonly Dictionary<string, CBLocation> s_locations = new Dictionary<string, CBLocation>();
        public static readonly CBLocation GameOver = locationFromName("GameOver");
        private readonly string _name;

        private CBLocation(string name)
        {
            _name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            CBLocation location;
            if (!s_locations.TryGetValue(name, out location))
            {
                s_locations[name] = location = new CBLocation(name);
            }
            return location;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        // The rewards the network's dashboard holds for rewarded videos, by location name.
        private static readonly Dictionary<string, int> s_rewards = new Dictionary<string, int> { { "Workshop", 100 } };
        private static readonly HashSet<CBLocation> s_interstitials = new HashSet<CBLocation>();
        private static readonly HashSet<CBLocation> s_videos = new HashSet<CBLocation>();

        // A new start of the player has nothing cached.
        static Chartboost()
        {
            Host.Resetting += () => { s_interstitials.Clear(); s_videos.Clear(); };
        }

        public static void cacheInterstitial(CBLocation location)
        {
            // Caching always succeeds on the next frame here, where the real SDK fetches the ad
            // over the network and may raise didFailToLoadInterstitial instead.
            PluginRunner.Later(() =>
            {
                s_interstitials.Add(location);
                didCacheInterstitial?.Invoke(location);
            });
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return s_interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            bool available = s_interstitials.Remove(location);
            PluginRunner.Later(() =>
            {
                if (!available)
                {
                    didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                    return;
                }
                didDisplayInterstitial?.Invoke(location);
                PluginRunner.Later(() =>
                {
                    didDismissInterstitial?.Invoke(location);
                    didCloseInterstitial?.Invoke(location);
                });
            });
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            // Like interstitials, a video is always cached on the next frame, with no network
            // fetch and no failure callback.
            PluginRunner.Later(() =>
            {
                s_videos.Add(location);
                didCacheRewardedVideo?.Invoke(location);
            });
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return s_videos.Contains(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            bool available = s_videos.Remove(location);
            PluginRunner.Later(() =>
            {
                if (!available)
                {
                    didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
                    return;
                }
                didDisplayRewardedVideo?.Invoke(location);
                // The video counts as watched to the end one frame after it is displayed, with no
                // player input, unlike the real SDK.
                PluginRunner.Later(() =>
                {
                    int reward;
                    s_rewards.TryGetValue(location.ToString(), out reward);
                    didCompleteRewardedVideo?.Invoke(location, reward);
                    didDismissRewardedVideo?.Invoke(location);
                    didCloseRewardedVideo?.Invoke(location);
                });
            });
        }
    }
}
