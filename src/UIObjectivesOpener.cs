/*
 * Shows the indicator whenever the objectives manager reports a reward available to claim,
 * checking on enable and on each status-updated event.
 */
using UnityEngine;

public class UIObjectivesOpener : MonoBehaviour {
	public GameObject Indicator;

	void OnEnable(){
		VELTEREL_DR_ObjectivesManager.objectiveStatusUpdated += VELTEREL_DR_ObjectivesManager_objectiveStatusUpdated;
		// Checks at once on enable, so the indicator is right even if no event fires while the
		// object is enabled.
		CheckForUpdate();
	}

	void OnDisable() {
		VELTEREL_DR_ObjectivesManager.objectiveStatusUpdated -= VELTEREL_DR_ObjectivesManager_objectiveStatusUpdated;		
	}

	void VELTEREL_DR_ObjectivesManager_objectiveStatusUpdated ()
	{
		CheckForUpdate();
	}

	public void OpenObjectives(){
		GameManager.Instance.OpenObjectivesMenu();
	}

	void CheckForUpdate(){
		bool isRewardAvailable = VELTEREL_DR_ObjectivesManager.Instance.IsRewardAvaialable();
		if(isRewardAvailable){
			Indicator.SetActive(true);
		}else{
			Indicator.SetActive(false);
		}
	}
}
