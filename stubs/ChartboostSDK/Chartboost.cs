// Stand-in for the Chartboost SDK (ChartboostSDK): interstitials and rewarded videos cached and shown
// in memory, with the SDK's events. Whether the network has ads to give is a setting of the host.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { NoAdFound }

    public class CBLocation
    {
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public static readonly CBLocation Default = new CBLocation("Default");

        public override string ToString() => name;
    }

    public static class Chartboost
    {
        /// <summary>Host setting: while true, the network has no ads to give.</summary>
        public static bool NoAds;
        static bool interstitialReady, videoReady;

        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;

        // The SDK ships its Chartboost prefab in its Resources folder.
        [ModuleInitializer]
        internal static void Ship() => Resources.Ship("Chartboost");

        public static void cacheInterstitial(CBLocation location)
        {
            if (interstitialReady = !NoAds)
                didCacheInterstitial?.Invoke(location);
            else
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        }

        public static bool hasInterstitial(CBLocation location) => interstitialReady && !NoAds;

        public static void showInterstitial(CBLocation location)
        {
            if (hasInterstitial(location) && shouldDisplayInterstitial?.Invoke(location) != false)
            {
                interstitialReady = false;
                Debug.Log("Chartboost: interstitial shown at " + location);
            }
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (videoReady = !NoAds)
                didCacheRewardedVideo?.Invoke(location);
            else
                didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
        }

        public static bool hasRewardedVideo(CBLocation location) => videoReady && !NoAds;

        /// <summary>The video plays to its end: complete, then close.</summary>
        public static void showRewardedVideo(CBLocation location)
        {
            if (hasRewardedVideo(location) && shouldDisplayRewardedVideo?.Invoke(location) != false)
            {
                videoReady = false;
                Debug.Log("Chartboost: rewarded video played at " + location);
                didCompleteRewardedVideo?.Invoke(location, 1);
                didCloseRewardedVideo?.Invoke(location);
            }
        }
    }
}
