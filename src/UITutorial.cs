/*
 * Plays a tutorial video on each enable. It prepares the VideoPlayer, waits until it is ready,
 * shows its texture in the RawImage and starts playback, raising onTutorialStatus with true.
 * Closing raises false and returns the menu to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour {

    public RawImage rawImg;
    public VideoPlayer videoPlayer;

    public static event System.Action<bool> onTutorialStatus;


    void OnEnable	()
    {
        StartCoroutine(PlayVideo());
    }
    
    IEnumerator PlayVideo()
    {
        videoPlayer.Prepare();

        while (!videoPlayer.isPrepared)
        {
            yield return new WaitForEndOfFrame();
        }

        rawImg.texture = videoPlayer.texture;

        videoPlayer.Play();
        if (onTutorialStatus != null)
            onTutorialStatus(true);

    }


    public void CloseMenu()
    {
        if (onTutorialStatus != null)
            onTutorialStatus(false);
        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(this.gameObject);
    }

}
