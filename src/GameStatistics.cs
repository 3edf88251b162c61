using UnityEngine;

public class GameStat {
    public int Count;
}

/// <summary>
/// Counts that only grow (STAT_HIGHSCORE, STAT_PLAY_COUNT, ...), each kept in PlayerPrefs under
/// its id.
/// </summary>
public class GameStatistics : VELTEREL_WB_Singleton<GameStatistics> {

    public static event System.Action<string, GameStat, int> gameStatUpdated;

    public void LogIncreasingStat(string id, int amount)
    {
        GameStat stat = new GameStat();
        stat.Count = GetStatValue(id) + amount;
        PlayerPrefs.SetInt(id, stat.Count);
        PlayerPrefs.Save();

        if (gameStatUpdated != null)
        {
            gameStatUpdated(id, stat, amount);
        }
    }

    /// <summary>
    /// 0 for a stat never logged.
    /// </summary>
    public int GetStatValue(string id)
    {
        return PlayerPrefs.GetInt(id, 0);
    }
}
