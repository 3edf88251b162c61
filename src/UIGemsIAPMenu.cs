using VELTEREL.IAP;
using RalraTo;
using UnityEngine;
using UnityEngine.UI;
using static SpritesManager;

/// <summary>
/// The close action returns the menu to the pool.
/// </summary>
public class UIGemsIAPMenu : MonoBehaviour {

    public void CloseMenu()
    {
        ObjectPool.Instance.ReturnItemToPool(gameObject);
    }
}
