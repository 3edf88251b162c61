/*
 * Tab button for an item shop. Every enabled tab listens to the static onTabSelected event, so
 * Select on one tab colors the matching tab enabledColor and every other tab disabledColor. Each
 * tab also sets its new-item marker from CharacterDataManager on enable and whenever an in-game
 * item is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITab : MonoBehaviour {

    public InGameItem.ItemType tabType;
    public Image baseImage;
    /// <summary>
    /// Grey for inactive tabs and green for the active one, given as 0–255 channel values.
    /// </summary>
    public Color disabledColor = new Color32((byte)142, (byte)142, (byte)142, (byte)255);
    public Color enabledColor = new Color32((byte)48, (byte)167, (byte)49, (byte)255);
    public GameObject NewIndicator;

    public static event System.Action<InGameItem.ItemType> onTabSelected;

    private void OnEnable()
    {
        onTabSelected += UITab_onTabSelected;
        UIInGameItem.onItemSelected += UIInGameItem_onItemSelected;

         CheckForNewItems();
    }

    private void OnDisable()
    {
        onTabSelected -= UITab_onTabSelected;
        UIInGameItem.onItemSelected -= UIInGameItem_onItemSelected;
    }

    private void UIInGameItem_onItemSelected(string obj)
    {
        CheckForNewItems();
    }

    private void UITab_onTabSelected(InGameItem.ItemType type)
    {
        if (type == tabType)
            EnableTab();
        else
            DisableTab();
    }

    void DisableTab()
    {
        baseImage.color = disabledColor;
    }

    void EnableTab()
    {
        baseImage.color = enabledColor;

        // Only tabs matching the selected type play the click, so a selection plays it once per
        // matching tab.
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("UIClick");
    }

    void CheckForNewItems()
    {
        // Only Character and Platform tabs are checked; other types leave NewIndicator as it is.
        switch (tabType)
        {
            case InGameItem.ItemType.Character:

                if (VELTEREL_WB_Singleton<CharacterDataManager>.Instance.isNewCharacterAvailableToCheck())
                    NewIndicator.SetActive(true);
                else
                    NewIndicator.SetActive(false);

                break;

            case InGameItem.ItemType.Platform:

                if (VELTEREL_WB_Singleton<CharacterDataManager>.Instance.isNewPlatformAvailableToCheck())
                    NewIndicator.SetActive(true);
                else
                    NewIndicator.SetActive(false);

                break;
        }
    }

    public void Select()
    {
        if (onTabSelected != null)
            onTabSelected(tabType);
    }
}
