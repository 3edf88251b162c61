using UnityEngine;
using UnityEngine.UI;

public class UIInfoNotification : MonoBehaviour
{
    public Text infoText;

    public void Initialize(string info)
    {
        infoText.text = info;
    }

    /// <summary>
    /// The icon name and texture are ignored, and the show and hide helpers are empty, so only the
    /// text changes.
    /// </summary>
    public void Initialize(string info, string iconName)
    {
        infoText.text = info;
        HideRawImage();
        ShowImage();
    }

    public void Initialize(string info, Texture tex)
    {
        infoText.text = info;
        ShowRawImage();
        HideImage();
    }

    void HideImage()
    {
    }

    void ShowImage()
    {
    }

    void HideRawImage()
    {
    }

    void ShowRawImage()
    {
    }
}
