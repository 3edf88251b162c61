/*
 * Blinks the indicator each time the object is enabled: hidden at once, then shown and hidden six
 * times at 0.25-second steps after a 1-second wait, ending hidden 4 seconds in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIImageIndicator : MonoBehaviour {

    public Image indicator;

    private void OnEnable()
    {
        indicator.enabled = false;
        StartCoroutine(Indicate());
    }

    IEnumerator Indicate()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.25f);
            indicator.enabled = true;
            yield return new WaitForSeconds(0.25f);
            indicator.enabled = false;
        }
        yield return null;
    }
}
