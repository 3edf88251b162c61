using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scenes; each scene is named after its value.
/// </summary>
public enum GameLevels {
    SplashScreen,
    MainLevel,
    SkinSelector
}

/// <summary>
/// Loads levels by name, optionally behind its UILevelLoading child, and tells listeners before
/// each load.
/// </summary>
public class LevelLoader : VELTEREL_WB_Singleton<LevelLoader> {

    public static event System.Action<string> beforeLevelLoad;

    /// <summary>
    /// The level left by the last load.
    /// </summary>
    public GameLevels prevLevel = GameLevels.SplashScreen;

    GameLevels currentLevel = GameLevels.SplashScreen;
    bool isLoading;
    bool hideLoadingWhenLoaded;
    System.Action pendingOnLoaded;

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    /// <summary>
    /// A call while a load is under way is ignored. onLoaded runs once the new scene has loaded.
    /// </summary>
    public void LoadLevel(GameLevels level, bool showLoading = false, System.Action onLoaded = null)
    {
        if (isLoading)
        {
            return;
        }
        isLoading = true;
        hideLoadingWhenLoaded = showLoading;
        pendingOnLoaded = onLoaded;

        if (showLoading)
        {
            GetComponentInChildren<UILevelLoading>(true).ShowLoading(() => Load(level));
        }
        else
        {
            Load(level);
        }
    }

    void Load(GameLevels level)
    {
        prevLevel = currentLevel;
        currentLevel = level;

        if (beforeLevelLoad != null)
        {
            beforeLevelLoad(level.ToString());
        }

        SceneManager.LoadScene(level.ToString());
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!isLoading)
        {
            return;
        }
        isLoading = false;

        if (hideLoadingWhenLoaded)
        {
            GetComponentInChildren<UILevelLoading>(true).HideLoading();
        }

        System.Action onLoaded = pendingOnLoaded;
        pendingOnLoaded = null;
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
