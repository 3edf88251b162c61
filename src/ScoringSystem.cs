using UnityEngine;

/// <summary>
/// Scores the run: 1 point per normal hatch, 2 per perfect one, and whatever else calls
/// IncreaseScore. A run lasts over completed levels until it is lost.
/// </summary>
public class ScoringSystem : VELTEREL_WB_Singleton<ScoringSystem>, IInitCallBack {

    public static event System.Action<int> onNormalScore;
    public static event System.Action<int> onPerfectScore;

    public int SessionScore { get; private set; }

    /// <summary>
    /// Set by EndSession: whether the run beat the best that stood when it began.
    /// </summary>
    public bool isBest;

    const int PerfectHatchScore = 2;

    int bestAtRunStart;

    public void Init(System.Action callBack)
    {
        bestAtRunStart = VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_HIGHSCORE");
        UIHatchBar.onHatch += UIHatchBar_onHatch;

        callBack();
        UISplashScreen.UnRegisterSingleton(gameObject);
    }

    void UIHatchBar_onHatch(HatchStatus status)
    {
        switch (status)
        {
            case HatchStatus.NormalHatch:
                IncreaseScore(1);
                break;
            case HatchStatus.PerfectHatch:
                SessionScore += PerfectHatchScore;
                if (onPerfectScore != null)
                {
                    onPerfectScore(PerfectHatchScore);
                }
                break;
        }
    }

    public void IncreaseScore(int amount)
    {
        SessionScore += amount;
        if (onNormalScore != null)
        {
            onNormalScore(amount);
        }
    }

    /// <summary>
    /// A new best raises STAT_HIGHSCORE to it. A lost run (not carried over) counts one play and
    /// the next run starts at 0; a carried-over run keeps its score into the next level.
    /// </summary>
    public void EndSession(bool carryOver)
    {
        GameStatistics stats = VELTEREL_WB_Singleton<GameStatistics>.Instance;

        isBest = SessionScore > bestAtRunStart;

        int highscore = stats.GetStatValue("STAT_HIGHSCORE");
        if (SessionScore > highscore)
        {
            stats.LogIncreasingStat("STAT_HIGHSCORE", SessionScore - highscore);
        }

        if (!carryOver)
        {
            stats.LogIncreasingStat("STAT_PLAY_COUNT", 1);
            SessionScore = 0;
            bestAtRunStart = stats.GetStatValue("STAT_HIGHSCORE");
        }
    }
}
