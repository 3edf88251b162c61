/*
 * Implements a press-and-release hatch meter. Pressing starts the game and fills the bar over
 * speedFactor seconds on an ease-in curve. Releasing grades where the fill stopped against the
 * stop zone and the perfect zone centred inside it. Results go out through static events:
 * onHatchStart on press, onHatchCancel on a release under 20% fill, and onHatch with the grade.
 * Init applies zone sizes, position and speed after an optional delay. canInteract, startedPress
 * and failed keep a press from being taken twice or graded after the bar runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum HatchStatus
{
    NormalHatch,
    PerfectHatch,
    Failed,
}
public class UIHatchBar : MonoBehaviour
{
    public RectTransform Bar;
    
    public Image FillImg;
    
    public RectTransform StopZone;
    public RectTransform PerfectZone;
    
    public RectTransform PointerObj;

    public GameObject HelperText;

    /// <summary>
    /// Read from the bar's size in Awake; a fill of 0 to 1 maps to 0 to defBarWidth along the bar.
    /// </summary>
    private float defBarWidth;
    private float defBarHeight;

    private float speedFactor;

    private float normalWidth;
    private float perfectWidth;

    private bool failed;

    private bool startedPress;

    private bool canInteract = true;

    public static event Action onHatchStart;
    public static event Action onHatchCancel;
    public static event Action<HatchStatus> onHatch;

    private void Awake()
    {
        defBarWidth = Bar.sizeDelta.x;
        defBarHeight = Bar.sizeDelta.y;
    }

    public void Init(float xPos, float normalZoneWidth, float perfectZoneWidth, float speed, float delay = 0, bool isMoving = false)
    {
        // A 0-to-1 tween used only as a timer: all state, including re-enabling input, is applied
        // when it finishes.
        LeanTween.value(gameObject, 0, 1, delay).setOnComplete(()=> 
        {
            normalWidth = normalZoneWidth;
            perfectWidth = perfectZoneWidth;
            speedFactor = speed;

            SetStopZone(xPos);

            FillImg.fillAmount = 0;
            PointerObj.anchoredPosition = new Vector2(0, -defBarHeight);

            failed = false;
            canInteract = true;
        });        
       
    }

    void SetStopZone(float xpos)
    {
        StopZone.sizeDelta = new Vector2(normalWidth, defBarHeight);
        PerfectZone.sizeDelta = new Vector2(perfectWidth, defBarHeight);

        // CalculateHatchType treats this x position as the stop zone's left edge.
        StopZone.anchoredPosition = new Vector2(xpos, 0);
    }

    public void OnPointerDown()
    {
        if(!canInteract)
        {
            return;
        }
        canInteract = false;
        startedPress = true;
        HelperText.SetActive(false);

        VELTEREL_WB_Singleton<GameManager>.Instance.StartGame();

        FillImg.fillAmount = 0f;
        if (onHatchStart != null)
        {
            onHatchStart();
        }

        // This also cancels a still-pending Init delay on this object before the fill starts.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, 0, 1, speedFactor).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
        {
            // Reaching full fill without a release counts as a fail, and failed makes the later
            // release be ignored.
            failed = true;
            if (onHatch != null)
            {
                onHatch(HatchStatus.Failed);
            }
        })
            .setOnUpdate((float val) =>
            {
                FillImg.fillAmount = val;
                PointerObj.anchoredPosition = new Vector2(val * defBarWidth, -defBarHeight);
            });
    }

    public void OnPointerUp()
    {
        if(!startedPress)
        {
            return;
        }

        if (failed)
        {
            return;
        }

        LeanTween.cancel(gameObject);
        startedPress = false;

        // A release before 20% fill is a cancel: the bar resets and input is re-enabled, with no
        // grade.
        if (FillImg.fillAmount < 0.2f)
        {
            canInteract = true;
            FillImg.fillAmount = 0f;
            PointerObj.anchoredPosition = new Vector2(0, -defBarHeight);
            HelperText.SetActive(true);
            if (onHatchCancel != null)
            {
                onHatchCancel();
            }
            return;
        }

        // After a graded release canInteract stays false until the next Init.
        CalculateHatchType();
    }

    void CalculateHatchType()
    {
        float stopZoneCenter = StopZone.anchoredPosition.x;

        // Example: fill 0.5 on a 600-wide bar gives val 300. With stop zone x 250, normalWidth 100
        // and perfectWidth 20, the zone spans 250 to 350 and the perfect zone 290 to 310. So 300
        // is perfect, 270 normal, 240 not enough force and 360 too much force.
        float val = FillImg.fillAmount * defBarWidth;

        float sz_left = stopZoneCenter;
        float sz_right = stopZoneCenter + normalWidth;

        // Centres the perfect zone within the stop zone.
        float pfz_left = sz_left + normalWidth / 2f - perfectWidth / 2f;
        float pfz_right = pfz_left + perfectWidth;

        if (val < sz_left)
        {
            VELTEREL_WB_Singleton<GameManager>.Instance.hatchFailReason = HatchFailedReason.NotEnoughForce;
            if (onHatch != null)
            {
                onHatch(HatchStatus.Failed);
            }
        }
        else
        {
            if (val > sz_right)
            {
                VELTEREL_WB_Singleton<GameManager>.Instance.hatchFailReason = HatchFailedReason.TooMuchForce;
                if (onHatch != null)
                {
                    onHatch(HatchStatus.Failed);
                }
            }
            else
            {
                if (val >= pfz_left && val <= pfz_right)
                {
                    if (onHatch != null)
                    {
                        onHatch(HatchStatus.PerfectHatch);
                    }
                }
                else
                {
                    if (onHatch != null)
                    {
                        onHatch(HatchStatus.NormalHatch);
                    }
                }
            }
        }
    }
}
