/// <summary>
/// A pooled view that is set up by whoever takes it from the pool.
/// </summary>
public interface IInitialize {
    void Initialize();
}
