/*
 * Runs the resume sequence. Initialize shows the resume button. Pressing it hides the button and
 * starts a chained LeanTween countdown that shows 3, 2 and 1 for one second each. It then ramps
 * Time.timeScale from 0 to 1 over 1.5 seconds, clears GameManager.isResuming and returns the
 * object to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResumeGame : MonoBehaviour {
    
    public GameObject CountDownObj;
    public Text CountdownText;
    public GameObject ResumeButtonObj;

    public void Initialize()
    {
        ResumeButtonObj.SetActive(true);
        CountDownObj.SetActive(false);
        CountdownText.text = "3";
    }

    public void ResumeGame()
    {
        ResumeButtonObj.SetActive(false);
        CountDownObj.SetActive(true);
        AutoReturnToPoolAfterCountdown();
    }


    void AutoReturnToPoolAfterCountdown()
    {
        // Each step ignores time scale, so the countdown runs even while Time.timeScale is 0; the
        // whole sequence takes about 4.5 seconds.
        LeanTween.value(gameObject, 1f, 0f, 1f).setOnComplete(() => 
        {
            CountdownText.text = "2";
            LeanTween.value(gameObject, 1f, 0f, 1f).setOnComplete(() => 
            {
                CountdownText.text = "1";
                LeanTween.value(gameObject, 1f, 0f, 1f).setOnComplete(() =>
                {
                    CountdownText.text = string.Empty;

                    LeanTween.value(gameObject, 0f,1f,1.5f).setOnUpdate( (float val) =>
                    {
                        Time.timeScale = val;

                    }).setOnComplete(()=> 
                    {
                        VELTEREL_WB_Singleton<GameManager>.Instance.isResuming = false;
                        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);

                    }).setIgnoreTimeScale(true);


                }).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);
        }).setIgnoreTimeScale(true);
    }
}
