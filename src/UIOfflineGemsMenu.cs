/*
 * Shows the current offline gems per hour, the next level's rate and the upgrade cost, all read
 * from GameManager. Upgrade spends gems if the balance covers the cost, raises the stored upgrade
 * level, saves it and redraws. Closing returns this menu to the pool and then fetches and
 * initializes the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Tags;

public class UIOfflineGemsMenu : MonoBehaviour {
	public Text CurrentGemsPerHourText;
	public Text UpgradeCurrentGPH;
	public Text UpgradeNextGPH;
	public Text UpgradeCostText;
	public CanvasGroup CurrentIndicator;
	public GameObject UpgradeObj, MaxObj, CostObj;

	public void Initialize(){
		CurrentIndicator.alpha = 0;
		ProcessUIStuff();
	}

	void ProcessUIStuff(){
		CurrentGemsPerHourText.text = GameManager.Instance.GetCurrentOfflineGemsPerHour().ToString();
		// The upgrade panel's current value copies the text just set above.
		UpgradeCurrentGPH.text = CurrentGemsPerHourText.text;
		UpgradeNextGPH.text = GameManager.Instance.GetNextOfflineGemsPerHour().ToString();
		UpgradeCostText.text = GameManager.Instance.GetNextGemsPerHourUpgradeCost().ToString();
		
		GameUpgradesData gud = GameDataManager.Instance.GetGameUpgradesData();
		
		// After a 0.5 s delay the number grows to 1.2x over 0.5 s, then shrinks back over another
		// 0.5 s.
		LeanTween.scale(CurrentGemsPerHourText.gameObject,new Vector3(1.2f,1.2f,1.2f),0.5f).setOnComplete(()=>{
			LeanTween.scale(CurrentGemsPerHourText.gameObject,Vector3.one,0.5f);
		}).setDelay(0.5f);
		
		// The indicator fades in and out on the same timing as the pulse.
		LeanTween.alphaCanvas(CurrentIndicator,1,0.5f).setOnComplete(()=>{
			LeanTween.alphaCanvas(CurrentIndicator,0,0.5f);
		}).setDelay(0.5f);
	}

	public void Upgrade(){
		GameUpgradesData gud = GameDataManager.Instance.GetGameUpgradesData();
		// A balance exactly equal to the cost is enough.
		if(GameManager.Instance.GetGemsBalance() >= GameManager.Instance.GetNextGemsPerHourUpgradeCost()){
			//Subtract coins
			GameManager.Instance.ConsumeVirtualCurrency(GameManager.Instance.GetNextGemsPerHourUpgradeCost());
			//Upgrade gph
			gud.GemsPerHourLevel++;
			// The raised level is saved back through GameDataManager.
			GameDataManager.Instance.SetGameUpgradesData(gud);
		}else{
			UISystem.Instance.ShowGenericUINotification("NOT ENOUGH GEMS!",UISystem.NotificationLocation.Top);
		}
		// The redraw runs whether or not the upgrade went through, so the pulse plays again either
		// way.
		ProcessUIStuff();
	}

	//Close / Cancel Window
	public void CloseMenu(){
		ObjectPool.Instance.ReturnItemToPool(gameObject,()=>{
			GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_MainMenu");
			obj.GetComponent<UIMainMenu>().Initialize();
		});
	}
}
