/*
 * Runs the game-over panel. Initialize resets the record star, effects and ad buttons, then fills
 * in the session and best score texts. It also snapshots every camera into the preview image and,
 * once more than three plays have been counted, may show an interstitial. Purchase and
 * enter-animation handlers are subscribed only while the panel is enabled: one hides the
 * remove-ads button, the other fires confetti for a new best. Escape or the restart button reloads
 * the main level. ShareScreenshot renders the UI camera into a shared render texture, copies it
 * into a Texture2D and passes that to the native share sheet, which frees the image once it
 * reports a result.
 */
using VELTEREL.IAP;
using RalraTo;
using System;
using Tags;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class UIGameOver : MonoBehaviour
{
    public Canvas canvas;
    public GameObject CurrentScoreObj;
    public Text CurrScoreText;
    public Text ScoreStatus;
    public Text BestScoreText;
    public ParticleSystem NewRecordFX;
    
    public GameObject NewRecordStarObj;
    public GameObject WatchAdForExtraGemsObj;
    public GameObject RemoveAdsObj;

    public GameObject ShareObject;
    public RawImage SSImg;

    private string shareMsg = "I challenge you to beat my score in World Record Egg Hatch!";
    private string iosUrl = string.Empty;
    private string androidUrl = "https://play.google.com/store/apps/details?id=com.belsalin.world.record.egg.hatch";

    /// <summary>
    /// Set true only when Initialize actually shows an interstitial, and cleared on each
    /// Initialize.
    /// </summary>
    bool adShown;

    private void OnEnable()
    {
        UnityIAPManager.onSuccessfulIAPPurchase += UnityIAPManager_onSuccessfulIAPPurchase;
        UIComponentEnterAnimator.enterAnimComplete += UIComponentEnterAnimator_enterAnimComplete;
    }
    private void OnDisable()
    {
        UnityIAPManager.onSuccessfulIAPPurchase -= UnityIAPManager_onSuccessfulIAPPurchase;
        UIComponentEnterAnimator.enterAnimComplete -= UIComponentEnterAnimator_enterAnimComplete;
    }

    /// <summary>
    /// Raised for any animated UI element; only the current-score element triggers the confetti and
    /// sound, and only when the scoring system flags the score as a best.
    /// </summary>
    private void UIComponentEnterAnimator_enterAnimComplete(GameObject obj)
    {
        if (obj.Equals(CurrentScoreObj))
        {
            if(VELTEREL_WB_Singleton<ScoringSystem>.Instance.isBest)
            {
                NewRecordFX.Play();
                VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("ConfettiExplode");
            }
        }
    }

    /// <summary>
    /// Runs after any successful purchase, but hides the remove-ads button only when that item's
    /// balance is above zero, so other purchases leave it alone.
    /// </summary>
    private void UnityIAPManager_onSuccessfulIAPPurchase()
    {
        if (RalraTo.VirtualStorage.GetItemBalance("velterel_mp_remove_ads_1") > 0)
        {
            RemoveAdsObj.SetActive(false);
        }
    }
    /// <summary>
    /// Unity maps the Android back button to Escape, so back restarts the game from this panel.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            RestartGame();
        }
    }
    public void Initialize(int sessionScore)
    {
        ShareObject.SetActive(false);
        // The capture runs before the score texts, badges and buttons below are set, so the
        // preview shows the scene as it stands at this point.
        ProcessShareScreenshotButton();

        canvas.worldCamera = Camera.main;
        RemoveAdsObj.SetActive(false);
        WatchAdForExtraGemsObj.SetActive(false);
        NewRecordStarObj.SetActive(false);
        NewRecordFX.Stop();

        adShown = false;

        if(VELTEREL_WB_Singleton<ScoringSystem>.Instance.isBest)
        {
            NewRecordStarObj.SetActive(true);
            ScoreStatus.text = "NEW RECORD";
        }
        else
        {
            VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("ImpactMetal", 0.5f, 1f, false, false, LeanTweenType.linear, 0.5f);
            ScoreStatus.text = "YOU SCORED";
        }

        CurrScoreText.text = sessionScore.ToString();
        BestScoreText.text = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetHighscore().ToString();

        // Needs a play count of 4 or more; with a count of 3 no ad is tried, and both ad checks
        // must pass as well.
        if(VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_PLAY_COUNT") > 3)
        {
            if(VELTEREL_WB_Singleton<VELTEREL_AdManager>.Instance.CanShowAd() && VELTEREL_WB_Singleton<VELTEREL_AdManager>.Instance.IsInterstitialAvailable())
            {
                adShown = true;
                VELTEREL_WB_Singleton<VELTEREL_AdManager>.Instance.ShowAd(1);
            }
        } 
    }
    public void RestartGame()
    {
        // Stops any tweens on this panel before the level load starts.
        LeanTween.cancel(gameObject);
        VELTEREL_WB_Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.MainLevel, true);
    }

    private void ProcessShareScreenshotButton()
    {
        ShareObject.SetActive(true);
        
        // A new render texture is made on every call and kept by the preview image; the one from
        // the last show is destroyed first, so only one screen-sized texture is held.
        if (SSImg.texture != null) Destroy(SSImg.texture);
        // Screen-sized with a 24-bit depth buffer; a 1080x1920 screen gives a 1080x1920 texture.
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);

        // Every camera renders into the same texture in Camera.allCameras order, so later cameras
        // draw over earlier ones; clearing targetTexture afterwards sends each camera back to the
        // screen.
        foreach (Camera cam in Camera.allCameras)
        {
            cam.targetTexture = renderTexture;
            cam.Render();
            cam.targetTexture = null;
        }

        SSImg.texture = renderTexture;
    }

    public void ShareScreenshot()
    {
        // On platforms other than Android and iOS the message stays empty.
        string message = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            message = shareMsg + androidUrl;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            message = shareMsg + iosUrl;
        }
           
        ShareSheet builder = new ShareSheet();
        builder.Text = message;

        // The pooled screenshot overlay is taken out only for the single UI render below and
        // returned right after it.
        var uiScreenshotObj = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(GameTags.UI, "UI_ScreenShot");
        Camera uiCam = null;
        // The first camera tagged UI is used.
        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            if (Camera.allCameras[i].CompareTag("UI"))
            {
                uiCam = Camera.allCameras[i];
                break;
            }
        }

        var uiScreenShotComp = uiScreenshotObj.GetComponent<UIScreenshot>();
        uiScreenShotComp.Inititalize(uiCam);

        // This render texture belongs to the game manager and is reused, so it is not destroyed
        // here.
        RenderTexture uiRenderTexture = VELTEREL_WB_Singleton<GameManager>.Instance.screenshotRT;
        uiCam.targetTexture = uiRenderTexture;
        uiCam.Render();
        uiCam.targetTexture = null;

        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(uiScreenshotObj);

        Texture2D ss = new Texture2D(Screen.width, Screen.height);
        // ReadPixels copies from RenderTexture.active, so that must be set first; Apply then
        // uploads the copied pixels.
        RenderTexture.active = uiRenderTexture;
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        Camera.main.targetTexture = null;
        RenderTexture.active = null;

        builder.AttachImage(ss);

        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        // The Texture2D must outlive the share view, so it is destroyed only in the result
        // callback.
        NPBinding.Sharing.ShowView(builder, (eShareResult res) => {
            Destroy(ss);
        });
    }
}
