using UnityEngine;

/// <summary>
/// What a generator calls on a level segment (EnvBlock).
/// </summary>
public interface IEnvBlock
{
    void Initialize(bool isalphabetblock, bool isJumpBlock);
    Vector3 GetSize();
    float GetZOffset();
    GameObject GetGameObject();
    void RegisterPickupGenerator(PickupGenerator pickupGenScript);
}
