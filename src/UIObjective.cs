/*
 * Shows one objective row. Initialize stores the objective, then RefreshObjective asks the
 * objectives manager for its current active target and copies it into the texts, progress bar,
 * reward icon and button states. ClaimReward passes the claim to the manager and refreshes, so the
 * row then shows whatever target the manager reports as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObjective : MonoBehaviour {
	public Text ObjectiveText;
	public Text ProgressCountText;
	public Text RewardAmtText;
	public Image RewardTypeIcon;
	public Image ProgressBarImg;
	public Button RewardButton;
	public Image ClaimedImage;

	VELTEREL_DR_Objective _obj;
	VELTEREL_DR_ObjectiveTarget currTarget;

	public void Initialize(VELTEREL_DR_Objective obj){
		_obj = obj;
		RefreshObjective();
	}

	void MapTargetToUI(){
		ClaimedImage.enabled = false;

		ObjectiveText.text = currTarget.displayStr;
		ProgressCountText.text = string.Format("{0}/{1}",currTarget.curr,currTarget.target);
		// The bar fills by current over target; for example, 3 of 5 gives 0.6.
		ProgressBarImg.fillAmount = (float)currTarget.curr/currTarget.target;

		VELTEREL_DR_ObjectiveReward or = currTarget.reward;
		RewardAmtText.text = or.count.ToString();
		// The reward icon comes from the sprite name that GameManager maps to the reward's virtual
		// item ID.
		RewardTypeIcon.sprite = SpritesManager.Instance.GetUIIconFor(GameManager.Instance.GetSpriteNameForVirtualItemID(or.virtualItemID));

		// Only a completed target can be claimed. A claimed target shows the claimed image, and an
		// in-progress one hides it.
		if(currTarget.status == VELTEREL_DR_ObjectiveStatus.Completed){
			RewardButton.interactable = true;
		}else{
			RewardButton.interactable = false;
			if(currTarget.status == VELTEREL_DR_ObjectiveStatus.InProgress){
				ClaimedImage.enabled = false;
			}else if (currTarget.status == VELTEREL_DR_ObjectiveStatus.Claimed){
				ClaimedImage.enabled = true;
			}
		}
	}

	void RefreshObjective(){
		currTarget = VELTEREL_DR_ObjectivesManager.Instance.GetCurrentActiveTargetOfObjective(_obj.id);
		MapTargetToUI();
	}

	public bool isRewardAvailable(){
		// Returns false before any target has been loaded.
		if(currTarget != null && currTarget.status == VELTEREL_DR_ObjectiveStatus.Completed){
			return true;
		}
		return false;
	}

	public float GetCompletionPercentage(){
		// UIObjectivesMenu only checks whether this value is above zero, to decide row order.
		return 100*currTarget.curr/currTarget.target;
	}

	public void ClaimReward(){
		VELTEREL_DR_ObjectivesManager.Instance.ClaimReward(_obj.id);
		RefreshObjective();
	}
}
