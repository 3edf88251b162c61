/*
 * Plays a burst of gem images that scatter from the panel's centre and then fly to a target
 * object's on-screen position. Initialize converts the target into this rect's local space, then
 * resets and randomises each gem. It chains two unscaled-time tweens per gem, and each landing
 * counts toward gemTweensCompleted until the panel disables itself. The callback is driven by a
 * separate timer tween lasting spreadTime plus moveTime plus 0.5 seconds, not by the gem landings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGemFragments : MonoBehaviour
{
    [SerializeField]
    private Image[] gems;

    private Canvas parentCanvas;

    /// <summary>
    /// Reset in Initialize, so a reused panel disables itself again once every gem lands.
    /// </summary>
    private int gemTweensCompleted;

    private float spreadTime = 0.5f;
    private float moveTime = 1;

    public void Awake()
    {
        parentCanvas = VELTEREL_Utilities.GetParentCanvas(gameObject);
    }

    public void Initialize(GameObject target, Action callback)
    {
        Vector2 screenPoint = VELTEREL_Utilities.GetScreenPosForObject(target, parentCanvas);
        Vector2 posInLocalSpaceToTweenTo;
        // Computed once, so a target that moves during the flight is not followed.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, screenPoint, parentCanvas.worldCamera, out posInLocalSpaceToTweenTo);
        
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("GemExplode", 1, 0.95f);
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("GemExplode", 1f, 1f);
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("GemExplode", 1f, 1.1f);
        gemTweensCompleted = 0;

        for (int i = 0; i < gems.Length; i++)
        {
            RectTransform rt = gems[i].rectTransform;
            Image img = gems[i];

            rt.anchoredPosition = Vector2.zero;
            img.enabled = true;

            rt.localScale = UnityEngine.Random.Range(0.8f, 1.2f) * new Vector3(1, 1, 1);
            rt.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-45, 45));

            Vector2 startPos = rt.anchoredPosition;
            // Each gem scatters to a random point within 200 units of the centre.
            Vector2 randomPos = UnityEngine.Random.insideUnitCircle * 200f + startPos;

            LeanTween.move(rt, randomPos, spreadTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
            {
                // Flight time is 0.75 to 1.25 seconds with moveTime 1, so gems land at different
                // moments.
                LeanTween.move(rt, posInLocalSpaceToTweenTo, moveTime + UnityEngine.Random.Range(-0.25f, 0.25f)).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
                    img.enabled = false;
                    VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("GemPickup");
                    GemTweenComplete();
                }).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);
        }

        // With the default times this is 0.5 + 1 + 0.5 = 2 seconds, after the slowest possible
        // landing at 1.75 seconds.
        LeanTween.value(gameObject, 0f, 1f, spreadTime + moveTime + 0.5f).setOnComplete(callback).setIgnoreTimeScale(true);
    }

    void GemTweenComplete()
    {
        gemTweensCompleted++;
        // An empty gems array never reaches this, since no tween calls it, so the panel stays
        // active.
        if(gemTweensCompleted == gems.Length)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Editor helper that refills gems from every child Image, including any Image on this object
    /// itself.
    /// </summary>
    [ContextMenu("LoadGems")]
    public void LoadGems()
    {
        gems = GetComponentsInChildren<Image>();
    }
}
