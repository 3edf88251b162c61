/// <summary>
/// Why the last hatch failed: released before the stop zone, or past it.
/// </summary>
public enum HatchFailedReason {
    NotEnoughForce,
    TooMuchForce
}
