/*
 * Seeds a host run's data folder with a save whose offline stamp lies a chosen number of hours
 * back and a starting gem balance, then scripts the reward and upgrade menus. The last test
 * instead drives the pooled reward animation directly in the in-process game.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Tags;
using UnityEngine;
using Xunit;

// Gems earned while away: offered at start from a save stamped some hours ago, collected through the
// reward animation, and the upgrade menu's rates and costs.
[Collection("game")]
public class OfflineGemsTests
{
    public OfflineGemsTests(InProcessGame game) { }

    /// <summary>
    /// The stamp is taken in UTC when the run is built, and the upgrade level is set to 0 so the
    /// rate is the base one; the gem balance goes into player prefs.
    /// </summary>
    static HostRun Away(double hours, int gems)
    {
        HostRun run = new HostRun();
        JObject save = new JObject { ["Upgrades"] = new JObject { ["GemsPerHourLevel"] = 0, ["LastOfflineStamp"] = DateTime.UtcNow.AddHours(-hours) } };
        File.WriteAllText(Path.Combine(run.Data, "gamedata.json"), save.ToString());
        File.WriteAllText(Path.Combine(run.Data, "playerprefs.json"), "{ \"VS_Gems\": " + gems + " }");
        return run;
    }

    [Fact]
    public void ThreeHoursAwayOffersFifteenGemsOnce()
    {
        HostRun run = Away(3, 0);
        // The focus command comes after the reward is collected; the last snapshot checks that it
        // does not offer the reward again.
        run.Run(1, "wait 4", "screen", "click UIOfflineGemsRewardMenu.CollectReward", "wait 3", "screen",
            "focus true", "wait 1", "screen");

        Assert.Contains("Earned: 15", run.Screen(1)["UI_OfflineGemsRewardMenu"]);
        Assert.Contains("Gems: 15", run.Screen(2)["UI_MainMenu"]);
        Assert.False(run.Screen(2).ContainsKey("UI_OfflineGemsRewardMenu"));
        Assert.False(run.LastScreen().ContainsKey("UI_OfflineGemsRewardMenu"));
    }

    [Fact]
    public void TwelveHourCapAndUpgradeSteps()
    {
        // 20 hours away pays 12 hours at 5 an hour; 540 + 60 buys two upgrades (200, 400), not the third (800).
        HostRun run = Away(20, 540);
        run.Run(1, "wait 4", "screen", "click UIOfflineGemsRewardMenu.CollectReward", "wait 3", "click UIMainMenu.OpenOfflineGemsMenu",
            "wait 1", "click UIOfflineGemsMenu.Upgrade", "screen", "click UIOfflineGemsMenu.Upgrade", "screen",
            "click UIOfflineGemsMenu.Upgrade", "screen", "click UIOfflineGemsMenu.CloseMenu", "wait 3", "screen");

        Assert.Contains("Earned: 60", run.Screen(1)["UI_OfflineGemsRewardMenu"]);
        // GetRange(2, 3) skips the menu's first two lines. Balance 540 + 60 = 600; the first
        // upgrade at 200 leaves 400, which the second spends exactly.
        Assert.Equal(new[] { "Now: 20", "Next: 40", "Price: 400" }, run.Screen(2)["UI_OfflineGemsMenu"].GetRange(2, 3));
        Assert.Equal(new[] { "Now: 40", "Next: 60", "Price: 800" }, run.Screen(3)["UI_OfflineGemsMenu"].GetRange(2, 3));
        // Reaching exactly 0 raises no notice; only the third click, at 800, is refused, and the
        // rates stay unchanged.
        Assert.False(run.Screen(3).ContainsKey("UI_Notification"));
        Assert.Equal(new[] { "Now: 40", "Next: 60", "Price: 800" }, run.Screen(4)["UI_OfflineGemsMenu"].GetRange(2, 3));
        Assert.Contains("Info: NOT ENOUGH GEMS!", run.Screen(4)["UI_Notification"]);
        Assert.Contains("Gems: 0", run.LastScreen()["UI_MainMenu"]);
    }

    [Fact]
    public void ReusedRewardAnimationHidesItsGems()
    {
        // Two rounds, so the second takes the animation from the pool after the first has finished
        // and hidden it.
        for (int i = 0; i < 2; i++)
        {
            GameObject reward = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_VirtualCurrencyReward");
            bool done = false;
            reward.GetComponent<UIVirtualCurrencyReward>().Initialize(5, () => done = true);
            EngineHost.RunSeconds(3);

            Assert.True(done);
            Assert.False(reward.activeSelf);
            Assert.False(reward.transform.Find("GemFragments").gameObject.activeSelf);
        }
    }
}
