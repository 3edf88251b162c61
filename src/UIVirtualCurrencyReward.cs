/*
 * Plays a gem reward animation. Initialize stores the amount and callback, hides the parts and
 * shows BigGem. When UIComponentEnterAnimator reports that BigGem's entry is done, the gem gives
 * way to the amount text, the fragments and a burst effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVirtualCurrencyReward : MonoBehaviour {

    
    public Canvas canvas;
    public GameObject GemsGainedObj;
    public Text GemsGainedText;
    public GameObject GemFragmentsObj;
    public UIGemFragments gemFragmentsScript;
    public GameObject BigGem;
    public GameObject TargetTweenObj;
    public ParticleSystem BurstFX;

    int amt;
    System.Action onCompleteCallback;


    private void OnEnable()
    {
        UIComponentEnterAnimator.enterAnimComplete += UIComponentEnterAnimator_enterAnimComplete;
    }

    private void OnDisable()
    {
        UIComponentEnterAnimator.enterAnimComplete -= UIComponentEnterAnimator_enterAnimComplete;
    }

    private void UIComponentEnterAnimator_enterAnimComplete(GameObject obj)
    {
        // Enter animations of other objects are ignored.
        if (obj.Equals(BigGem))
        {
            BigGem.SetActive(false);
            GemsGainedObj.SetActive(true);
            GemFragmentsObj.SetActive(true);
            BurstFX.Play(true);

            gemFragmentsScript.Initialize(TargetTweenObj, ()=> 
            {
                // Pooling and the callback wait for the fragments to reach TargetTweenObj; the
                // grant below runs on its own 1.5-second unscaled timer.
                VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(this.gameObject,onCompleteCallback);
            });

            LeanTween.value(gameObject, 0,1,1.5f).setOnComplete(()=> 
            {
                VELTEREL_WB_Singleton<GameManager>.Instance.GiveVirtualCurrency(amt);
            }).setIgnoreTimeScale(true);
            
                
        }
    }

    public void Initialize(int rewardAmt,System.Action onComplete = null)
    {
        canvas.worldCamera = Camera.main;

        // Stops a burst left over from an earlier use of this pooled object.
        BurstFX.Stop(true);

        amt = rewardAmt;
        onCompleteCallback = onComplete;

        GemFragmentsObj.SetActive(false);
        BigGem.SetActive(false);
        GemsGainedObj.SetActive(false);

        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("Whoosh");

        // Mathf.Sign returns 1 for 0, so 0 shows "+0", 25 shows "+25" and -25 shows "-25".
        GemsGainedText.text = (Mathf.Sign(rewardAmt) == -1 ? "-" : "+") + Mathf.Abs(rewardAmt).ToString();

        BigGem.SetActive(true);
        
    }
  
}
