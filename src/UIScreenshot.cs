/*
 * Prepares an overlay for screenshots: it renders the canvas through the given camera and shows
 * the stored highscore.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScreenshot : MonoBehaviour {

    public Canvas canvas;
    public Text scoreText;

    public void Inititalize(Camera renderCam)
    {
        canvas.worldCamera = renderCam;

        scoreText.text = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetHighscore().ToString();
    }
}
