/*
 * Shows one of two objects depending on whether the IAP product at prodIDIndex is owned, meaning
 * its balance is above zero. It checks on enable and again on every item-balance update while
 * enabled.
 */
using UnityEngine;
using RalraTo;
using VELTEREL.IAP;

public class UINonConsumableChecker : MonoBehaviour {
	public int prodIDIndex;
	public GameObject DisableObject, EnableObject;

	private string productID;

	void OnEnable(){
		// The product ID is looked up on each enable, before the first check uses it.
		productID = UnityIAPManager.Instance.GetProductIDForIndex(prodIDIndex);
		CheckStatus();
		VirtualItem.onItemBalanceUpdated += VirtualItem_onItemBalanceUpdated;
	}

	void OnDisable(){
		VirtualItem.onItemBalanceUpdated -= VirtualItem_onItemBalanceUpdated;
	}
	
	void VirtualItem_onItemBalanceUpdated (VirtualItem item, int balance, int amtAdded)
	{
		// An update for any item triggers a recheck, not only one for this product.
		CheckStatus();
	}

	void CheckStatus(){
		if(VirtualStorage.GetItemBalance(productID) > 0){
			DisableObject.SetActive(false);
			EnableObject.SetActive(true);
		}else{
			DisableObject.SetActive(true);
			EnableObject.SetActive(false);
		}
	}
}
