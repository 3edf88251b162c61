/*
 * Builds the objectives list each time the menu is enabled. Rows from the previous opening go back
 * to the pool, then a coroutine takes one pooled row per objective, one row per frame. Once all
 * rows exist they are sorted in two passes: rows with any progress go to the top, then claimable
 * rows go above those.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIObjectivesMenu : MonoBehaviour {
	public GameObject ObjsContainer;
	List<GameObject> objsList = new List<GameObject>();

	void OnEnable(){
		ResetMenu();
		StartCoroutine(LoadObjectives());
	}

	IEnumerator LoadObjectives(){
		Dictionary<string,VELTEREL_DR_Objective> objs = VELTEREL_DR_ObjectivesManager.Instance.GetGameObjectives();
		foreach(VELTEREL_DR_Objective o in objs.Values){
			GameObject obj = ObjectPool.Instance.GetItemFromPool(Tags.GameTags.UI,"UI_Objective");
			// The row is parented to the container, then its scale and local position are reset.
			obj.transform.SetParent(ObjsContainer.transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.GetComponent<UIObjective>().Initialize(o);
			objsList.Add(obj);
			// One row is added per frame, so a long list does not build in a single frame.
			yield return null;
		}
		// The claimable pass runs last, so those rows end up above rows that only have progress.
		ShowMostCompletedObjectivesOnTop();
		BringCompletedObjectivesToTop();
	}

	void ShowMostCompletedObjectivesOnTop(){
		for(int i=0;i<objsList.Count;i++){
			UIObjective uio = objsList[i].GetComponent<UIObjective>();
			if(uio.GetCompletionPercentage() > 0){
				// Each match moves to first place in list order, so the last matching row ends on
				// top; with progressed rows A then B, B sits above A.
				objsList[i].transform.SetAsFirstSibling();
			}
		}
	}

	void BringCompletedObjectivesToTop(){
		for(int i=0;i<objsList.Count;i++){
			if(objsList[i].GetComponent<UIObjective>().isRewardAvailable()){
				objsList[i].transform.SetAsFirstSibling();
			}
		}
	}

	void ResetMenu(){
		for(int i=0;i<objsList.Count;i++){
			// Rows are returned and the list cleared, so reopening the menu never shows
			// duplicates.
			ObjectPool.Instance.ReturnItemToPool(objsList[i]);
		}
		objsList.Clear();
	}

	public void CloseMenu(){
		GameManager.Instance.CloseObjectivesMenu();
	}
}
