/*
 * The host test seeds 300 gems, buys through the character selector, switches tabs and closes,
 * then starts a second run on the same data to check what was kept. The in-process test works on
 * CharacterDataManager and the save manager directly, lending gems back and setting the best score
 * so its results do not depend on test order. Card takes a card from the pool and initialises it
 * with character data, falling back to platform data when none is returned.
 */
using System.IO;
using RalraTo;
using Tags;
using UnityEngine;
using Xunit;

// The shop through the host (buying with the test's own gems, too few gems, the platforms tab, closing), then
// CharacterDataManager's rules in the in-process game, with cards taken from the pool as the shop takes them.
[Collection("game")]
public class ShopTests
{
    public ShopTests(InProcessGame game) { }

    [Fact]
    public void BuyingUnlocksSelectsAndKeepsACharacterAndTooFewGemsChangeNothing()
    {
        HostRun run = new HostRun();
        File.WriteAllText(Path.Combine(run.Data, "playerprefs.json"), "{ \"VS_Gems\": 300 }");
        // Buy 2 costs 250 and leaves 50; Buy 3 then needs 500 and is refused.
        run.Run(1, "wait 3", "click UIMainMenu.OpenCharacterSelectMenu", "wait 3", "screen",
            "click UIInGameItem.Buy 2", "wait 1", "click UIInGameItem.Buy 3", "screen",
            "click UITab.Select 2", "screen", "click UIInGameItemsLoader.CloseMenu", "wait 3", "screen");
        string[] screens = run.Output.Split("[end]");
        Assert.Contains("Gems: 300", screens[0]);
        Assert.Contains("[UI_InGameItem]\n  Cost: 250\n  New: NEW\n[UI_InGameItem]\n  Cost: 500\n", screens[0]);
        Assert.Contains("Gems: 50", screens[1]);
        // 300 - 250 = 50; the bought card is owned and selected, while the card before it stays
        // owned but loses the selection.
        Assert.Contains("[UI_InGameItem]\n  Unlocked: OWNED\n[UI_InGameItem]\n  Unlocked: OWNED\n  Selected: fill 1\n[UI_InGameItem]\n  Cost: 500\n", screens[1]);
        Assert.Contains("Info: NOT ENOUGH GEMS!", run.Screen(2)["UI_Notification"]);
        Assert.Contains("Cost: 1000", screens[2]);
        Assert.Contains("Needed: Score 30", screens[2]);
        Assert.True(run.LastScreen().ContainsKey("UI_MainMenu"));
        Assert.False(run.LastScreen().ContainsKey("UI_CharacterSelector"));

        // In the second run the balance and the selection are unchanged, and the save names
        // Character_1.
        run.Run(1, "wait 3", "click UIMainMenu.OpenCharacterSelectMenu", "wait 3", "screen");
        Assert.Contains("Gems: 50", run.Output);
        Assert.Contains("[UI_InGameItem]\n  Unlocked: OWNED\n  Selected: fill 1\n[UI_InGameItem]\n  Cost: 500\n", run.Output);
        Assert.Contains("\"SelectedCharacter\": \"Character_1\"", run.SaveFile);
        Assert.DoesNotContain("error:", run.Output);
    }

    static UIInGameItem Card(string id)
    {
        CharacterDataManager data = CharacterDataManager.Instance;
        UIInGameItem card = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_InGameItem").GetComponent<UIInGameItem>();
        card.Init(data.GetCharacterData(id) ?? data.GetPlatformData(id));
        return card;
    }

    [Fact]
    public void FirstItemsFreeUnknownLockedNewItemPassAndUnlocksByWordsAndScore()
    {
        CharacterDataManager data = CharacterDataManager.Instance;
        GameDataManager save = GameDataManager.Instance;
        // The first character and the first platform are unlocked; an id with no data stays locked
        // even after SetItemUnlocked.
        Assert.True(data.IsItemUnlocked("Character_0") && data.IsItemUnlocked("Platform_0"));
        Assert.False(data.IsItemUnlocked("Character_2") || data.IsItemUnlocked("Platform_6"));
        Assert.False(data.IsItemUnlocked("NoSuchItem"));
        data.SetItemUnlocked("NoSuchItem");
        Assert.False(data.IsItemUnlocked("NoSuchItem"));

        // With 1000 gems lent, the scan marks Platform_6 New. Once it is set to Checked, a second
        // scan leaves it Checked, and neither step unlocks it.
        VirtualStorage.GiveItem("Gems", 1000);
        data.CheckForNewItemStatus();
        Assert.Equal(NewItemStatus.New, save.GetGameItemStatus("Platform_6"));
        Assert.Equal(NewItemStatus.Checked, save.GetGameItemStatus("Character_0"));
        Assert.True(data.isNewPlatformAvailableToCheck());
        save.SetGameItemStatus("Platform_6", NewItemStatus.Checked);
        data.CheckForNewItemStatus();
        Assert.Equal(NewItemStatus.Checked, save.GetGameItemStatus("Platform_6"));
        Assert.False(data.IsItemUnlocked("Platform_6"));
        VirtualStorage.TakeItem("Gems", 1000);

        Assert.False(data.IsItemUnlocked("Character_3"));
        // Three collected words unlock Character_3 as its card is initialised, showing the
        // unlocked object in place of the words cost.
        GameStatistics.Instance.LogIncreasingStat("STAT_WORDS_COLLECTED", 3);
        UIInGameItem words = Card("Character_3");
        Assert.True(data.IsItemUnlocked("Character_3"));
        Assert.True(words.UnlockedObj.activeSelf && !words.WordsCostObj.activeSelf);

        // A best one short of Character_4's score, whatever other tests logged before.
        PlayerPrefs.SetInt("STAT_HIGHSCORE", 49);
        UIInGameItem score = Card("Character_4");
        Assert.False(data.IsItemUnlocked("Character_4") || score.UnlockedObj.activeSelf);
        // Logging 1 on top of the stored 49 reaches Character_4's score; initialising the same
        // card again shows it unlocked.
        GameStatistics.Instance.LogIncreasingStat("STAT_HIGHSCORE", 1);
        score.Init(data.GetCharacterData("Character_4"));
        Assert.True(data.IsItemUnlocked("Character_4") && score.UnlockedObj.activeSelf);
        ObjectPool.Instance.ReturnItemToPool(words.gameObject);
        ObjectPool.Instance.ReturnItemToPool(score.gameObject);
    }
}
