using UnityEngine;
using UnityEngine.UI;
using static SpritesManager;

public class UILevelComplete : MonoBehaviour {

    public Text LevelText;
    
    /// <summary>
    /// The player level is already incremented on completion, so one is subtracted to show the
    /// level just finished.
    /// </summary>
    public void Init () {
        // number is incremented on level complete at game manager. need to revert back when telling numbers to player
        LevelText.text = "Level " + (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel()-1)+ " Complete!";
    }

    /// <summary>
    /// Called by button
    /// </summary>
    public void NextLevel()
    {
        VELTEREL_WB_Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.MainLevel, true);
    }
}
