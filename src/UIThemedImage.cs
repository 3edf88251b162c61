/*
 * Colors an Image from the active light or dark theme. It applies GameManager's current theme on
 * enable and follows onThemeChange while enabled. Without overrideColors it takes GameManager's
 * theme color, swapped for the opposite one when Invert is set, and keeps the image's original
 * alpha. With overrideColors it uses LightColor or DarkColor exactly, alpha included.
 */
using UnityEngine;
using UnityEngine.UI;
using Tags;

public class UIThemedImage : MonoBehaviour {

    public bool overrideColors = false;
    public Color LightColor;
    public Color DarkColor;
    public bool Invert = false;

    ColorTheme activeTheme;

    Image img;

    float defOpacity;

	void Awake()
    {
        img = GetComponent<Image>();

        if (img != null)
        {
            // The original alpha, captured once so theme colors replace only the RGB.
            defOpacity = img.color.a;
        }
    }

    void OnEnable	()
    {
        GameManager.onThemeChange += GameManager_onThemeChange;
        ChangeTheme(VELTEREL_WB_Singleton<GameManager>.Instance.ActiveTheme);

    }

    void OnDisable()
    {
        GameManager.onThemeChange -= GameManager_onThemeChange;
    }

    private void GameManager_onThemeChange(ColorTheme newTheme)
    {
        ChangeTheme(newTheme);
    }

    void ChangeTheme(ColorTheme theme)
    {
        //no image
        if(img == null)
        {
            // Without an Image on this object, theme changes are ignored.
            return;
        }

        activeTheme = theme;

        switch (theme)
        {
            case ColorTheme.Light:

                if (!overrideColors)
                {
                    Color lightC = VELTEREL_WB_Singleton<GameManager>.Instance.LightThemeColor;

                    if (Invert)
                        lightC = VELTEREL_WB_Singleton<GameManager>.Instance.DarkThemeColor;
                    
                        // Runs whether or not Invert swapped the color, so a half-transparent
                        // image stays half-transparent in both themes.
                        lightC.a = defOpacity;

                    img.color = lightC;
                }
                else
                {
                    img.color = LightColor;
                }

                break;

            case ColorTheme.Dark:

                if (!overrideColors)
                {
                    Color darkC = VELTEREL_WB_Singleton<GameManager>.Instance.DarkThemeColor;

                    if (Invert)
                        darkC = VELTEREL_WB_Singleton<GameManager>.Instance.LightThemeColor;

                        darkC.a = defOpacity;

                    img.color = darkC;
                }
                else
                {
                    img.color = DarkColor;
                }

                break;
        }
    }

}
