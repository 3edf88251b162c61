/*
 * Checks the objectives feature two ways. Two tests script a fresh host run and read its printed
 * screens and save file, seeding the data folder first where saved state matters. The third calls
 * the managers of the shared in-process game directly, so it gives back the gems its claim paid.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// Objectives: ten games played through the host make the play-count row claimable; saved progress is merged
// at start; in the in-process game, highscore targets read the statistic and a claim moves on to the next.
[Collection("game")]
public class ObjectivesTests
{
    public ObjectivesTests(InProcessGame game) { }

    static string[] Screens(HostRun run) { return run.Output.Split("[end]"); }

    [Fact]
    public void TenGamesMakePlayCountClaimableFirstAndClaimPays25Once()
    {
        List<string> commands = new List<string> { "wait 3" };
        // Each of the ten rounds starts a game from the hatch bar, waits, then presses Escape, so
        // the play count reaches exactly 10, the first step's target.
        for (int i = 0; i < 10; i++) commands.AddRange(new[] { "click UIHatchBar.OnPointerDown", "wait 4", "key Escape", "wait 1" });
        // Four snapshots follow: the objectives menu, the screen after a claim, the screen after
        // an eleventh game and restart, and the screen after a second claim made through the
        // main-menu opener.
        commands.AddRange(new[] { "click GameManager.OpenObjectivesMenu", "wait 0.5", "screen", "click UIObjective.ClaimReward", "wait 1", "screen",
            "key Escape", "click UIHatchBar.OnPointerDown", "wait 3", "click UIGameOver.RestartGame", "wait 2", "screen",
            "click UIObjectivesOpener.OpenObjectives", "wait 0.5", "click UIObjective.ClaimReward", "wait 1", "screen" });
        HostRun run = new HostRun();
        run.Run(1, commands.ToArray());

        string[] screens = Screens(run);
        Assert.Contains("[UI_ObjectivesMenu]\n  Title: OBJECTIVES\n[UI_Objective]\n  Objective: Play 10 games\n  Progress: 10/10", screens[0]);
        Assert.Contains("Gems: 0", run.Screen(1)["UI_MainMenu"]);
        Assert.Contains("ObjectivesIndicator: !", run.Screen(1)["UI_MainMenu"]);
        Assert.Contains("[UI_Objective]\n  Objective: Play 25 games\n  Progress: 10/25", screens[1]);
        Assert.Contains("Gems: 25", run.Screen(2)["UI_MainMenu"]);
        // One more game: the claimed step stays claimed, so nothing lights and a claim pays nothing.
        Assert.DoesNotContain("ObjectivesIndicator: !", run.Screen(3)["UI_MainMenu"]);
        Assert.Contains("[UI_Objective]\n  Objective: Play 25 games\n  Progress: 11/25", screens[3]);
        Assert.Contains("Gems: 25", run.LastScreen()["UI_MainMenu"]);
        Assert.DoesNotContain("error:", run.Output);
    }

    [Fact]
    public void SavedProgressIsMergedAtStartAndStaleEntriesDropped()
    {
        HostRun run = new HostRun();
        // Beside a completed 10-game entry, the seeded save holds a target gamecount_7 and an
        // objective STAT_OLD with no targets; the asserts expect both unknown entries to be
        // dropped on load.
        File.WriteAllText(Path.Combine(run.Data, "gamedata.json"), @"{ ""Objectives"": {
            ""STAT_PLAY_COUNT"": { ""id"": ""STAT_PLAY_COUNT"", ""targets"": [
                { ""id"": ""gamecount_10"", ""target"": 10, ""curr"": 10, ""status"": ""Completed"" },
                { ""id"": ""gamecount_7"", ""target"": 7, ""curr"": 3, ""status"": ""InProgress"" } ] },
            ""STAT_OLD"": { ""id"": ""STAT_OLD"", ""targets"": [] } } }");
        run.Run(1, "wait 3", "screen", "click GameManager.OpenObjectivesMenu", "wait 0.5", "screen");

        Assert.Contains("ObjectivesIndicator: !", run.Screen(1)["UI_MainMenu"]);
        Assert.Contains("[UI_Objective]\n  Objective: Play 10 games\n  Progress: 10/10", Screens(run)[1]);
        // The save is rewritten during the run: the stale entries are gone, and gamecount_25,
        // absent from the seeded file, has been added.
        Assert.DoesNotContain("gamecount_7", run.SaveFile);
        Assert.DoesNotContain("STAT_OLD", run.SaveFile);
        Assert.Contains("gamecount_25", run.SaveFile);
    }

    [Fact]
    public void HighscoreTargetsReadTheStatAndAClaimedTargetMakesWayForTheNext()
    {
        // These are singletons of the shared game, so other tests' logged stats are visible here;
        // the asserts compare against the current best rather than fixed numbers.
        VELTEREL_DR_ObjectivesManager manager = VELTEREL_DR_ObjectivesManager.Instance;
        List<VELTEREL_DR_ObjectiveTarget> targets = manager.GetGameObjectives()["STAT_HIGHSCORE"].targets;
        VELTEREL_DR_ObjectiveTarget ten = targets.First(t => t.id == "highscore_10");
        GameStatistics stats = GameStatistics.Instance;

        stats.LogIncreasingStat("STAT_HIGHSCORE", 12);
        int best = stats.GetStatValue("STAT_HIGHSCORE");
        Assert.Equal(VELTEREL_DR_ObjectiveStatus.Completed, ten.status);
        // Every target still in progress shows the statistic's current value, not a running sum of
        // logged scores.
        Assert.All(targets.Where(t => t.status == VELTEREL_DR_ObjectiveStatus.InProgress), t => Assert.Equal(best, t.curr));
        Assert.True(manager.IsRewardAvaialable());

        int gems = GameManager.Instance.GetGemsBalance();
        manager.ClaimReward("STAT_HIGHSCORE");
        Assert.Equal(gems + 50, GameManager.Instance.GetGemsBalance());
        Assert.Equal(VELTEREL_DR_ObjectiveStatus.Claimed, ten.status);
        Assert.NotSame(ten, manager.GetCurrentActiveTargetOfObjective("STAT_HIGHSCORE"));
        // The claim is saved at once, with the status written as the enum's integer value.
        Assert.Contains("\"status\": " + (int)VELTEREL_DR_ObjectiveStatus.Claimed, File.ReadAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "gamedata.json")));
        GameManager.Instance.ConsumeVirtualCurrency(50);
    }
}
