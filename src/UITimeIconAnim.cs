/*
 * Animates an hourglass icon. The fill drains from 1 to 0 over two seconds, then the icon flips
 * horizontally and the fill refills over two seconds before flipping back, repeating while
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITimeIconAnim : MonoBehaviour {

    public Image FillImage;

    private void OnEnable()
    {
        StartCoroutine(AnimateTime());
    }

    IEnumerator AnimateTime()
    {
        FillImage.fillAmount = 1f;
        int dir = -1;

        //animate hour glass flip
        while (true)
        {
            yield return null;

            if(dir == -1)
            {
                // At 0.5 per second, a full drain or refill takes 2 seconds at normal time scale.
                FillImage.fillAmount -= Time.deltaTime * 0.5f;

                if(FillImage.fillAmount <= 0)
                {
                    dir *= -1;
                    transform.localScale = new Vector3(-1, 1, 1);

                    // Clamped so overshoot from the last frame doesn't carry into the refill.
                    FillImage.fillAmount = 0;
                }
            }
            else if(dir == 1)
            {
                FillImage.fillAmount += Time.deltaTime * 0.5f;

                if(FillImage.fillAmount >= 1)
                {
                    dir *= -1;
                    transform.localScale = new Vector3(1, 1, 1);

                    FillImage.fillAmount = 1;
                }
            }

        }

    }

}
