/// <summary>
/// Three speed levels declared Easy, Medium, Hard, valued 0 to 2.
/// </summary>
public enum HatchSpeedType {
    Easy,
    Medium,
    Hard
}
