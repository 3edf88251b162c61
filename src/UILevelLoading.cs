/*
 * Fades a loading overlay in over 0.1 seconds before running the callback, and fades it out over
 * 0.3 seconds before disabling it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevelLoading : MonoBehaviour {

    public CanvasGroup cg;

    public void ShowLoading(Action callBack)
    {
        // Alpha is forced to 0 so each fade-in starts fully transparent.
        cg.alpha = 0;
        gameObject.SetActive(true);

        LeanTween.value(gameObject, (float val) =>
        {
            cg.alpha = val;
        }, cg.alpha, 1, 0.1f).setOnComplete(()=> 
        {
            callBack();
        });
    }

    public void HideLoading()
    {
        // Cancelling a still-running fade-in also drops its completion, so that callback does not
        // run.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, (float val) =>
        {
            cg.alpha = val;
        }, cg.alpha, 0, 0.3f).setOnComplete(()=> 
        {
            gameObject.SetActive(false);
        });
    }
}
