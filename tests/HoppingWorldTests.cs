using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The hopping-world pieces that no level builds, made here in the in-process game: landings arrive as the
// engine's OnCollisionEnter on the player and go through ColorBlock, ScoringSystem and the real GameManager.
[Collection("game")]
public class HoppingWorldTests : IDisposable
{
    readonly PlayerController player;

    public HoppingWorldTests(InProcessGame game)
    {
        if (EnvironmentGenerator.Instance == null)
            new GameObject("EnvironmentGenerator").AddComponent<EnvironmentGenerator>();
        player = new GameObject("Player").AddComponent<PlayerController>();
    }

    /// <summary>Back to a fresh main level for the tests that share the game: the blocks and the player go with the old scene.</summary>
    public void Dispose()
    {
        LevelLoader.Instance.LoadLevel(GameLevels.MainLevel);
        EngineHost.RunSeconds(1);
    }

    static ColorBlock Block(BlockColor color, bool primary = false)
    {
        GameObject go = new GameObject("Block");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Collider>();
        ColorBlock block = go.AddComponent<ColorBlock>();
        block.Init(color, primary);
        return block;
    }

    void Land(ColorBlock block)
    {
        EngineHost.Send(player, "OnCollisionEnter", new Collision(block.GetComponent<Collider>()));
    }

    static GameObject Shown(string name)
    {
        return EngineHost.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>A fresh run with the game-over screen of an earlier one put away; fifteen landings on the current colour.</summary>
    void RunTo15(ColorBlock good)
    {
        GameManager gm = GameManager.Instance;
        if (gm.isGameInProgress) gm.EndGame();
        if (Shown("UI_GameOver") != null) ObjectPool.Instance.ReturnItemToPool(Shown("UI_GameOver"));
        gm.StartGame();
        Assert.True(gm.isGameInProgress);
        int start = ScoringSystem.Instance.SessionScore;
        for (int i = 0; i < 15; i++) Land(good);
        Assert.Equal(start + 15, ScoringSystem.Instance.SessionScore);
    }

    void AssertRunEnded()
    {
        Assert.False(GameManager.Instance.isGameInProgress);
        Assert.Null(Shown("UI_ContinueGameMenu"));
        Assert.NotNull(Shown("UI_GameOver"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LandingsScoreAndAMissOffersOneContinue()
    {
        BlockColor current = EnvironmentGenerator.Instance.CurrentBlockColor;
        ColorBlock good = Block(current), bad = Block(current == BlockColor.Red ? BlockColor.Blue : BlockColor.Red);

        // A miss freezes the game under the offer; declining ends the run.
        RunTo15(good);
        Land(bad);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameManager.Instance.isGameInProgress);
        Shown("UI_ContinueGameMenu").GetComponent<UIContinueGameMenu>().Decline();
        AssertRunEnded();

        // Left alone, the offer times out after ContinueGameTimeout seconds of real time.
        RunTo15(good);
        Land(bad);
        EngineHost.RunSeconds(GameManager.ContinueGameTimeout - 0.5f);
        Assert.NotNull(Shown("UI_ContinueGameMenu"));
        Assert.True(GameManager.Instance.isGameInProgress);
        EngineHost.RunSeconds(1);
        AssertRunEnded();

        // A watched video continues the run; the next miss ends it at once.
        RunTo15(good);
        Land(bad);
        Shown("UI_ContinueGameMenu").GetComponent<UIContinueGameMenu>().WatchVideo();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameManager.Instance.isGameInProgress);
        Assert.Null(Shown("UI_ContinueGameMenu"));
        Land(bad);
        AssertRunEnded();
    }

    [Fact]
    public void BlocksGreyOutWhenTheGameEnds()
    {
        ColorBlock plain = Block(BlockColor.Green), primary = Block(BlockColor.Green, true);
        Color green = EnvironmentGenerator.Instance.GetColorForBlockColor(BlockColor.Green);
        if (!GameManager.Instance.isGameInProgress) GameManager.Instance.StartGame();
        GameManager.Instance.EndGame();
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(Color.grey, plain.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(green, primary.GetComponent<MeshRenderer>().material.color);
    }
}
