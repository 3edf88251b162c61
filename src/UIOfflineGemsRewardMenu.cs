/*
 * A reward popup. Initialize stores the amount and an optional callback and shows the collect
 * view. CollectReward switches to the after-collect view and starts a pooled currency-reward
 * animation. When the animation finishes, it runs the stored callback and returns the popup to the
 * pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Tags;

public class UIOfflineGemsRewardMenu : MonoBehaviour {
	public Text GemsEarnedText;
	public Image VCImg;
	public UIGemFragments GemsFragmentsScript;
	public Text AfterCollectAmtDisplayText;
	public GameObject CollectObj, AfterAmtObj;

	int rewardAmt;
	Action onCollect;

	public void Initialize(int gemsEarned, Action callbackOnCollect = null){
		CollectObj.SetActive(true);
		AfterAmtObj.SetActive(false);

		onCollect = callbackOnCollect;

		// The sign comes from Mathf.Sign, which returns 1 for zero; for example, -5 shows "-5" and
		// 0 shows "+0".
		AfterCollectAmtDisplayText.text = (Mathf.Sign(gemsEarned) == -1 ? "-":"+") + Mathf.Abs(gemsEarned);
		GemsEarnedText.text = gemsEarned.ToString();
		rewardAmt = gemsEarned;
	}

	public void CollectReward(){
		CollectObj.SetActive(false);
		AfterAmtObj.SetActive(true);

		//Play animation and let it call onCollect at the end
		GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_VirtualCurrencyReward");
		obj.GetComponent<UIVirtualCurrencyReward>().Initialize(rewardAmt,()=>{
			// The callback is optional, so it runs only when one was given.
			if(onCollect != null)
				onCollect.Invoke();
			CloseMenu();
		});
	}

	void CloseMenu() {
		ObjectPool.Instance.ReturnItemToPool(this.gameObject);
	}
}
