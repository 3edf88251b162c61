/*
 * Shows the current pickup word with the saved picked letters coloured, each time the object is
 * enabled. The reward text and fill bar are optional, so this can also drive a word-only display.
 */
using UnityEngine;
using UnityEngine.UI;

using Tags;

public class UIPickupWordProcessorBasic : MonoBehaviour {
	public Text WordText;
	public Text RewardAmtText;
	public Image RewardFillImage;

	string currPickupWord;
	void OnEnable(){
		ProcessWord();
	}

	void ProcessWord(){
		PickupWordsData pwd = GameDataManager.Instance.GetPickupWordsData();
		currPickupWord = GameManager.Instance.GetCurrentPickupWord();
		// A saved index of -1 gives 0 letters and so the plain word.
		WordText.text = GetFormattedText(pwd.lastPickedLetterIndex+1);
		if(RewardAmtText != null){
			RewardAmtText.text = (currPickupWord.Length*GameManager.PickupLetterValue).ToString();
		}
		if(RewardFillImage != null){
			// The fill is picked letters over word length; 2 of 5 gives 0.4.
			RewardFillImage.fillAmount = (float)(pwd.lastPickedLetterIndex+1)/currPickupWord.Length;
		}
	}

	string GetFormattedText(int lettersPicked){
		if(lettersPicked == 0)
		{
			return currPickupWord;
		}
		else
		{
			// Same split as the full processor, using a fixed hex colour; lettersPicked must not
			// exceed the word length.
			string newWord = "<color=#00D60AFF>"+currPickupWord.Substring(0,lettersPicked)+"</color>" + currPickupWord.Substring(lettersPicked,(currPickupWord.Length-lettersPicked));
			return newWord;
		}
	}
}
