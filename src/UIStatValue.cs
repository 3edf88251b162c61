/*
 * Shows GameStatistics' value for StatID, read each time the object is enabled and not updated
 * while shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatValue : MonoBehaviour {

    public string StatID;
    public Text statValueText;

    private void OnEnable()
    {
        RefreshStat();
    }

    void RefreshStat()
    {
        statValueText.text = VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue(StatID).ToString();
    }

}
