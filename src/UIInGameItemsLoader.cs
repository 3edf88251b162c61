/*
 * Fills a content parent with pooled UI_InGameItem entries for either characters or platforms.
 * Initialize first returns every entry it made earlier to the pool, then builds one entry per data
 * record, so repeated calls do not stack entries. Selecting a tab switches itemsType and rebuilds
 * the list, and the tab handler is subscribed only while the loader is enabled.
 */
using System.Collections.Generic;
using Tags;
using UnityEngine;

public class UIInGameItemsLoader : MonoBehaviour, IInitialize
{
    public InGameItem.ItemType itemsType;
    
    public GameObject ContentParent;
    
    private List<GameObject> itemsList = new List<GameObject>();

    private void OnEnable()
    {
        UITab.onTabSelected += UITab_onTabSelected;
    }

    private void OnDisable()
    {
        UITab.onTabSelected -= UITab_onTabSelected;
    }

    private void UITab_onTabSelected(InGameItem.ItemType type)
    {
        OnTabSelected(type);
    }

    public void Initialize()
    {
        Reset();
        LoadItems();
    }

    void LoadItems()
    {
        // An item type other than Character or Platform leaves this list empty, so no entries are
        // made.
        List<InGameItem> itemsData = new List<InGameItem>();
        switch (itemsType)
        {
            case InGameItem.ItemType.Character:
                itemsData = VELTEREL_WB_Singleton<CharacterDataManager>.Instance.GetAllCharactersData();
                break;
            case InGameItem.ItemType.Platform:
                itemsData = VELTEREL_WB_Singleton<CharacterDataManager>.Instance.GetAllPlatformsData();
                break;
            default:
                break;
        }

        for (int i = 0; i < itemsData.Count; i++)
        {
            GameObject item = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(GameTags.UI, "UI_InGameItem");
            
            item.transform.SetParent(ContentParent.transform);
            // SetParent keeps world scale by default, so local scale is set back to one under the
            // new parent.
            item.transform.localScale = Vector3.one;
            item.GetComponent<UIInGameItem>().Init(itemsData[i]);
            
            itemsList.Add(item);
        }
    }

    void Reset()
    {
        for (int i = 0; i < itemsList.Count; i++)
        {
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(itemsList[i]);
        }
        itemsList.Clear();
    }

    public void CloseMenu()
    {
        VELTEREL_WB_Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.MainLevel, true);
    }

    private void OnTabSelected(InGameItem.ItemType tabType)
    {
        itemsType = tabType;
        Initialize();
    }
}
