/// <summary>
/// The things a tutorial step can point at.
/// </summary>
public enum TutorialComponent {
    HatchBar,
    StopZone,
    PerfectZone,
    Egg,
    Score,
    PlayerLevelBar
}
