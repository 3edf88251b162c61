using System.Collections.Generic;

/// <summary>
/// A goal fed by the statistic assStatId. A cumulative objective advances every in-progress target
/// at once, otherwise only the first; isDirectReadFromStat sets progress to the stat's total
/// instead of adding the amount logged.
/// </summary>
public class VELTEREL_DR_Objective {
    public string id;
    public string assStatId;
    public VELTEREL_DR_ObjectiveType type;
    public List<VELTEREL_DR_ObjectiveTarget> targets;
    public bool isCumulative;
    public bool isDirectReadFromStat;

    public VELTEREL_DR_Objective(string id, string assStatId, VELTEREL_DR_ObjectiveType type, List<VELTEREL_DR_ObjectiveTarget> targets, bool isCumulative, bool isDirectReadFromStat)
    {
        this.id = id;
        this.assStatId = assStatId;
        this.type = type;
        this.targets = targets;
        this.isCumulative = isCumulative;
        this.isDirectReadFromStat = isDirectReadFromStat;
    }
}
