/*
 * Runs the loading screen. RegisterSingleton adds objects to a static list. LoadGame waits half a
 * second, starts LoadScriptsInOrder, sizes the loading bar to the list's count, and waits until
 * the list is empty before loading the main level. LoadScriptsInOrder calls Init on each
 * IInitCallBack under SingletonsParent one at a time, waiting for each callback before moving to
 * the next. It raises gameDataLoaded when all are done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UISplashScreen : MonoBehaviour {

    public CanvasGroup logoCG;
    public CanvasGroup fadeCG;
    public Slider LoadingBarSlider;
    public GameObject SingletonsParent;

    static UISplashScreen _instance;

    public Transform[] callByOrderGameObjects;


    static List<GameObject> singletonList = new List<GameObject>(); //keeps track whether all singletons loaded

    public delegate void SplashScreenEvent();
    public static event SplashScreenEvent gameDataLoaded;

    void Awake()
    {
        _instance = this;
        LoadingBarSlider.value = 0;

        Application.backgroundLoadingPriority = ThreadPriority.Low;


    }

    public static void RegisterSingleton(GameObject go)
    {
        singletonList.Add(go);
    }
    public static void UnRegisterSingleton(GameObject go)
    {

        // The bar is set before removal: with a max of 5 and 5 still registered, the first
        // unregister shows 1 and the last shows 5.
        _instance.LoadingBarSlider.value = _instance.LoadingBarSlider.maxValue - singletonList.Count + 1;

        if (singletonList.Contains(go))
        {
            singletonList.Remove(go);
        }
    }

    void Start()
    {
        StartCoroutine(LoadGame());
    }


    IEnumerator LoadGame()
    {
        //give extra time to load up singletons
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(LoadScriptsInOrder());

        LoadingBarSlider.minValue = 0;
        LoadingBarSlider.maxValue = singletonList.Count;

        while (singletonList.Count > 0)
        {
            yield return null;
        }


        //now load up
        VELTEREL_WB_Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.MainLevel);


    }


    IEnumerator LoadScriptsInOrder()
    {
        // The result includes SingletonsParent's own Transform and lists children in hierarchy
        // order, which sets the init order.
        callByOrderGameObjects = SingletonsParent.GetComponentsInChildren<Transform>();
        bool loaded = false;

        for (int i = 0; i < callByOrderGameObjects.Length; i++)
        {
            loaded = false;
             
            IInitCallBack icb = callByOrderGameObjects[i].GetComponent<IInitCallBack>();
            if (icb != null)
            {
                icb.Init(() =>
                {
                    loaded = true;
                });

                while (!loaded)
                {
                    yield return null;
                }

            }

            yield return null;
        }  

        if(gameDataLoaded != null)
        {
            gameDataLoaded.Invoke();
        }

    }
}
