/// <summary>
/// Statuses InProgress, Completed and Claimed, valued 0 to 2; the default is InProgress.
/// </summary>
public enum VELTEREL_DR_ObjectiveStatus {
    InProgress,
    Completed,
    Claimed
}
