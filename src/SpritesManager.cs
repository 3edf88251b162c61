using UnityEngine;

/// <summary>
/// UI icons from Resources/Sprites, one per id.
/// </summary>
public class SpritesManager : VELTEREL_WB_Singleton<SpritesManager> {

    public Sprite GetUIIconFor(string id)
    {
        return Resources.Load<Sprite>("Sprites/" + id);
    }

    public Sprite GetEmptySprite()
    {
        return Resources.Load<Sprite>("Sprites/Empty");
    }
}
