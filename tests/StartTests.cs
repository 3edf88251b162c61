using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The host boots the splash screen and its singletons, then the main level opens its views;
// the main menu offers remove-ads only to a player who does not own it.
public class StartTests
{
    [Fact]
    public void BootEndsOnTheMainLevelWithMenuLevelBarEggsAndHatchBar()
    {
        HostRun run = new HostRun();
        run.Run(1, "wait 2", "screen");
        var screen = run.LastScreen();
        Assert.Contains("Gems: 0", screen["UI_MainMenu"]);
        Assert.Contains("RemoveAds: NO ADS", screen["UI_MainMenu"]);
        Assert.Equal(new[] { "CurrLevel: 1", "Progress: fill 0", "NextLevel: 2" }, screen["UI_PlayerLevelBar"]);
        Assert.Equal(2, Regex.Matches(run.Output, @"^\[UI_EggIndicator\]", RegexOptions.Multiline).Count);
        Assert.Contains("Fill: fill 0", screen["UI_HatchBar"]);
        Assert.DoesNotContain(screen.Keys, name => name.StartsWith("SplashScreen"));
        Assert.DoesNotContain("error:", run.Output);
    }

    [Fact]
    public void OwnedRemoveAdsIsNotOfferedInTheMainMenu()
    {
        HostRun run = new HostRun();
        File.WriteAllText(Path.Combine(run.Data, "playerprefs.json"), "{ \"VS_velterel_mp_remove_ads_1\": 1 }");
        run.Run(1, "wait 2", "screen");
        Assert.DoesNotContain(run.LastScreen()["UI_MainMenu"], line => line.StartsWith("RemoveAds"));
    }
}
