using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The one game booted inside the test process (the scripts' static events allow no second one): started as
// the host starts it, run until the main level has loaded. Tests that share it belong to the "game" collection.
public class InProcessGame
{
    public readonly List<string> Log = new List<string>();

    public InProcessGame()
    {
        EngineHost.LogSink = line => { lock (Log) Log.Add(line); };
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "egg-inproc-" + Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(1);
        Program.Boot();
        EngineHost.RunSeconds(3);
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<InProcessGame> { }
