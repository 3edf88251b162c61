/*
 * Covers the end-of-run pickup-word flow through scripted host runs seeded with word progress, and
 * directly on UIPickupWordProcessor in the shared in-process game. Open sets the saved word data
 * before taking the processor from the pool and initialising it. Dispose restores the video mock,
 * the session letters and the word data after every test, so none of them leaks into the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Newtonsoft.Json.Linq;
using Tags;
using UnityEngine;
using Xunit;

// The pickup-word screen at a run's end: a complete word pays 10 gems a letter, a watched rewarded video
// pays it again, and the game-over screen follows.
[Collection("game")]
public class PickupWordsTests : IDisposable
{
    readonly InProcessGame game;

    public PickupWordsTests(InProcessGame game) { this.game = game; }

    /// <summary>
    /// xUnit calls this after each test, undoing the video mock switch and the session letters that
    /// some tests set.
    /// </summary>
    public void Dispose()
    {
        Chartboost.completeRewardedVideos = true;
        GameManager.Instance.sessionPickupLetterIndices.Clear();
        GameDataManager.Instance.SetPickUpWordsData(new PickupWordsData());
    }

    [Fact]
    public void CompleteWordPaysTwiceWithTheVideoThenGameOver()
    {
        HostRun run = new HostRun();
        // Word 0 with letter index 2 picked is the three-letter HOP, fully picked, so the game's
        // end finds it complete.
        File.WriteAllText(Path.Combine(run.Data, "gamedata.json"),
            "{ \"PickupWords\": { \"currentWordIndex\": 0, \"lastCompletedWordIndex\": 0, \"lastPickedLetterIndex\": 2 } }");
        run.Run(1, "wait 4", "click UIHatchBar.OnPointerDown", "wait 5", "screen", "click UIPickupWordProcessor.CollectReward",
            "wait 3", "screen", "click UIWatchRewardedVideo.WatchVideo", "wait 4", "screen");

        Assert.Contains("Word: <color=lime>HOP</color>", run.Screen(1)["UI_PickupWordProcessor"]);
        // 3 letters at 10 gems each gives 30.
        Assert.Contains("Amount: +30", run.Screen(2)["UI_PickupWordProcessor"]);
        Assert.False(run.LastScreen().ContainsKey("UI_PickupWordProcessor"));
        Assert.True(run.LastScreen().ContainsKey("UI_GameOver"));
        JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.Data, "playerprefs.json")));
        // 60 is the 30 for the word plus 30 again for the watched video.
        Assert.Equal(60, (int)prefs["VS_Gems"]);
        Assert.Equal(1, (int)prefs["STAT_WORDS_COLLECTED"]);
        Assert.Contains("\"currentWordIndex\": 1", run.SaveFile);
    }

    [Fact]
    public void DecliningTheVideoClosesToGameOverWithTheGemsOnce()
    {
        HostRun run = new HostRun();
        // Word 1 is the five-letter BONUS, fully picked at index 4, so 50 gems, paid once because
        // the video is declined.
        File.WriteAllText(Path.Combine(run.Data, "gamedata.json"),
            "{ \"PickupWords\": { \"currentWordIndex\": 1, \"lastCompletedWordIndex\": 1, \"lastPickedLetterIndex\": 4 } }");
        run.Run(1, "wait 4", "click UIHatchBar.OnPointerDown", "wait 5", "click UIPickupWordProcessor.CollectReward",
            "wait 3", "click UIWatchRewardedVideo.Decline", "wait 2", "screen");

        Assert.False(run.LastScreen().ContainsKey("UI_PickupWordProcessor"));
        Assert.True(run.LastScreen().ContainsKey("UI_GameOver"));
        Assert.DoesNotContain("showing rewarded video", run.Output);
        JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.Data, "playerprefs.json")));
        Assert.Equal(50, (int)prefs["VS_Gems"]);
    }

    static UIPickupWordProcessor Open(int word, int completed, int picked)
    {
        GameDataManager.Instance.SetPickUpWordsData(new PickupWordsData { currentWordIndex = word, lastCompletedWordIndex = completed, lastPickedLetterIndex = picked });
        UIPickupWordProcessor proc = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_PickupWordProcessor").GetComponent<UIPickupWordProcessor>();
        proc.Initialize();
        return proc;
    }

    [Fact]
    public void WordListWrapsAfterItsLastWord()
    {
        // Index 17 is PURPLE, the last word, fully picked; collecting it sends the current index
        // back to 0 and the word to HOP.
        UIPickupWordProcessor proc = Open(17, 17, 5);
        Assert.Equal("PURPLE", proc.WordText.text);
        EngineHost.RunSeconds(3);
        proc.CollectReward();
        Assert.Equal("HOP", GameManager.Instance.GetCurrentPickupWord());
        Assert.Equal(0, GameDataManager.Instance.GetPickupWordsData().currentWordIndex);
        EngineHost.RunSeconds(3);
        ObjectPool.Instance.ReturnItemToPool(proc.gameObject);
    }

    [Fact]
    public void VideoNotWatchedToTheEndPaysNothingMoreAndCloses()
    {
        int before = GameManager.Instance.GetGemsBalance();
        UIPickupWordProcessor proc = Open(0, 0, 2);
        EngineHost.RunSeconds(2);
        proc.CollectReward();
        EngineHost.RunSeconds(3);
        Assert.True(proc.WatchAdFor2XObj.activeSelf);

        // Makes the mocked rewarded video end without completing.
        Chartboost.completeRewardedVideos = false;
        // Earlier show lines in the shared log are counted first, so the check needs exactly one
        // new one.
        int shows = game.Log.FindAll(l => l.Contains("showing rewarded video")).Count;
        proc.WatchAdFor2XObj.GetComponent<UIWatchRewardedVideo>().WatchVideo();
        EngineHost.RunSeconds(4);
        Assert.Equal(shows + 1, game.Log.FindAll(l => l.Contains("showing rewarded video")).Count);
        Assert.False(proc.gameObject.activeSelf);
        Assert.Equal(before + 30, GameManager.Instance.GetGemsBalance());
    }

    [Fact]
    public void TwoLettersPickedCloseTogetherEachHideTheirStatus()
    {
        GameDataManager.Instance.SetPickUpWordsData(new PickupWordsData { currentWordIndex = 1, lastCompletedWordIndex = 0, lastPickedLetterIndex = -1 });
        // The pickup event is a private static field of AlphabetPickup, read by reflection and
        // invoked as if the letters had been collected in play.
        Action<char> picked = (Action<char>)typeof(AlphabetPickup).GetField("onAlphabetPickup", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        picked('B');
        EngineHost.RunSeconds(0.5f);
        picked('O');
        Assert.Equal(2, EngineHost.AllObjects().Count(g => g.name == "UI_PickupWordStatusDuringGame" && g.activeSelf));
        // Two seconds after the first pickup neither status is shown, so the later pickup did not
        // keep the first one on screen.
        EngineHost.RunSeconds(1.5f);
        Assert.DoesNotContain(EngineHost.AllObjects(), g => g.name == "UI_PickupWordStatusDuringGame" && g.activeSelf);
    }

    [Fact]
    public void ReplayFillStartsAtTheColouredLetters()
    {
        // B was picked in an earlier run, O and N in this one.
        GameManager.Instance.sessionPickupLetterIndices.AddRange(new[] { 1, 2 });
        UIPickupWordProcessor proc = Open(1, 0, 2);
        Assert.Equal("<color=lime>B</color>ONUS", proc.WordText.text);
        // A fill of 0.2 is 1 of 5 letters; after 1.6 seconds it has reached 0.6, 3 of 5, matching
        // the three coloured letters.
        Assert.Equal(0.2f, proc.RewardFillImage.fillAmount, 3);
        EngineHost.RunSeconds(1.6f);
        Assert.Equal("<color=lime>BON</color>US", proc.WordText.text);
        Assert.Equal(0.6f, proc.RewardFillImage.fillAmount, 3);
        EngineHost.RunSeconds(1.5f);
        // The word is incomplete, so the processor closes by itself with no reward offered.
        Assert.False(proc.gameObject.activeSelf);
    }
}
