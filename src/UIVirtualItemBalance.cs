/*
 * Shows the balance of one virtual item. It is read from VirtualStorage on enable, then updated
 * from onItemBalanceUpdated events for the matching item ID, either at once or counted up or down
 * over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraTo;

public class UIVirtualItemBalance : MonoBehaviour {

    public Text BalanceText;

    public RalraTo.VirtualAssets.VID VirtualItemID;
    public bool tweenBalance;

    private void OnEnable()
    {
        VirtualItem.onItemBalanceUpdated += VirtualItem_onItemBalanceUpdated;
        RefreshBalance();
    }
    private void OnDisable()
    {
        VirtualItem.onItemBalanceUpdated -= VirtualItem_onItemBalanceUpdated;
    }

    private void VirtualItem_onItemBalanceUpdated(VirtualItem item, int balance, int amtAdded)
    {
        if (item.ItemID.Equals(VirtualAssets.GetVIDString(VirtualItemID)))
        {
            if (tweenBalance)
            {
                // Stops any running count first, so two quick updates don't write over each other.
                LeanTween.cancel(gameObject);

                LeanTween.value(gameObject, balance - amtAdded, balance, 0.5f).setOnUpdate((float val) =>
                {
                    // Counts from the old balance; for example, a balance of 120 with 20 added
                    // counts from 100 to 120, and the cast truncates fractions.
                    BalanceText.text = ((int)val).ToString();

                }).setIgnoreTimeScale(true);
            }
            else
            {
                BalanceText.text = balance.ToString();
            }

        }
    }

    void RefreshBalance()
    {
        int gemBalance = VirtualStorage.GetItemBalance(VirtualAssets.GetVIDString(VirtualItemID));
        BalanceText.text = gemBalance.ToString();
    }
}
