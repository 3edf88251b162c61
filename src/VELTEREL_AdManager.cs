/*
 * Routes ad requests to two networks: an interstitial comes from the Admob wrapper when it has one
 * ready and otherwise from the Chartboost wrapper, rewarded videos come only from Chartboost, and
 * banners only from Admob. Init hooks scene loading so every later scene load asks both networks
 * to cache. An owned remove-ads item blocks interstitials and banners but not rewarded videos.
 * CanShowAd spaces interstitials by counting played games since the last one was shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VELTEREL_AdManager : VELTEREL_WB_Singleton<VELTEREL_AdManager>,IInitCallBack {

    /// <summary>
    /// Play-count stat value recorded when an interstitial was last shown; CanShowAd measures the
    /// gap from it.
    /// </summary>
    public int lastAdShownGameCount;

    public const int AdShowInterval=3;

    /// <summary>
    /// Stays true until the first interstitial is shown, so CanShowAd lets the first ad through
    /// without any gap.
    /// </summary>
    bool isFirstTime=true;
    
    public void Init(System.Action callBack)
    {
        // Only scene loads after this point trigger caching through this handler.
        SceneManager.sceneLoaded+=SceneManager_sceneLoaded;
        InitComplete();
        callBack.Invoke();
    }
    
    void InitComplete()
    {
        UISplashScreen.UnRegisterSingleton(this.gameObject);
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CacheAds();
    }

    void CacheAds()
    {
        CacheInterstitial();
        CacheRewardedVideo();
    }

    public void ShowAd(float delay=0.0f)
    {
        StartCoroutine(ShowAdAfter(delay));
    }
    
    IEnumerator ShowAdAfter(float delay)
    {
        // A zero or negative delay still waits one frame before showing.
        if(delay<=0)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }
      ShowInterstitialAd();
    }
	//interstitials
    public void ShowInterstitialAd()
    {

        // Any positive balance of this item skips the interstitial entirely, so
        // lastAdShownGameCount and isFirstTime stay unchanged.
        if (RalraTo.VirtualStorage.GetItemBalance("velterel_mp_remove_ads_1") > 0)
            return;
        

        if(AdmobManager.Instance.IsInterstitialAvailable())
        {
			if(isFirstTime)
			{
				isFirstTime=false;
			}
				
			lastAdShownGameCount=GameStatistics.Instance.GetStatValue("STAT_PLAY_COUNT");
            AdmobManager.Instance.ShowInterstitial();
        }
		else if(VELTEREL_ChartBoost.Instance.IsInterstitialAvailable())
		{
			if(isFirstTime)
			{
				isFirstTime=false;
			}
				
			lastAdShownGameCount=GameStatistics.Instance.GetStatValue("STAT_PLAY_COUNT");
			VELTEREL_ChartBoost.Instance.ShowInterstitial();
		}
        else
        {
            // Neither network had one ready; this asks only Admob to cache.
            CacheInterstitial();
        }
    }
	//Rewarded ad

    public bool IsRewardedVideoAvailable()
    {
        return VELTEREL_ChartBoost.Instance.IsRewardVideoAvailable();
    }
    public bool IsInterstitialAvailable()
    {
		if(AdmobManager.Instance.IsInterstitialAvailable())
		{
			return true;
		}
		else if(VELTEREL_ChartBoost.Instance.IsInterstitialAvailable())
		{
			return true;
		}
		else
		{
			// Checking availability has a side effect: a miss asks Admob to cache an interstitial.
			CacheInterstitial();
			return false;
		}
    }

    public void ShowRewardedVideo(System.Action<bool> onCompleteCallback)
    {
		// onCompleteCallback hears the video's end: true when it completed, false when it was closed
		// or dismissed without completing or none was available. Each show calls back once.
		if(VELTEREL_ChartBoost.Instance.IsRewardVideoAvailable())
		{
			bool completed = false;
			// Declared first as null so onEnded can refer to itself when it unsubscribes.
			System.Action onCompleted = null, onEnded = null;
			onCompleted = () => completed = true;
			// Closed and dismissed both end the show; the first to fire removes all three
			// handlers, so a later duplicate event cannot call back twice, and completed reports
			// true only if the completion event arrived before it.
			onEnded = () => {
				VELTEREL_ChartBoost.rewardedVideoCompleted -= onCompleted;
				VELTEREL_ChartBoost.rewardedVideoClosed -= onEnded;
				VELTEREL_ChartBoost.rewardedVideoDismissed -= onEnded;
				if(onCompleteCallback != null)
					onCompleteCallback(completed);
			};
			VELTEREL_ChartBoost.rewardedVideoCompleted += onCompleted;
			VELTEREL_ChartBoost.rewardedVideoClosed += onEnded;
			VELTEREL_ChartBoost.rewardedVideoDismissed += onEnded;
			VELTEREL_ChartBoost.Instance.ShowRewardedVideo();
		}
		else if(onCompleteCallback != null)
		{
			onCompleteCallback(false);
		}
    }

    public void ShowBannerAd()
    {
        if (RalraTo.VirtualStorage.GetItemBalance("velterel_mp_remove_ads_1") > 0)
            return;

        AdmobManager.Instance.ShowBannerAd();

    }

    public void HideBannerAd()
    {
        AdmobManager.Instance.HideBannerAd();
    }

    void CacheInterstitial()
    {
        AdmobManager.Instance.CacheInterstitial();
    }

    void CacheRewardedVideo()
    {
        VELTEREL_ChartBoost.Instance.CacheRewardedVideo();
    }

    public bool CanShowAd()
    {
        if (isFirstTime)
            return true;

        // Unity's integer Random.Range excludes its upper bound, so the threshold is 2 or 3 at
        // random: with lastAdShownGameCount 5 and play count 8, the gap of 3 passes against 2 but
        // fails against 3.
        if ( GameStatistics.Instance.GetStatValue("STAT_PLAY_COUNT") - lastAdShownGameCount > Random.Range(AdShowInterval - 1, AdShowInterval + 1))
        {
            return true;
        }
        return false;
    }


}
