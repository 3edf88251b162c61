using UnityEngine;

/// <summary>
/// The block the player starts on.
/// </summary>
public class PlayerPlaceholderBlock : MonoBehaviour
{
    public Vector3 PlayerOffset = new Vector3(0, 1, 0);

    /// <summary>
    /// Stands the player on top of this block; the player keeps the parent its caller gave it.
    /// </summary>
    public void Initialize(GameObject player)
    {
        player.transform.position = transform.position + PlayerOffset;
    }
}
