using UnityEngine;

/// <summary>
/// What a generator calls on a hop target placed on a platform (ColorBlock).
/// </summary>
public interface IPlatformComponent
{
    void Init(BlockColor bcol, bool isprimary = false, bool isColChanger = false);
    bool IsPrimaryBlock { get; set; }
    GameObject Platform { get; set; }
    GameObject GetPlatform();
}
