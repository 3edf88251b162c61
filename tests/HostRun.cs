/*
 * Starts Host.dll under dotnet as a child process with a seed and its own data folder, writes
 * every command to its standard input at once, and keeps all it printed in Output. Screen then
 * parses one `screen` dump from that output into named blocks, and SaveFile reads the save the run
 * left behind. All instances' folders sit under one root per test process, which is deleted when
 * that process exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the host as a separate process with a fresh data folder, feeds it commands and keeps what it printed.
public class HostRun
{
    static readonly string Root = Path.Combine(Path.GetTempPath(), "egg-tests-" + Environment.ProcessId);
    public readonly string Data = Path.Combine(Root, Guid.NewGuid().ToString("N"));

    static HostRun() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Root, true); }
    public string Output = "";

    public HostRun() { Directory.CreateDirectory(Data); }

    public string Run(int seed, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --seed " + seed + " --data \"" + Data + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing input ends the command stream, so the host can run out of commands and exit.
            p.StandardInput.Close();
            // Reading everything before WaitForExit keeps a full output pipe from stalling the
            // host.
            Output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }
        return Output;
    }

    /// <summary>The blocks of the last `screen` in the output: name -> its lines.</summary>
    public Dictionary<string, List<string>> LastScreen() { return Screen(0); }

    /// <summary>The blocks of the n-th `screen` in the output (1 = the first, 0 = the last).</summary>
    public Dictionary<string, List<string>> Screen(int n)
    {
        string[] lines = Output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        int[] ends = Enumerable.Range(0, lines.Length).Where(i => lines[i] == "[end]").ToArray();
        // n = 1 picks the first [end] and n = 0 the last; with no [end], end is -1 and an empty
        // dictionary comes back.
        int end = ends.Length == 0 ? -1 : ends[n == 0 ? ends.Length - 1 : n - 1];
        int start = end;
        while (start > 0 && lines[start - 1] != "[end]" && (lines[start - 1].StartsWith("[") || lines[start - 1].StartsWith("  "))) start--;
        Dictionary<string, List<string>> blocks = new Dictionary<string, List<string>>();
        string current = null;
        for (int i = start; i < end; i++)
        {
            // A header opens a block named without its brackets; a repeated name replaces the
            // earlier block.
            if (lines[i].StartsWith("[")) blocks[current = lines[i].Trim('[', ']')] = new List<string>();
            else if (current != null) blocks[current].Add(lines[i].Trim());
        }
        return blocks;
    }

    public string SaveFile { get { return File.ReadAllText(Path.Combine(Data, "gamedata.json")); } }
}
