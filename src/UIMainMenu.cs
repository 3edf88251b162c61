/*
 * Drives the main menu. Initialize sets the unlock indicators and the remove-ads button and shows
 * the session score. The buttons pass control on to GameManager, LevelLoader or the object pool. A
 * menu that replaces this one is fetched and initialized inside the pool's return callback, and
 * one that opens on top is fetched without returning this menu. A balance update for the
 * remove-ads item re-runs the ownership check, so the button hides as soon as it is bought.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Tags;
using UnityEngine.UI;
using RalraTo;

public class UIMainMenu : MonoBehaviour, IResetToDefaults {
	public GameObject RemoveAdsObj;
	public GameObject OfflineGemsIndicator;
	public GameObject NewItemIndicator;
	public Text CurrentSessionScore;

	void OnEnable(){
		VirtualItem.onItemBalanceUpdated += VirtualItem_onItemBalanceUpdated;
	}
	void OnDisable(){
		VirtualItem.onItemBalanceUpdated -= VirtualItem_onItemBalanceUpdated;
	}

	void VirtualItem_onItemBalanceUpdated (VirtualItem item, int balance, int amtAdded)
	{
		// Balance changes for any other item are ignored here.
		if(item.ItemID.Equals("velterel_mp_remove_ads_1"))
		{
			CheckForRemoveAdaBalance();
		}
	}

	public void Initialize () {
		ProcessUnlockIndicators ();
		CheckForRemoveAdaBalance();
		CurrentSessionScore.text = ScoringSystem.Instance.SessionScore.ToString();
	}
	
	public void PlayGame() {
		//Tell game manager
		GameManager.Instance.StartGame();
		// The menu goes back to the pool right after the game is told to start.
		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}

	public void CheckForRemoveAdaBalance(){
		// A positive balance means remove-ads is owned, so its button is hidden; a zero balance
		// shows it.
		if(VirtualStorage.GetItemBalance("velterel_mp_remove_ads_1") > 0)
		{
			RemoveAdsObj.SetActive(false);
		}
		else
		{
			RemoveAdsObj.SetActive(true);
		}
	}

	public void OpenSettingsMenu() {
		// The settings menu is taken from the pool only after this menu has been returned, and is
		// initialized there.
		ObjectPool.Instance.ReturnItemToPool(gameObject,()=>{
			GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_SettingsMenu");
			obj.GetComponent<UISettingsMenu>().Initialize();
		});
	}

	public void OpenIAPStore() {
		// The store opens on top of this menu, which stays active, and gets no Initialize call.
		ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_IAPMenu");
	}
	
	public void OpenOfflineGemsMenu() {
		ObjectPool.Instance.ReturnItemToPool(gameObject,()=>{
			GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_OfflineGemsMenu");
			obj.GetComponent<UIOfflineGemsMenu>().Initialize();
		});
	}

	public void OpenTutorialMenu() {
		ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_Tutorial");
	}

	public void LoadTutorialLevel(){
		// Both tutorial flags are set before the level load starts.
		GameManager.Instance.isTempTutorialLoad = true;
		GameManager.Instance.isTutorialLevel = true;
		LevelLoader.Instance.LoadLevel(GameLevels.MainLevel,true,null);
	}

	public void OpenCharacterSelectMenu() {
		// The character selector is fetched only in the load-complete callback and is set up
		// through IInitialize.
		LevelLoader.Instance.LoadLevel(GameLevels.SkinSelector,true,()=>{
			GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_CharacterSelector");
			obj.GetComponent<IInitialize>().Initialize();
		});
	}

	public void ProcessUnlockIndicators(){
		// Both indicators start switched off, and the checks below turn on each one whose
		// condition holds.
		OfflineGemsIndicator.SetActive(false);
		NewItemIndicator.SetActive(false);

		//Check if there are any new items
		if(CharacterDataManager.Instance.isNewItemAvailableToCheck())
		{
			NewItemIndicator.SetActive(true);
		}
		else
		{
			NewItemIndicator.SetActive(false);
		}

		if(GameManager.Instance.IsGemsPerHourUpgradeAvailable())
		{
			OfflineGemsIndicator.SetActive(true);
		}
		else
		{
			OfflineGemsIndicator.SetActive(false);
		}
	}

	IEnumerator AnimateImageFlicker(Image img, float delay){
		yield return new WaitForSeconds(delay);
		for(int i=0;i<4;i++){
			img.enabled = true;
			yield return new WaitForSeconds(0.25f);
			img.enabled = false;
			yield return new WaitForSeconds(0.25f);
		}
	}

	public void ResetToDefaults(){
		
	}
}
