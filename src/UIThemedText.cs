/*
 * Keeps a UI Text's color matched to the game's theme: while enabled it listens for GameManager
 * theme changes and applies the current theme at once.
 */
using UnityEngine;
using UnityEngine.UI;

public  class UIThemedText : MonoBehaviour {

    ColorTheme activeTheme;

    Text text;

    void Awake () {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        GameManager.onThemeChange += GameManager_onThemeChange;
        ChangeTheme(GameManager.Instance.ActiveTheme);
    }

    void OnDisable()
    {
        // Unsubscribing stops the static event from reaching disabled objects.
        GameManager.onThemeChange -= GameManager_onThemeChange;
    }

    void GameManager_onThemeChange(ColorTheme newTheme)
    {
        ChangeTheme(newTheme);
    }

    void ChangeTheme(ColorTheme theme)
    {
        // Without a Text component, nothing is recolored or stored.
        if(text == null)
        {
            return;
        }

        activeTheme = theme;
        // A theme other than Light or Dark is stored but leaves the color unchanged.
        switch (theme)
        {
            case ColorTheme.Light:
                text.color = GameManager.Instance.LightThemeColor;
                break;
            case ColorTheme.Dark:
                text.color = GameManager.Instance.DarkThemeColor;
                break;
        }
    }

}
