/*
 * Runs the in-game HUD. Score events from ScoringSystem refresh the score text and spawn a pooled
 * floating 3D text, and the end of the tutorial reveals the HUD. When GameManager reports the game
 * over, a coroutine hides the HUD, renders every camera into a new RenderTexture and stores it on
 * GameManager. The HUD subscribes to these static events while enabled and unsubscribes when
 * disabled. Initialize puts the canvas groups and the FX panel back into their starting visible
 * state.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//This should just have a lot of UI Components and ability to change them as and when necessary
public class UIMainGame : MonoBehaviour, IResetToDefaults
{
	/// <summary>
	/// Main HUD group: made visible by Initialize and when the tutorial ends, and hidden only while
	/// the end-of-game capture renders.
	/// </summary>
	public CanvasGroup CG;
	public Text ScoreText;
	public GameObject ComboTextPos;

	/// <summary>
	/// Initialize sets this group to transparent; its best-score text is filled just before the
	/// capture.
	/// </summary>
	public CanvasGroup ScreenshotCG;
	public Text ScreenshotBestScoreText;

	public CanvasGroup FXPanelCG;
	public Image FXPanel;

	private const int comboIncreaseFont = 2;

	private List<string> boostStatusTexts = new List<string>()
	{
		"WOOOOO!",
		"AW YEAH!",
		"SPEEEED!",
		"POWERRR!"
	};

	private List<string> comboTexts = new List<string>()
	{
		"NICE!","SWEET!","AWESOME!","WOW!","PERFECTION!"
	};

	private string notEnufGems = "NOT ENOUGH GEMS!";

	//---------------USE THESE EVENTS TO SYNC PARTICLE EFFECTS WITH GAME LOGIC---------------
	public static event Action onStopBlock;
	//----------------------------------------------------------------------------------------

	//Events
	void OnEnable(){
		// The events are static and hold a reference to this handler, so each subscription here is
		// removed in OnDisable to stop a disabled HUD from still reacting.
		ScoringSystem.onPerfectScore += ScoringSystem_onPerfectFit;
		ScoringSystem.onNormalScore += ScoringSystem_onNormalScore;
		UITutorial.onTutorialStatus += UITutorial_onTutorialStatus;
		GameManager.onGameEnd += GameManager_onGameEnd;
	}

	void OnDisable(){
		ScoringSystem.onPerfectScore -= ScoringSystem_onPerfectFit;
		ScoringSystem.onNormalScore -= ScoringSystem_onNormalScore;
		UITutorial.onTutorialStatus -= UITutorial_onTutorialStatus;
		GameManager.onGameEnd -= GameManager_onGameEnd;
	}

    void ScoringSystem_onNormalScore(int amt) {
		// The text shows the running session total read from ScoringSystem, not the increment
		// passed in.
		ScoreText.text = ScoringSystem.Instance.SessionScore.ToString();
		Show3DText("+"+amt,6);
    }

	void GameManager_onGameEnd ()
	{
		StartCoroutine(SaveScreenshotRenderTex());
	}

	void UITutorial_onTutorialStatus (bool status)
	{
		// Only a false status changes anything; a true status leaves the HUD as it is.
		if(!status){
			CG.interactable = true;
			CG.alpha = 1;
		}
	}

	void ScoringSystem_onPerfectFit (int extraScore)
	{
		ScoreText.text = ScoringSystem.Instance.SessionScore.ToString();
		string cmboText = comboTexts[extraScore >= comboTexts.Count ? comboTexts.Count - 1 : extraScore - 1];
		cmboText = "PERFECT! +"+extraScore;
		// The message shown is "PERFECT! +" followed by the extra score, for example "PERFECT!
		// +3".
		Show3DText(cmboText,6);
	}

	//With 3D texts
	void Show3DText(string msg, float fontSize = 5, float yDelta = 0.5f){
		// Every message uses a pooled object at the same fixed point (0, 2, -2), whatever the
		// caller is.
		GameObject t = ObjectPool.Instance.GetItemFromPool(Tags.GameTags.Misc, "3DText");
		Vector3 showPos = Vector3.zero;
		showPos.y += 2; showPos.z-=2;
		t.transform.position = showPos;
		t.GetComponent<Text3D>().Init(msg,fontSize,yDelta);
	}

	public void Initialize(){
		CG.alpha = 1;
		CG.interactable = true;
		ScreenshotCG.alpha = 0;
		ScoreText.text = ScoringSystem.Instance.SessionScore.ToString();
		// The FX panel starts both disabled and fully transparent.
		FXPanel.enabled = false;
		FXPanelCG.alpha = 0;
	}

	public void OnTapScreen(){
		if(Time.timeScale != 0)
		{
		}
	}

	IEnumerator SaveScreenshotRenderTex(){
		ScreenshotBestScoreText.text = GameDataManager.Instance.GetHighscore().ToString();
		// The HUD is hidden for the capture and made visible again once the cameras have rendered.
		CG.alpha = 0;
		// Waits until this frame has finished rendering before drawing the cameras again.
		yield return new WaitForEndOfFrame();
		// The texture matches the screen size and has a 24-bit depth buffer.
		RenderTexture rt = new RenderTexture(Screen.width,Screen.height,24,RenderTextureFormat.Default);
		foreach (var cam in Camera.allCameras) {
			// All cameras draw into the same texture in Camera.allCameras order. Each camera's
			// target is cleared right after its Render call, so it goes back to drawing to the
			// screen.
			cam.targetTexture = rt;
			cam.Render();
			cam.targetTexture = null;
		}

		// The texture is handed to GameManager and kept after this coroutine ends; the one it
		// replaces is destroyed.
		if (GameManager.Instance.screenshotRT != null) Destroy(GameManager.Instance.screenshotRT);
		GameManager.Instance.screenshotRT = rt;
		CG.alpha = 1;
		yield return null;
	}

	public void ResetToDefaults(){
	}
}
