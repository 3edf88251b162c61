using UnityEngine;

/// <summary>
/// Base of the game's services. Each sits under the splash screen's SingletonsParent, is reached
/// through Instance and lives across scene loads; those with start-up work implement IInitCallBack
/// and are waited on by the splash screen.
/// </summary>
public class VELTEREL_WB_Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    public static T Instance { get; private set; }

    void Awake()
    {
        Instance = this as T;
        // The whole SingletonsParent root is kept, so the services stay together and in order.
        DontDestroyOnLoad(transform.root.gameObject);

        // Registered here, unregistered by the subclass at the end of its Init.
        if (this is IInitCallBack)
        {
            UISplashScreen.RegisterSingleton(gameObject);
        }
    }
}
