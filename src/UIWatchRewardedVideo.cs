using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button offering a rewarded video for another grant of the amount; reports once whether the video
/// was watched to the end, or false once when the offer is declined.
/// </summary>
public class UIWatchRewardedVideo : MonoBehaviour
{
    public Text AmountText;

    System.Action<bool> onDone;

    public void Initialize(int amount, System.Action<bool> onDoneCallback)
    {
        AmountText.text = "+" + amount;
        onDone = onDoneCallback;
    }

    public void WatchVideo()
    {
        System.Action<bool> callback = onDone;
        onDone = null;
        if (callback == null)
            return;

        VELTEREL_AdManager.Instance.ShowRewardedVideo(result => callback(result));
    }

    public void Decline()
    {
        System.Action<bool> callback = onDone;
        onDone = null;
        if (callback != null)
            callback(false);
    }
}
