/// <summary>
/// A single member, Gem, which is also the type's default value.
/// </summary>
public enum PickupType {
    Gem
}
