/*
 * Shows a suggested item's icon. Its button loads the skin selector level and, once loading
 * completes, opens a pooled character selector through its IInitialize interface.
 */
using UnityEngine;
using UnityEngine.UI;
using Tags;

public class UIItemSuggestMenu : MonoBehaviour {

    public Image ItemIcon;

    public void Init(InGameItem item)
    {
        ItemIcon.sprite = VELTEREL_WB_Singleton<SpritesManager>.Instance.GetUIIconFor(item._ID);
    }

    public void ShowMeClick()
    {
        VELTEREL_WB_Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.SkinSelector, true, () =>
        {
            GameObject obj = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(GameTags.UI, "UI_CharacterSelector");
            obj.GetComponent<IInitialize>().Initialize();
        });
    }
}
