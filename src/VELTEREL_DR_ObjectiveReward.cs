/// <summary>
/// count of the virtual item virtualItemID, given on claim.
/// </summary>
public class VELTEREL_DR_ObjectiveReward {
    public string virtualItemID;
    public int count;

    public VELTEREL_DR_ObjectiveReward(string virtualItemID, int count)
    {
        this.virtualItemID = virtualItemID;
        this.count = count;
    }
}
