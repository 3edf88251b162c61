/*
 * Plays the "UIClick" clip through AudioManager on pointer press, so the sound fires at touch-down
 * rather than on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIPlayClickSound : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip("UIClick", 1, 1, false, false, LeanTweenType.linear, 0);
    }
}
