using System;
using System.Collections.Generic;
using UnityEngine;
using utils;

public static class AdService
{
    // 广告APP ID
    public const string APPID = "YOUR_APP_ID";
    // 广告 APP KEY
    private const string APPKEY = "YOUR_APP_KEY";
    // placement_id 激励广告
    private const string PLACEMENT_REWARDED = "YOUR_REWARDED_PLACEMENT_ID";

    /// <summary>
    /// Only the latest callback is kept; a second ShowRewardedAd before close replaces the earlier
    /// one.
    /// </summary>
    internal static Action OnRewardAdResult;
    private static ATCallbackListener callbackListener;

    /// <summary>
    /// The callback is stored even when no ad is ready, and the next load is requested so a later
    /// try can succeed.
    /// </summary>
    public static void ShowRewardedAd(Action cb)
    {
        OnRewardAdResult = cb;
        if (AnyThinkAds.Api.ATRewardedVideo.Instance.hasAdReady(PLACEMENT_REWARDED)) {
            Debug.Log("Developer show video....");
            AnyThinkAds.Api.ATRewardedVideo.Instance.showAd(PLACEMENT_REWARDED);
        }
        else {
            Debug.Log("AdService/AdNotReady");
            UIService.getInstance().ShowAlert("暂无广告填充");
            loadVideo();
        }
    }
    

    /// <summary>
    /// The location check runs ahead of SDK init so EU users with an unknown consent level can be
    /// prompted for GDPR consent.
    /// </summary>
    public static void InitAd()
    {
        AnyThinkAds.Api.ATSDKAPI.setLogDebug(true);
        AnyThinkAds.Api.ATSDKAPI.getUserLocation(new GetLocationListener());
        AnyThinkAds.Api.ATSDKAPI.initSDK(APPID, APPKEY);

        loadVideo();
    }

    /// <summary>
    /// The listener is registered once and reused. Each call requests a fresh ad, including after
    /// every close, so one is ready for the next show.
    /// </summary>
    public static void loadVideo()
    {
        if (callbackListener == null) {
            callbackListener = new ATCallbackListener();
            Debug.Log("Developer init video....placementId");
            AnyThinkAds.Api.ATRewardedVideo.Instance.setListener(callbackListener);
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("UserId", "test_user_id");
        dic.Add("UserExtraData", "test_user_extra_data");
        AnyThinkAds.Api.ATRewardedVideo.Instance.loadVideoAd(PLACEMENT_REWARDED, dic);
    }
}

class GetLocationListener : AnyThinkAds.Api.ATGetUserLocationListener
{
    public void didGetUserLocation(int location)
    {
        Debug.Log("Developer callback didGetUserLocation(): " + location);
        // The consent dialog is shown only for EU users whose GDPR level is still unknown.
        if (location == AnyThinkAds.Api.ATSDKAPI.kATUserLocationInEU && AnyThinkAds.Api.ATSDKAPI.getGDPRLevel() == AnyThinkAds.Api.ATSDKAPI.UNKNOWN) {
            AnyThinkAds.Api.ATSDKAPI.showGDPRAuth();
        }
    }
}


class ATCallbackListener : AnyThinkAds.Api.ATRewardedVideoListener
{
    public void onRewardedVideoAdLoaded(string placementId)
    {
        Debug.Log("Developer onRewardedVideoAdLoaded------");
    }

    /**
     * This method is called when onDownloadFail is called
     * @param placementId Placement that video_ad file(s) is attempting to load for
     * @param code Code associated with ad failure
     * @param message Message associated with ad failure
     */
    public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
    }

    /**
     * This method is called when the video ad starts playing
     * @param placementId The placement result in the ad starts playing
     */
    public void onRewardedVideoAdPlayStart(string placementId, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer onRewardedVideoAdPlayStart------");
    }

    /**
     * This method is called when the video ad reaches the end
     * @param placementId The placement result in the ad reaching the end
     */
    public void onRewardedVideoAdPlayEnd(string placementId, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer onRewardedVideoAdPlayEnd------");
    }

    /**
     * This method is called when there is an error while playing the ad
     * @param placementId Placement resulting in play fail
     * @param code Code associated with play failure
     * @param message Message associated with play failure
     */
    public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
    {
        Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
    }

    /**
     * This method is called when the ad window is closed
     * @param placementId Placement of lead to video window close
     * @param isReward Indicates whether user has reward for user
     */
    public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
        // SDK callbacks may arrive off the Unity main thread, so the reward and alert are
        // marshalled onto it via Loom.
        if (isReward) {
            Loom.InvokeMain(() => {
                // Throws if no callback was ever set through ShowRewardedAd.
                AdService.OnRewardAdResult();
            });
        }
        else {
            Loom.InvokeMain(() => {
                UIService.getInstance().ShowAlert("广告未看完，无法获得奖励");
            });
        }
        AdService.loadVideo();
    }

    /**
     * This method is called when the video ad is clicked
     * @param placementId Placement associated with the click for video
     */
    public void onRewardedVideoAdPlayClicked(string placementId, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer onRewardVideoAdPlayClicked------");
    }

    /**
     * This method is called when the video ad can reward the user
     * @param placementId Placement associated with the reward for user
     */
    public void onReward(string placementId, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer onReward------");
    }
}
