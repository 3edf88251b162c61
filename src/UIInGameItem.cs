/*
 * Shows one shop entry for a character or platform: its icon, whether it is the current selection,
 * its unlock state and its cost. The cost is either gems to pay or a words-collected or highscore
 * goal drawn as a progress fill. Refresh recomputes all of this from the data managers and also
 * unlocks a goal item once its statistic reaches the cost. Select stores the choice and raises the
 * static onItemSelected event; every enabled entry is subscribed, so all of them redraw their
 * selector and tick colour. Buy spends gems, marks the item bought and then selects it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIInGameItem : MonoBehaviour
{
    public Image ItemImage;
    
    public Text GemsCostText;
    public GameObject GemsCostObj;

    public Text WordsCostText;
    public GameObject WordsCostObj;
    public Image WordCostFiller;
    
    public GameObject UnlockedObj;
    public Image UnlockedTickMark;
    public Image Selector;

    public GameObject NewItemIndicator;

    /// <summary>
    /// Set by Init; Refresh does nothing while this is null, as when OnEnable runs before Init.
    /// </summary>
    private InGameItem item;

    public static event Action<string> onItemSelected;
    public void Init(InGameItem igi)
    {
        item = igi;

        Refresh();
        CheckForNewItem();

        ItemImage.sprite = VELTEREL_WB_Singleton<SpritesManager>.Instance.GetUIIconFor(igi._ID);
    }

    private void OnEnable()
    {
        Refresh();
        // Because the entry subscribes its own handler, it also refreshes when it raises the event
        // itself.
        onItemSelected += UIInGameItem_onItemSelected;
    }

    private void OnDisable()
    {
        onItemSelected -= UIInGameItem_onItemSelected;
    }

    private void UIInGameItem_onItemSelected(string obj)
    {
        Refresh();
    }

    private void CheckForNewItem()
    {
        // The indicator is shown only for status New; Select sets the status to Checked.
        if(VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(item._ID)  == NewItemStatus.New)
        {
            NewItemIndicator.SetActive(true);
        }
        else
        {
            NewItemIndicator.SetActive(false);
        }
    }
    public void Select()
    {
        // A locked item only shows a notification; the click sound plays either way.
        if(VELTEREL_WB_Singleton<CharacterDataManager>.Instance.IsItemUnlocked(item._ID))
        {
            switch (item._ItemType)
            {
                case InGameItem.ItemType.Character:
                    VELTEREL_WB_Singleton<GameDataManager>.Instance.SetCurrentSelectedCharacter(item._ID);
                    break;
                case InGameItem.ItemType.Platform:
                    VELTEREL_WB_Singleton<GameDataManager>.Instance.SetCurrentSelectedPlatform(item._ID);
                    break;
                default:
                    break;
            }
            VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameItemStatus(item._ID, NewItemStatus.Checked);
            CheckForNewItem();

            if(onItemSelected != null)
            {
                onItemSelected(item._ID);
            }

        }
        else
        {
            VELTEREL_WB_Singleton<UISystem>.Instance.ShowGenericUINotification("UNLOCK FIRST", UISystem.NotificationLocation.Top);
        }

        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("UIClick");
    }

    public void Buy()
    {
        // A balance equal to the cost is enough, so 100 gems buy a 100-gem item and leave 0.
        if (VELTEREL_WB_Singleton<GameManager>.Instance.GetGemsBalance() >= item._Cost)
        {
            switch (item._ItemType)
            {
                case InGameItem.ItemType.Character:
                    VELTEREL_WB_Singleton<GameDataManager>.Instance.SetCharacterBought(item._ID);
                    break;
                case InGameItem.ItemType.Platform:
                    VELTEREL_WB_Singleton<GameDataManager>.Instance.SetPlatformBought(item._ID);
                    break;
                default:
                    break;
            }

            VELTEREL_WB_Singleton<GameManager>.Instance.ConsumeVirtualCurrency(item._Cost);
            // Select then runs its own unlock check and plays the click sound.
            Select();
        }
        else
        {
            VELTEREL_WB_Singleton<UISystem>.Instance.ShowGenericUINotification("NOT ENOUGH GEMS!", UISystem.NotificationLocation.Top);
        }
    }

    void Refresh()
    {
        if(item != null)
        {
            // Only the entry whose ID matches the stored selection for its type gets the selector
            // and a green tick; the rest get a grey tick.
            switch (item._ItemType)
            {
                case InGameItem.ItemType.Character:
                    if(VELTEREL_WB_Singleton<GameDataManager>.Instance.GetCurrentSelectedCharacter() == item._ID)
                    {
                        Selector.enabled = true;
                        UnlockedTickMark.color = Color.green;
                    }
                    else
                    {
                        UnlockedTickMark.color = Color.grey;
                        Selector.enabled = false;
                    }
                    break;
                case InGameItem.ItemType.Platform:
                    if (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetCurrentSelectedPlatform() == item._ID)
                    {
                        Selector.enabled = true;
                        UnlockedTickMark.color = Color.green;
                    }
                    else
                    {
                        UnlockedTickMark.color = Color.grey;
                        Selector.enabled = false;
                    }
                    break;
                default:
                    break;
            }
           
            
            // Words and Score costs share the same words cost objects, text and filler image.
            switch (item._CostType)
            {
                case InGameItem.CostType.Gems:
                    WordsCostObj.SetActive(false);

                    GemsCostText.text = item._Cost.ToString();
                    if(VELTEREL_WB_Singleton<CharacterDataManager>.Instance.IsItemUnlocked(item._ID))
                    {
                        GemsCostObj.SetActive(false);
                        UnlockedObj.SetActive(true);
                    }
                    else
                    {
                        GemsCostObj.SetActive(true);
                        UnlockedObj.SetActive(false);
                    }
                    break;
                case InGameItem.CostType.Words:
                    GemsCostObj.SetActive(false);

                    WordsCostText.text = "Collect " + item._Cost + " Words";
                    
                    int balance = VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_WORDS_COLLECTED");
                    
                    float fillVal = 0;
                    // A cost of 0 skips the division and leaves the fill at 0, so such an item is
                    // not unlocked by this branch.
                    if (item._Cost > 0)
                    {
                        // Example: 30 words against a cost of 120 fills 0.25, while 150 words
                        // gives 1.25, which unlocks the item; the Image clamps the shown fill to
                        // 1.
                        fillVal = (float)balance / item._Cost;
                    }

                    WordCostFiller.fillAmount = fillVal;
                    if(fillVal >= 1)
                    {
                        // The unlock is written during Refresh, so it happens on the next Init,
                        // enable or selection event after the goal is met.
                        VELTEREL_WB_Singleton<CharacterDataManager>.Instance.SetItemUnlocked(item._ID);
                    }

                    if (VELTEREL_WB_Singleton<CharacterDataManager>.Instance.IsItemUnlocked(item._ID))
                    {
                        WordsCostObj.SetActive(false);
                        UnlockedObj.SetActive(true);
                    }
                    else
                    {
                        WordsCostObj.SetActive(true);
                        UnlockedObj.SetActive(false);
                    }
                    break;
                case InGameItem.CostType.Score:
                    GemsCostObj.SetActive(false);
                    WordsCostText.text = "Score " + item._Cost;
                    // Compared against the highscore statistic, so a single run reaching the cost
                    // is enough to unlock.
                    int score = VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_HIGHSCORE");

                    float fillVal2 = 0;
                    if (item._Cost > 0)
                    {
                        fillVal2 = (float)score / item._Cost;
                    }

                    WordCostFiller.fillAmount = fillVal2;

                    if(fillVal2 >= 1)
                    {
                        VELTEREL_WB_Singleton<CharacterDataManager>.Instance.SetItemUnlocked(item._ID);
                    }

                    if (VELTEREL_WB_Singleton<CharacterDataManager>.Instance.IsItemUnlocked(item._ID))
                    {
                        WordsCostObj.SetActive(false);
                        UnlockedObj.SetActive(true);
                    }
                    else
                    {
                        WordsCostObj.SetActive(true);
                        UnlockedObj.SetActive(false);
                    }
                    break;
            }
        }
    }
}
