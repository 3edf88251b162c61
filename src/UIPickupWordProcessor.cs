/*
 * Plays the pickup-word screen after a round. Initialize resets the effects and reads the saved
 * word progress and current word, then starts a coroutine. If the word is complete, every letter
 * fills in and the reward waits for a tap. Otherwise the letters picked this session are replayed
 * and the screen closes by itself. CollectReward grants the word's gems, moves the saved progress
 * on to the next word, plays the gem animation, then offers a rewarded video before closing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

using Tags;

public class UIPickupWordProcessor : MonoBehaviour {
	public Canvas canvas;
	public Text WordText;
	public Image RewardFillImage;
	public Text RewardAmtText;
	public GameObject RewardReadyShineFX;
	public GameObject RewardObj;
	//Reward Stuff
	public UIGemFragments GemsFragmentsScript;

    public Image VCImg;
	public UnityEngine.UI.CanvasScaler cs;
	public GameObject GemsGainedObject;
	public Text GemsGainedText;
	public ParticleSystem StarsFX;
	public ParticleSystem BurstFX;

	public GameObject FingerTapHintObj;
	public GameObject WatchAdFor2XObj;

	PickupWordsData pwd;
	string currPickupWord;
	public void Initialize(){
		StarsFX.Stop(); BurstFX.Stop();
		// The canvas is pointed at the current main camera on each Initialize.
		canvas.worldCamera = Camera.main;
		pwd = GameDataManager.Instance.GetPickupWordsData();
		WatchAdFor2XObj.SetActive(false);
		
		GemsGainedObject.SetActive(false);
		RewardObj.SetActive(true);
		RewardReadyShineFX.SetActive(false);
		GemsFragmentsScript.gameObject.SetActive(false);
		FingerTapHintObj.SetActive(false);

		RewardFillImage.fillAmount = 0;

		currPickupWord = GameManager.Instance.GetCurrentPickupWord();
		// The reward is the word length times PickupLetterValue, the same amount CollectReward
		// grants.
		RewardAmtText.text = (currPickupWord.Length*GameManager.PickupLetterValue).ToString();

		WordText.text = currPickupWord;
		StartCoroutine(ProcessWord());
		
	}

	IEnumerator ProcessWord(){
		// Equal indices mean the current word has just been completed.
		if(pwd.currentWordIndex == pwd.lastCompletedWordIndex)
		{
			//Animate letters into place
			yield return new WaitForSeconds(1f);
			for(int i=1;i<=currPickupWord.Length;i++){
				WordText.text = ProcessWord(i);
				// Fills step by one letter; a 4-letter word goes 0.25, 0.5, 0.75 and then 1.
				float fillPercent = (float)i/currPickupWord.Length;
				RewardFillImage.fillAmount = fillPercent;
				AudioManager.Instance.PlayAudioClip("Thud");
				yield return new WaitForSeconds(0.25f);
			}
			RewardReadyShineFX.SetActive(true);
			// The tween only acts as a 2-second timer before the tap hint appears.
			LeanTween.value(FingerTapHintObj,0,1,2).setOnComplete(()=>{
				FingerTapHintObj.SetActive(true);
			});
			AudioManager.Instance.PlayAudioClip("WordComplete",0.5f);
			
		}
		else
		{
			List<int> sessionPickups = GameManager.Instance.sessionPickupLetterIndices;
			if(sessionPickups.Count > 0){
				WordText.text = ProcessWord(sessionPickups[0]);
				// The replay starts at the letters picked before this session: the fill counts the
				// same sessionPickups[0] letters that are coloured.
				float fillPercent = (float)sessionPickups[0]/currPickupWord.Length;
				RewardFillImage.fillAmount = fillPercent;
			}else{
				// With no pickups this session, the word shows the letters saved so far; a saved
				// index of -1 shows the plain word.
				WordText.text = ProcessWord(pwd.lastPickedLetterIndex+1);
				float fillPercent = (float)(pwd.lastPickedLetterIndex+1)/currPickupWord.Length;
				RewardFillImage.fillAmount = fillPercent;
			}
			yield return new WaitForSeconds(1f);
			for(int i=0;i<sessionPickups.Count;i++){
				// A stored letter index of n means n+1 letters are coloured.
				WordText.text = ProcessWord(sessionPickups[i]+1);
				float fillPercent = (float)(sessionPickups[i]+1)/currPickupWord.Length;
				RewardFillImage.fillAmount = fillPercent;
				AudioManager.Instance.PlayAudioClip("Thud");
				yield return new WaitForSeconds(0.25f);
			}

			// With no session pickups the loop is skipped and the screen closes after 1 s plus
			// 1.25 s.
			yield return new WaitForSeconds(1.25f);
			CloseMenu();
		}
	}

	/// <summary>
	/// lettersPicked must be between 0 and the word length, or Substring throws. For example,
	/// "STAR" with 2 gives "&lt;color=lime&gt;ST&lt;/color&gt;AR".
	/// </summary>
	string ProcessWord(int lettersPicked){
		if(lettersPicked == 0)
		{
			return currPickupWord;
		}
		else
		{
			string newWord = "<color=lime>"+currPickupWord.Substring(0,lettersPicked)+"</color>" + currPickupWord.Substring(lettersPicked,(currPickupWord.Length-lettersPicked));
			
			return newWord;
		}
	}

	public void CollectReward()
	{
		// The word index is incremented below, so a second tap no longer passes this check and the
		// reward is not given twice.
		if(pwd.currentWordIndex == pwd.lastCompletedWordIndex)
		{
			//Give some gems 
			LeanTween.cancel(FingerTapHintObj);
			FingerTapHintObj.SetActive(false);
			pwd.currentWordIndex++;
			// -1 means no letters picked, so the next word starts uncoloured.
			pwd.lastPickedLetterIndex = -1;
			GameStatistics.Instance.LogIncreasingStat("STAT_WORDS_COLLECTED",1);
			GameDataManager.Instance.SetPickUpWordsData(pwd);

			int GemsRewardAmt = currPickupWord.Length*GameManager.PickupLetterValue;

            GemsFragmentsScript.gameObject.SetActive(true);
            // The video offer appears only after the gem fragments finish. A successful video
            // shows a second reward display for the same amount and then waits 1 s before closing,
            // while a failure or missing video closes at once.
            GemsFragmentsScript.Initialize (VCImg.gameObject, () => {
				//Open ad video
				if(VELTEREL_AdManager.Instance.IsRewardedVideoAvailable()){
					WatchAdFor2XObj.SetActive(true);
					WatchAdFor2XObj.GetComponent<UIWatchRewardedVideo>().Initialize(GemsRewardAmt,(bool isSuccess)=>{
						if(isSuccess){
							WatchAdFor2XObj.SetActive(false);
							GameObject obj = ObjectPool.Instance.GetItemFromPool(GameTags.UI,"UI_VirtualCurrencyReward");
							obj.GetComponent<UIVirtualCurrencyReward>().Initialize(GemsRewardAmt,()=>{
								LeanTween.value(gameObject,0,1,1).setOnComplete(()=>{
									CloseMenu();
								});
							});
						}else{
							CloseMenu();
						}
					});
				}else{
					//Just close
					CloseMenu();
				}
            });

			// The gems are granted 1.5 s after the tap, using the tween as a timer.
			LeanTween.value(gameObject,0,1,1.5f).setOnComplete(()=>{
				GameManager.Instance.GiveVirtualCurrency(GemsRewardAmt);
			});
            RewardObj.SetActive(false);
			GemsGainedText.text = "+"+GemsRewardAmt;
			GemsGainedObject.SetActive(true);
			BurstFX.Play();
		}
	}

	void CloseMenu() {
		ObjectPool.Instance.ReturnItemToPool(this.gameObject);
	}
}
