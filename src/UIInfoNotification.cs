/*
 * Fills a notification with a text and, optionally, an icon shown either as a sprite looked up by
 * name or as a given texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoNotification : MonoBehaviour
{
    public Text infoText;
    public Image iconImage;
    public RawImage iconRawImage;

    /// <summary>
    /// The text-only form changes neither icon image.
    /// </summary>
    public void Initialize(string info)
    {
        infoText.text = info;
    }

    /// <summary>
    /// The icon form shows the named sprite and the texture form shows the texture, each hiding the
    /// other.
    /// </summary>
    public void Initialize(string info, string iconName)
    {
        infoText.text = info;
        HideRawImage();
        ShowImage(iconName);
    }

    public void Initialize(string info, Texture tex)
    {
        infoText.text = info;
        ShowRawImage(tex);
        HideImage();
    }

    void HideImage()
    {
        iconImage.enabled = false;
    }

    void ShowImage(string iconName)
    {
        iconImage.sprite = SpritesManager.Instance.GetUIIconFor(iconName);
        iconImage.enabled = true;
    }

    void HideRawImage()
    {
        iconRawImage.enabled = false;
    }

    void ShowRawImage(Texture tex)
    {
        iconRawImage.texture = tex;
        iconRawImage.enabled = true;
    }
}
