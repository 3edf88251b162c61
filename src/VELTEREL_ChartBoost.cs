/*
 * Wraps the Chartboost SDK for one fixed location, CBLocation.Default: Init turns on auto-caching,
 * and each level load requests a rewarded video and an interstitial. OnEnable subscribes a handler
 * to every SDK callback and OnDisable removes the same set, so callbacks reach this object only
 * while it is enabled. Rewarded-video callbacks are re-raised as static C# events, which the ad
 * manager listens to for completion, close and dismissal; interstitial callbacks mostly just log.
 * The should-display callbacks answer from boolean fields, and the public methods are thin
 * availability, cache and show calls used by the ad manager.
 */
using UnityEngine;

using ChartboostSDK;


public class VELTEREL_ChartBoost : VELTEREL_WB_Singleton<VELTEREL_ChartBoost>, IInitCallBack
{
    /// <summary>
    /// Read only in Init, where it is handed to Chartboost.setAutoCacheAds.
    /// </summary>
    bool autocache = true;
    /// <summary>
    /// Answers returned by the matching should-display callbacks; all start true and no code here
    /// assigns them again, so each should-display query is answered true.
    /// </summary>
    bool showInterstitial = true;
    bool showMoreApps = true;
    bool showRewardedVideo = true;


    /// <summary>
    /// Static so listeners can subscribe without holding the instance; raised only from the SDK
    /// handlers below, each after a null check so raising with no listeners is a no-op.
    /// </summary>
    public static event System.Action rewardedVideoCompleted;
    public static event System.Action rewardedVideoDismissed;
    public static event System.Action rewardedVideoDisplayed;
    public static event System.Action rewardedVideoClosed;
    public static event System.Action<string> rewardedVideoFailedLoading;
    public static event System.Action rewardVideoCached;

    public void Init(System.Action callBack)
    {
        Chartboost.setAutoCacheAds(autocache);
        InitComplete();
        callBack.Invoke();
    }

    void InitComplete()
    {
        UISplashScreen.UnRegisterSingleton(this.gameObject);
    }

    /// <summary>
    /// Unity message sent after a level loads; requests a fresh rewarded video and interstitial at
    /// the default location each time.
    /// </summary>
    void OnLevelWasLoaded()
    {
        CacheRewardedVideo();
        CacheInterstitial();

    }

    /// <summary>
    /// Every subscription here is removed in OnDisable; a handler added in one method but not the
    /// other would keep a disabled object receiving SDK callbacks or stack duplicate subscriptions
    /// on re-enable.
    /// </summary>
    void OnEnable()
    {
        // Listen to all impression-related events
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;

        // Listen to all More Apps-related events
        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didClickMoreApps += didClickMoreApps;
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didFailToRecordClick += didFailToRecordClick;

        // Listen to all rewarded video-related events
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;

        // Listen to all Chartboost In-Play events
        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;

        // Listen to all click-confirmation events
        Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
        Chartboost.willDisplayVideo += willDisplayVideo;
    }

    /// <summary>
    /// Mirrors OnEnable exactly, so re-enabling does not add the same handler twice.
    /// </summary>
    void OnDisable()
    {
        // Remove event handlers
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps -= didDismissMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
        Chartboost.didClickMoreApps -= didClickMoreApps;
        Chartboost.didCacheMoreApps -= didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
        Chartboost.didFailToRecordClick -= didFailToRecordClick;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        Chartboost.didCacheInPlay -= didCacheInPlay;
        Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
        Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
        Chartboost.willDisplayVideo -= willDisplayVideo;



    }





    /// <summary>
    /// Interstitial callbacks only log; loading and showing interstitials is driven by the public
    /// methods at the bottom.
    /// </summary>
    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log("Failed to load interstitial: " + error);
    }

    void didDismissInterstitial(CBLocation location)
    {
        Debug.Log("Dismissed interstitial");
    }

    void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("closed interstitial");
    }

    void didClickInterstitial(CBLocation location)
    {
    }

    void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("Cached an interstitial at: " + location);

    }

    /// <summary>
    /// The SDK asks this before showing an interstitial; the answer is the showInterstitial field.
    /// </summary>
    bool shouldDisplayInterstitial(CBLocation location)
    {
        return showInterstitial;
    }

    void didDisplayInterstitial(CBLocation location)
    {

    }

    /// <summary>
    /// These More Apps handlers do nothing; only shouldDisplayMoreApps returns a value, the
    /// showMoreApps flag.
    /// </summary>
    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {

    }

    void didDismissMoreApps(CBLocation location)
    {

    }

    void didCloseMoreApps(CBLocation location)
    {

    }

    void didClickMoreApps(CBLocation location)
    {

    }

    void didCacheMoreApps(CBLocation location)
    {

    }

    bool shouldDisplayMoreApps(CBLocation location)
    {
        return showMoreApps;
    }

    void didDisplayMoreApps(CBLocation location)
    {

    }

    void didFailToRecordClick(CBLocation location, CBClickError error)
    {

    }

    /// <summary>
    /// Forwards the error in its string form, so listeners get text rather than the SDK error type.
    /// </summary>
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        if (rewardedVideoFailedLoading != null)
            rewardedVideoFailedLoading(error.ToString());

        Debug.Log(string.Format("Failed to load rewarded video with code: {0}", error));
    }

    /// <summary>
    /// Dismissal and close are separate SDK callbacks; the ad manager treats both as the end of a
    /// rewarded show and handles whichever comes first.
    /// </summary>
    void didDismissRewardedVideo(CBLocation location)
    {
		if(rewardedVideoDismissed!=null)
			rewardedVideoDismissed();
        Debug.Log("Dismissed a rewarded video");
    }

    void didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("Closed a rewaarded video");
		if(rewardedVideoClosed!=null)
			rewardedVideoClosed();
    }

    void didClickRewardedVideo(CBLocation location)
    {
        Debug.Log("clicked a rewarded video");
    }

    /// <summary>
    /// Raises rewardVideoCached after logging so listeners can react to a newly ready video.
    /// </summary>
    void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("Cached a rewarded Video");

        if (rewardVideoCached != null)
            rewardVideoCached();

    }

    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        return showRewardedVideo;
    }

    /// <summary>
    /// Only the fact of completion is forwarded; the reward amount the SDK passes is dropped, so
    /// listeners decide what to give.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
		if(rewardedVideoCompleted!=null)
			rewardedVideoCompleted();


    }

    void didDisplayRewardedVideo(CBLocation location)
    {
		if(rewardedVideoDisplayed!=null)
			rewardedVideoDisplayed();
    }

    /// <summary>
    /// The In-Play, click-confirmation and video-display handlers are subscribed but do nothing.
    /// </summary>
    void didCacheInPlay(CBLocation location)
    {

    }

    void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
    {

    }

    void didPauseClickForConfirmation()
    {

    }

    void willDisplayVideo(CBLocation location)
    {

    }

    /// <summary>
    /// Checks only the default location, the same one the cache and show methods use.
    /// </summary>
    public bool IsInterstitialAvailable()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowInterstitial()
    {
        // Guarded so a call with nothing cached at the default location does nothing; the ad
        // manager also checks availability before calling.
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);;
        }
    }

    public void CacheInterstitial()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public bool IsRewardVideoAvailable()
    {
        return Chartboost.hasRewardedVideo(CBLocation.Default);
    }

    public void CacheRewardedVideo()
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// Unlike ShowInterstitial this does not check availability itself; the ad manager calls
    /// IsRewardVideoAvailable first.
    /// </summary>
    public void ShowRewardedVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.Default);
    }
}
