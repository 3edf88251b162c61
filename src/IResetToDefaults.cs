/// <summary>
/// Called by ObjectPool on every component of an item it takes back.
/// </summary>
public interface IResetToDefaults {
    void ResetToDefaults();
}
