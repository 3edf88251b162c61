using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer shown with the game frozen after a miss: a watched rewarded video resumes the run;
/// declining, a failed video or ContinueGameTimeout seconds of real time call onDecline. Either way
/// the game is unfrozen and the menu goes back to the pool.
/// </summary>
public class UIContinueGameMenu : MonoBehaviour
{
    public Image TimerFillImage;

    System.Action onDeclineCallback;
    bool isClosed;

    public void Init(System.Action onDecline)
    {
        onDeclineCallback = onDecline;
        isClosed = false;
        TimerFillImage.fillAmount = 1;
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Counts unscaled time, since timeScale is 0 while the offer shows.
    /// </summary>
    IEnumerator CountDown()
    {
        float endTime = Time.unscaledTime + GameManager.ContinueGameTimeout;
        while (Time.unscaledTime < endTime)
        {
            TimerFillImage.fillAmount = (endTime - Time.unscaledTime) / GameManager.ContinueGameTimeout;
            yield return null;
        }

        Decline();
    }

    public void Decline()
    {
        if (isClosed)
            return;

        Close();
        if (onDeclineCallback != null)
            onDeclineCallback();
    }

    public void WatchVideo()
    {
        if (isClosed)
            return;

        // The countdown stops while the video plays.
        StopAllCoroutines();
        VELTEREL_AdManager.Instance.ShowRewardedVideo(watched =>
        {
            if (!watched)
            {
                Decline();
                return;
            }

            // The run goes on with isWaitingForContinue left set, so the next miss ends it.
            Close();
        });
    }

    void Close()
    {
        isClosed = true;
        Time.timeScale = 1;
        ObjectPool.Instance.ReturnItemToPool(gameObject);
    }
}
