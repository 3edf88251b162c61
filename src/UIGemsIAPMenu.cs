using VELTEREL.IAP;
using RalraTo;
using UnityEngine;
using UnityEngine.UI;
using static SpritesManager;

/// <summary>
/// The close action does nothing, so the menu stays open.
/// </summary>
public class UIGemsIAPMenu : MonoBehaviour {

    public void CloseMenu()
    {

    }
}
