using UnityEngine;

/// <summary>
/// Scales its object up from zero to its own scale whenever it is enabled (in real time), then
/// raises enterAnimComplete with that object.
/// </summary>
public class UIComponentEnterAnimator : MonoBehaviour
{
    public float animTime = 0.4f;

    public static event System.Action<GameObject> enterAnimComplete;

    Vector3 defScale;

    void Awake()
    {
        defScale = transform.localScale;
    }

    void OnEnable()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, defScale, animTime).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            if (enterAnimComplete != null)
                enterAnimComplete(gameObject);
        });
    }

    void OnDisable()
    {
        // An animation cut short by hiding must not report later; the next enable starts afresh.
        LeanTween.cancel(gameObject);
    }
}
