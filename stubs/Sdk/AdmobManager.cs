// Stand-in for the AdMob plugin's AdmobManager: no network; an interstitial is available once cached,
// showing it logs and consumes it; banners log. Nothing here pays, grants or unlocks anything.
using UnityEngine;

public class AdmobManager
{
    static AdmobManager instance;
    bool interstitialCached;

    public static AdmobManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AdmobManager();
            return instance;
        }
    }

    public bool IsInterstitialAvailable()
    {
        return interstitialCached;
    }

    public void CacheInterstitial()
    {
        interstitialCached = true;
        Debug.Log("AdMob: interstitial cached");
    }

    public void ShowInterstitial()
    {
        if (!interstitialCached)
        {
            Debug.Log("AdMob: no interstitial loaded");
            return;
        }
        interstitialCached = false;
        Debug.Log("AdMob: showing interstitial");
    }

    public void ShowBannerAd()
    {
        Debug.Log("AdMob: showing banner");
    }

    public void HideBannerAd()
    {
        Debug.Log("AdMob: hiding banner");
    }
}
