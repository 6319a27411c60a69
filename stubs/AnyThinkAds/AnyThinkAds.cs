// Stand-in for the AnyThink ad SDK (AnyThinkAds.Api), beside its vendored files in src/AnyThinkAds: no ad service;
// a requested ad loads at once and showing it reports an ad watched to the end; the user is outside the EU.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public class ATCallbackInfo
    {
    }

    public class ATNativeItemProperty
    {
    }

    public class ATRect
    {
    }

    public interface ATDownloadAdListener
    {
    }

    public interface ATNativeBannerAdListener
    {
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
    }

    public static class ATSDKAPI
    {
        public const int kATUserLocationInEU = 1;
        public const int kATUserLocationOutOfEU = 2;
        public const int UNKNOWN = 2;

        public static void setLogDebug(bool isDebug)
        {
        }

        public static void initSDK(string appId, string appKey)
        {
            Debug.Log("ad SDK stand-in: init " + appId);
        }

        /// <summary>
        /// In this stub the answer is always outside the EU and arrives before the call returns,
        /// whereas the SDK asks its service first.
        /// </summary>
        public static void getUserLocation(ATGetUserLocationListener listener)
        {
            listener.didGetUserLocation(kATUserLocationOutOfEU);
        }

        public static int getGDPRLevel()
        {
            return UNKNOWN;
        }

        public static void showGDPRAuth()
        {
        }
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();
        private readonly HashSet<string> ready = new HashSet<string>();
        private ATRewardedVideoListener listener;

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Here the ad counts as loaded at once and onRewardedVideoAdLoaded fires synchronously,
        /// whereas the SDK fetches it over the network and reports later.
        /// </summary>
        public void loadVideoAd(string placementId, Dictionary<string, string> pairs)
        {
            lock (ready)
            {
                ready.Add(placementId);
            }
            listener.onRewardedVideoAdLoaded(placementId);
        }

        public bool hasAdReady(string placementId)
        {
            lock (ready)
            {
                return ready.Contains(placementId);
            }
        }

        /// <summary>
        /// No video plays here: start, end, reward and a rewarded close all fire within this call.
        /// </summary>
        public void showAd(string placementId)
        {
            lock (ready)
            {
                ready.Remove(placementId);
            }
            ATCallbackInfo info = new ATCallbackInfo();
            listener.onRewardedVideoAdPlayStart(placementId, info);
            listener.onRewardedVideoAdPlayEnd(placementId, info);
            listener.onReward(placementId, info);
            listener.onRewardedVideoAdPlayClosed(placementId, true, info);
        }
    }
}
