// Stand-in for the Chartboost SDK (ChartboostSDK): no network. An ad is available once cached (the cache
// call raises didCache...); a show asks shouldDisplay..., consumes the ad, logs what was shown and raises
// display, complete (rewarded video only), dismiss and close; with setAutoCacheAds(true) it caches again.
// Showing with nothing cached raises didFailToLoad... with NoAdFound. Nothing here pays or grants anything.
// Test-only switch: Chartboost.completeRewardedVideos = false makes rewarded videos end without
// didCompleteRewardedVideo (only didDismissRewardedVideo and didCloseRewardedVideo).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        /// <summary>
        /// Only Default exists; the real CBLocation also has many named static locations and can
        /// build one from a name.
        /// </summary>
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError { NoAdFound }

    public enum CBClickError { }  // clicks never happen here

    public static class Chartboost
    {
        public static bool completeRewardedVideos = true;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps,
            didFailToLoadRewardedVideo, didFailToLoadInPlay;
        public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial,
            didCacheInterstitial, didDisplayInterstitial, didDismissMoreApps, didCloseMoreApps, didClickMoreApps,
            didCacheMoreApps, didDisplayMoreApps, didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo,
            didCacheRewardedVideo, didDisplayRewardedVideo, didCacheInPlay, willDisplayVideo;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action didPauseClickForConfirmation;

        static bool autoCache;
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location);
        }

        public static void cacheInterstitial(CBLocation location)
        {
            // Caching always succeeds at once here; the real SDK fetches the ad over the network,
            // reports the result later, and can fail.
            interstitials.Add(location);
            didCacheInterstitial?.Invoke(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Contains(location))
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
                return;
            interstitials.Remove(location);
            Debug.Log("Chartboost: showing interstitial at " + location);
            didDisplayInterstitial?.Invoke(location);
            didDismissInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
            if (autoCache)
                cacheInterstitial(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideos.Contains(location))
            {
                didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
                return;
            rewardedVideos.Remove(location);
            Debug.Log("Chartboost: showing rewarded video at " + location);
            // Every event fires inside this call, before it returns; the real SDK raises them
            // later, from native callbacks, as the ad plays and closes.
            didDisplayRewardedVideo?.Invoke(location);
            if (completeRewardedVideos)
                didCompleteRewardedVideo?.Invoke(location, 0);  // reward 0: the stand-in pays nothing
            didDismissRewardedVideo?.Invoke(location);
            didCloseRewardedVideo?.Invoke(location);
            if (autoCache)
                cacheRewardedVideo(location);
        }
    }
}
