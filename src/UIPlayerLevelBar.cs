/*
 * Shows the player's current and next level, a level progress fill, and one egg indicator per egg
 * of the current level. Init fills the texts and builds the indicators from the object pool. While
 * enabled, GameManager progress events drive the fill, and each UIHatchBar hatch marks the next
 * unhatched egg in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerLevelBar : MonoBehaviour {

    public Text CurrLevelText;
    public Text NextLevelText;
    public Image ProgressImg;
    public GameObject EggIndicatorsParent;

    /// <summary>
    /// Indicators taken from the pool for the current level, kept in creation order; hatches mark
    /// them from the front.
    /// </summary>
    List<UIEggIndicator> eggIndicatorsList = new List<UIEggIndicator>();

    private void OnEnable()
    {
        GameManager.onPlayerLevelProgress += GameManager_onPlayerLevelProgress;
        UIHatchBar.onHatch += UIHatchBar_onHatch;
    }

    private void OnDisable()
    {
        GameManager.onPlayerLevelProgress -= GameManager_onPlayerLevelProgress;
        UIHatchBar.onHatch -= UIHatchBar_onHatch;
    }

    /// <summary>
    /// The value is used as-is for the fill, so 0.5 shows half a bar.
    /// </summary>
    private void GameManager_onPlayerLevelProgress(float progress)
    {
        ProgressImg.fillAmount = progress;
    }

    private void UIHatchBar_onHatch(HatchStatus status)
    {
        // If every indicator is already hatched, or none were loaded, the hatch is ignored.
        UIEggIndicator m_egg = GetNextEggIndicator();

        if(m_egg != null)
        {
            m_egg.SetHatched(status);
        }
    }

    void LoadEggIndicators()
    {
        // Earlier indicators go back to the pool first, so calling Init again doesn't stack eggs
        // from the previous level.
        ResetEggIndicators();

        int totalEggs = VELTEREL_WB_Singleton<GameManager>.Instance.GetTotalEggsForCurrentLevel();
        print("Total Eggs:" + totalEggs);
        for (int i=0; i<totalEggs; i++)
        {
            GameObject eggPrefab = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_EggIndicator");

            eggPrefab.transform.SetParent(EggIndicatorsParent.transform);
            // Pooled items may arrive with another scale, so the scale is reset after parenting.
            eggPrefab.transform.localScale = Vector3.one;

            UIEggIndicator m_eggScrip = eggPrefab.GetComponent<UIEggIndicator>();
            m_eggScrip.Init();
            eggIndicatorsList.Add(m_eggScrip);
        }
    }

    private void ResetEggIndicators()
    {
        for (int i=0; i < eggIndicatorsList.Count;i++)
        {
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(eggIndicatorsList[i].gameObject);
        }

        eggIndicatorsList.Clear();
    }

    UIEggIndicator GetNextEggIndicator()
    {
        for (int i=0; i<eggIndicatorsList.Count;i++)
        {
            if (!eggIndicatorsList[i].IsHatched())
                return eggIndicatorsList[i];
        }

        return null;
    }

    public void Init()
    {
        int playerLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();
        print("Curr level:" + playerLevel);
        CurrLevelText.text = playerLevel.ToString();
        NextLevelText.text = (playerLevel + 1).ToString();
        ProgressImg.fillAmount = 0;

        LoadEggIndicators(); //Load up eggs based on level

    }

}
