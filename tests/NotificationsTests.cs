/*
 * Checks UI notifications two ways: a scripted host run whose screen dumps are checked in order,
 * and direct calls on pooled UI components inside the shared in-process game. Every test is in the
 * "game" collection, so xUnit runs them one after another over the same pool, statics and Time
 * state.
 */
using System.Linq;
using RalraTo;
using Tags;
using UnityEngine;
using Xunit;

// The store menu and the notification through the host; the pop-up, the store's owned state and the resume
// countdown in the in-process game, taken from the pool as their callers would.
[Collection("game")]
public class NotificationsTests
{
    public NotificationsTests(InProcessGame game) { }

    [Fact]
    public void StoreClosesAndNotificationGoesAfterItsTime()
    {
        HostRun run = new HostRun();
        // The screens taken 2.4 s and 2.6 s after the Upgrade click bracket the notification's
        // lifetime: it is still shown at the first and gone by the second.
        run.Run(1, "wait 3", "click UIMainMenu.OpenIAPStore", "screen", "click UIGemsIAPMenu.CloseMenu", "screen",
            "click UIMainMenu.OpenOfflineGemsMenu", "click UIOfflineGemsMenu.Upgrade", "wait 2.4", "screen", "wait 0.2", "screen");
        // Splitting on [end] gives one piece per "screen" command, in order, and the indexes below
        // rely on that.
        string[] screens = run.Output.Split("[end]");
        Assert.Contains("[UI_IAPMenu]\n  Title: STORE\n  Buy: Buy Remove Ads", screens[0]);
        Assert.DoesNotContain("UI_IAPMenu", screens[1]);
        Assert.Contains("[UI_Notification]\n  Info: NOT ENOUGH GEMS!", screens[2]);
        Assert.DoesNotContain("UI_Notification", screens[3]);
        Assert.DoesNotContain("error:", run.Output);
    }

    static T FromPool<T>(string name) where T : Component
    {
        return ObjectPool.Instance.GetItemFromPool(GameTags.UI, name).GetComponent<T>();
    }

    [Fact]
    public void StoreShowsRemoveAdsOwnedOnceGiven()
    {
        UIGemsIAPMenu menu = FromPool<UIGemsIAPMenu>("UI_IAPMenu");
        GameObject buy = menu.transform.Find("RemoveAds/Buy").gameObject, owned = menu.transform.Find("RemoveAds/Owned").gameObject;
        Assert.True(buy.activeSelf && !owned.activeSelf);
        // Only storage changes here, with no refresh call, so Buy and Owned can flip only if the
        // menu reacts to VirtualStorage.
        VirtualStorage.GiveItem(VirtualAssets.REMOVE_ADS_PRODUCT_ID, 1);
        Assert.True(owned.activeSelf && !buy.activeSelf);
        VirtualStorage.TakeItem(VirtualAssets.REMOVE_ADS_PRODUCT_ID, 1);
        Assert.True(buy.activeSelf && !owned.activeSelf);
        menu.CloseMenu();
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void PopUpReportsConfirmOrCancelOnceAndInfoJustCloses()
    {
        foreach (bool confirm in new[] { true, false })
        {
            UIPopUpHelper popUp = FromPool<UIPopUpHelper>("UI_PopUp");
            int calls = 0;
            // The answer starts as the opposite of the expected value, so passing proves the
            // callback really assigned it.
            bool answer = !confirm;
            popUp.Initialize("Sure?", "Buy", b => { calls++; answer = b; });
            Assert.Equal("Buy", popUp.PopUpTitle.text);
            if (confirm) popUp.Confirm(); else popUp.Cancel();
            EngineHost.RunSeconds(0.1f);
            Assert.Equal(1, calls);
            Assert.Equal(confirm, answer);
            Assert.False(popUp.gameObject.activeSelf);
            Assert.Equal("Are You Sure?", popUp.PopUpTitle.text);
        }

        UIPopUpHelper info = FromPool<UIPopUpHelper>("UI_PopUp");
        info.Initialize("Saved");
        Assert.Equal("Saved", info.InfoText.text);
        info.Cancel();
        Assert.False(info.gameObject.activeSelf);
    }

    [Fact]
    public void ResumeCountsDownInRealTimeThenRestoresTime()
    {
        // isResuming together with a zero timeScale mimics a paused game. The finally block
        // restores timeScale so later tests in the collection do not run frozen.
        GameManager.Instance.isResuming = true;
        Time.timeScale = 0;
        try
        {
            UIResumeGame resume = FromPool<UIResumeGame>("UI_ResumeGame");
            resume.Initialize();
            Assert.False(resume.CountDownObj.activeSelf);
            resume.ResumeGame();
            Assert.False(resume.ResumeButtonObj.activeSelf);
            string[] shown = new string[4];
            // With a first wait of 0.5 s and then 1 s each, the readings fall at 0.5, 1.5, 2.5 and
            // 3.5 s, midway through each count. With timeScale at 0, only unscaled time can move
            // this countdown.
            for (int i = 0; i < 4; i++) { EngineHost.RunSeconds(i == 0 ? 0.5f : 1f); shown[i] = resume.CountdownText.text; }
            Assert.Equal(new[] { "3", "2", "1", "" }, shown);
            // Time is eased back rather than snapped, so the scale sits strictly between 0 and 1
            // while resuming is still flagged, and 1.5 s more finishes it.
            Assert.True(Time.timeScale > 0 && Time.timeScale < 1);
            Assert.True(GameManager.Instance.isResuming);
            EngineHost.RunSeconds(1.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameManager.Instance.isResuming);
            Assert.False(resume.gameObject.activeSelf);
        }
        finally { Time.timeScale = 1; }
    }
}
