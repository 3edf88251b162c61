using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Hatching through the host. The bar's fill is read from `screen` frame by frame, so the tests aim
// releases at fills.
public class HatchingTests
{
    const string Press = "click UIHatchBar.OnPointerDown", Release = "click UIHatchBar.OnPointerUp";

    static string Frames(int n) { return "wait " + (n / 60f).ToString(CultureInfo.InvariantCulture); }

    static string[] Shots(string output) { return output.Split("[end]"); }

    /// <summary>Presses after the prefix and holds to the end: fills[k] is the bar's fill after k frames.</summary>
    static List<float> Probe(HostRun run, params string[] prefix)
    {
        List<string> commands = prefix.Append(Press).ToList();
        for (int i = 0; i < 120; i++) commands.AddRange(new[] { Frames(1), "screen" });
        run.Run(1, commands.Append("wait 1.5").Append("screen").ToArray());
        return run.Output.Split('\n').Where(l => l.StartsWith("  Fill: fill ")).Take(120)
            .Select(l => float.Parse(l.Substring(13), CultureInfo.InvariantCulture)).Prepend(0f).ToList();
    }

    // Every level-1 zone (x 200-239, width 90-109 of 420) holds 239..290, so a fill of 0.63 (265) always hatches.
    static int InZone(List<float> fills) { return fills.FindIndex(f => f >= 0.63f); }

    [Fact]
    public void TwoHatchesInTheZoneCompleteLevelOneAndNextLevelShowsLevelTwo()
    {
        string[] first = { "wait 2", Press, Frames(InZone(Probe(new HostRun(), "wait 2"))), Release, "wait 2" };
        string[] second = { Press, Frames(InZone(Probe(new HostRun(), first))), Release, "wait 3", "screen" };
        HostRun run = new HostRun();
        run.Run(1, first.Concat(second).Concat(new[] { "click UILevelComplete.NextLevel", "wait 3", "screen" }).ToArray());
        string[] shots = Shots(run.Output);
        Assert.Contains("LevelText: Level 1 Complete!", shots[0]);
        Assert.Equal(2, Regex.Matches(shots[0], "egg hatched|perfect hatch").Count);
        Assert.Contains("CurrLevel: 2", shots[1]);
        Assert.Contains("NextLevel: 3", shots[1]);
        Assert.Equal(3, Regex.Matches(shots[1], @"\[UI_EggIndicator\]").Count);
        Assert.Contains("[UI_HatchBar]", shots[1]);
        Assert.DoesNotContain("[UI_LevelComplete]", shots[1]);
    }

    /// <summary>Releases after k frames: C cracked, H hatched, P perfect, S shattered, each with its score and
    /// whether the run goes on; X for anything else.</summary>
    static char Outcome(int frames)
    {
        HostRun run = new HostRun();
        run.Run(1, "wait 2", Press, Frames(frames), Release, "wait 0.5", "screen", "wait 1", "screen");
        string[] shots = Shots(run.Output);
        bool goesOn = shots[1].Contains("[UI_MainGame]"), shattered = run.Output.Contains("Exploding into pieces");
        if (shots[0].Contains("perfect hatch") && shots[0].Contains("Score: 2") && goesOn) return 'P';
        if (shots[0].Contains("egg hatched") && shots[0].Contains("Score: 1") && goesOn) return 'H';
        if (shots[0].Contains("egg broken") && shots[0].Contains("Score: 0") && !goesOn) return shattered ? 'S' : 'C';
        return 'X';
    }

    [Fact]
    public void HatchRules()
    {
        // Held to the end: the egg breaks, nothing is scored and the run ends a second later.
        HostRun held = new HostRun();
        List<float> fills = Probe(held, "wait 2");
        string[] shots = Shots(held.Output);
        Assert.Contains("Score: 0", shots[119]);
        Assert.Contains("egg broken", shots[120]);
        Assert.DoesNotContain("[UI_MainGame]", shots[120]);

        // Under 20%: cancelled, the bar resets and asks again, no egg is marked and the run goes on.
        HostRun cancel = new HostRun();
        cancel.Run(1, "wait 2", Press, "wait 0.3", Release, "wait 1.5", "screen");
        var screen = cancel.LastScreen();
        Assert.Equal(new[] { "Fill: fill 0", "HelperText: HOLD TO HATCH" }, screen["UI_HatchBar"]);
        Assert.Equal(new[] { "Score: 0", "BestScore: 0" }, screen["UI_MainGame"]);
        Assert.DoesNotContain("egg ", cancel.Output);
        Assert.DoesNotContain("Process hatch", cancel.Output);

        // One release for each outcome, aimed at x of the 420-wide bar: 180 is before every level-1 zone (cracked,
        // too little) and 380 past every one (shattered, too much); seed 1's zone runs from about 205 to 305 with its
        // perfect middle (+2) about 245 to 270, so 250 is perfect and 280 a plain hatch (+1).
        string outcomes = new string(new[] { 180, 250, 280, 380 }.Select(x => Outcome(fills.FindIndex(f => f * 420 >= x))).ToArray());
        Assert.Equal("CPHS", outcomes);
    }
}
