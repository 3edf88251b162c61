/// <summary>
/// One threshold of an objective: progress curr towards target. Reaching it completes the target,
/// which then waits on the manager's claim list.
/// </summary>
public class VELTEREL_DR_ObjectiveTarget {
    public string id;
    public int target;
    public int curr;
    public string displayStr;
    public VELTEREL_DR_ObjectiveStatus status;
    public VELTEREL_DR_ObjectiveReward reward;

    public VELTEREL_DR_ObjectiveTarget(string id, int target, int curr, string displayStr, VELTEREL_DR_ObjectiveStatus status, VELTEREL_DR_ObjectiveReward reward)
    {
        this.id = id;
        this.target = target;
        this.curr = curr;
        this.displayStr = displayStr;
        this.status = status;
        this.reward = reward;
    }

    /// <summary>
    /// An in-progress target that reaches its target completes. The progress is saved.
    /// </summary>
    public void SetCount(int count)
    {
        curr = count;
        if (status == VELTEREL_DR_ObjectiveStatus.InProgress && curr >= target)
        {
            ChangeStatus(VELTEREL_DR_ObjectiveStatus.Completed);
        }
        VELTEREL_WB_Singleton<GameDataManager>.Instance.SaveObjectives(VELTEREL_DR_ObjectivesManager.Instance.GetGameObjectives());
    }

    public void IncreaseCount(int amount)
    {
        SetCount(curr + amount);
    }

    /// <summary>
    /// Completing puts the target on the claim list; every change tells the objectives indicators
    /// (a claim puts them out).
    /// </summary>
    public void ChangeStatus(VELTEREL_DR_ObjectiveStatus newStatus)
    {
        status = newStatus;
        if (newStatus == VELTEREL_DR_ObjectiveStatus.Completed)
        {
            VELTEREL_DR_ObjectivesManager.Instance.AddTargetToYetToClaimList(this);
        }
        VELTEREL_DR_ObjectivesManager.Instance.ObjectiveStatusUpdated();
    }
}
