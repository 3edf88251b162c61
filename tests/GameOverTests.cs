using System.IO;
using Tags;
using UnityEngine;
using Xunit;

// Game over and the interstitial after it, played through the host (seed 1: a release at 1.25 s is a
// perfect hatch worth 2; holding on fills the bar and fails, and EndGame follows a second later).
[Collection("game")]
public class GameOverTests
{
    public GameOverTests(InProcessGame game) { }

    [Fact]
    public void EachShowDestroysTheLastPreviewTexture()
    {
        GameObject panel = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_GameOver");
        UIGameOver over = panel.GetComponent<UIGameOver>();
        over.Initialize(0);
        Texture first = over.SSImg.texture;
        over.Initialize(0);
        Assert.True(first == null);
        Assert.False(over.SSImg.texture == null);
        ObjectPool.Instance.ReturnItemToPool(panel);
    }

    [Fact]
    public void ScoredRunEndsInNewRecordAndEscapeRestarts()
    {
        HostRun run = new HostRun();
        run.Run(1, "wait 4", "click UIHatchBar.OnPointerDown", "wait 1.25", "click UIHatchBar.OnPointerUp", "wait 2",
            "click UIHatchBar.OnPointerDown", "wait 4", "screen", "key Escape", "wait 3", "screen");

        var over = run.Screen(1)["UI_GameOver"];
        Assert.Contains("Status: NEW RECORD", over);
        Assert.Contains("Score: 2", over);
        Assert.Contains("Best: 2", over);
        Assert.True(run.LastScreen().ContainsKey("UI_MainMenu"));
        Assert.False(run.LastScreen().ContainsKey("UI_GameOver"));
    }

    [Theory]
    [InlineData(2, false, false)]  // this game over is the third play
    [InlineData(3, false, true)]   // the fourth
    [InlineData(3, true, false)]   // the fourth, with remove-ads owned
    public void InterstitialOnlyAfterThreePlaysWithoutRemoveAds(int playsBefore, bool removeAds, bool shown)
    {
        HostRun run = new HostRun();
        File.WriteAllText(Path.Combine(run.Data, "playerprefs.json"),
            "{ \"STAT_PLAY_COUNT\": " + playsBefore + (removeAds ? ", \"VS_velterel_mp_remove_ads_1\": 1" : "") + " }");
        run.Run(1, "wait 4", "click UIHatchBar.OnPointerDown", "wait 5", "screen");

        Assert.True(run.LastScreen().ContainsKey("UI_GameOver"));
        Assert.Equal(shown, run.Output.Contains("log: AdMob: showing interstitial"));
    }
}
