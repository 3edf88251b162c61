using System.Collections.Generic;
using UnityEngine;
using Tags;

/// <summary>
/// Gives out prefab instances by name and takes them back. Items in the pool are inactive children
/// of this object; items out sit at the scene root until returned.
/// </summary>
public class ObjectPool : VELTEREL_WB_Singleton<ObjectPool> {

    List<GameObject> itemsOut = new List<GameObject>();
    Dictionary<GameObject, System.Action> onReturnCallbacks = new Dictionary<GameObject, System.Action>();

    void OnEnable()
    {
        LevelLoader.beforeLevelLoad += LevelLoader_beforeLevelLoad;
    }

    void OnDisable()
    {
        LevelLoader.beforeLevelLoad -= LevelLoader_beforeLevelLoad;
    }

    /// <summary>
    /// Every item still out comes back, so a new level starts with no leftover UI. Pending onReturn
    /// callbacks are dropped: they would open views in the scene being left.
    /// </summary>
    void LevelLoader_beforeLevelLoad(string levelName)
    {
        onReturnCallbacks.Clear();
        List<GameObject> items = new List<GameObject>(itemsOut);
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                ReturnItemToPool(items[i]);
            }
        }
        itemsOut.Clear();
    }

    /// <summary>
    /// Reuses an inactive item of that name or instantiates Prefabs/tag/name. onReturn runs when
    /// this item is next returned.
    /// </summary>
    public GameObject GetItemFromPool(GameTags tag, string name, System.Action onReturn = null)
    {
        GameObject item = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (!child.activeSelf && child.name == name)
            {
                item = child;
                break;
            }
        }

        if (item == null)
        {
            item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + tag + "/" + name));
            // The prefab's name, not "(Clone)", so the item is found again by name.
            item.name = name;
        }

        item.transform.SetParent(null);
        item.SetActive(true);

        itemsOut.Remove(item);
        itemsOut.Add(item);
        if (onReturn != null)
        {
            onReturnCallbacks[item] = onReturn;
        }
        return item;
    }

    /// <summary>
    /// Deactivates the item under the pool, resets every IResetToDefaults component in it, then
    /// runs callback and the onReturn given when the item was taken.
    /// </summary>
    public void ReturnItemToPool(GameObject obj, System.Action callback = null)
    {
        obj.SetActive(false);
        obj.transform.SetParent(transform);
        itemsOut.Remove(obj);

        IResetToDefaults[] resets = obj.GetComponentsInChildren<IResetToDefaults>(true);
        for (int i = 0; i < resets.Length; i++)
        {
            resets[i].ResetToDefaults();
        }

        if (callback != null)
        {
            callback();
        }

        System.Action onReturn;
        if (onReturnCallbacks.TryGetValue(obj, out onReturn))
        {
            onReturnCallbacks.Remove(obj);
            onReturn();
        }
    }
}
