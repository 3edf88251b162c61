/// <summary>
/// A Repeated target starts over after its reward is claimed; a OneTime target stays Claimed.
/// </summary>
public enum VELTEREL_DR_ObjectiveType {
    Repeated,
    OneTime
}
