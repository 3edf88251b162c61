using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state of the hopping world: speed, block scale, big jump and continue flags, the block
/// colour the player may land on, and the blocks handed out.
/// </summary>
public class EnvironmentGenerator : VELTEREL_WB_Singleton<EnvironmentGenerator>
{
    public bool isBigJumping;
    public bool isWaitingForContinue;
    public GameObject defaultBlockObj;
    public float gameSpeed = 1;
    public float blkScaleMult = 1;

    public BlockColor CurrentBlockColor { get; private set; }

    List<GameObject> envBlocks = new List<GameObject>();

    Dictionary<BlockColor, string> colorForBlockColor = new Dictionary<BlockColor, string>()
    {
        { BlockColor.Green, "4CD964FF" },
        { BlockColor.Blue, "3B8BFFFF" },
        { BlockColor.Orange, "FF9500FF" },
        { BlockColor.Red, "FF3B30FF" },
        { BlockColor.Purple, "AF52DEFF" }
    };

    void OnEnable()
    {
        ColorChanger.onChangeColor += ColorChanger_onChangeColor;
        GameManager.onGameStart += GameManager_onGameStart;
    }

    void OnDisable()
    {
        ColorChanger.onChangeColor -= ColorChanger_onChangeColor;
        GameManager.onGameStart -= GameManager_onGameStart;
    }

    void ColorChanger_onChangeColor(BlockColor bcol)
    {
        CurrentBlockColor = bcol;
    }

    /// <summary>
    /// Each run starts with no big jump and no continue pending.
    /// </summary>
    void GameManager_onGameStart()
    {
        isBigJumping = false;
        isWaitingForContinue = false;
    }

    public bool isBigJumpBlock()
    {
        return isBigJumping;
    }

    public Color GetColorForBlockColor(BlockColor bcol)
    {
        return VELTEREL_Utilities.hexToColor(colorForBlockColor[bcol]);
    }

    public void ReturnEnvBlock(GameObject block)
    {
        envBlocks.Remove(block);
    }
}
