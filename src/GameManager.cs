/*
 * Drives the game's flow from the one GameManager instance reached through
 * VELTEREL_WB_Singleton<GameManager>.Instance. Init subscribes to scene loads, level loads,
 * pickups, tutorial status and hatch results, and each handler updates shared fields and takes UI
 * objects from the object pool. A main-level scene load resets the egg counters and brings in the
 * first egg. Each hatch result then moves to the next egg, shows level complete, or ends the game
 * after a delay. StartGame and EndGame bracket a session and fire the static onGameStart and
 * onGameEnd events. Pickup-word progress, offline-gem stamps and the per-level egg count are kept
 * in GameDataManager or PlayerPrefs, so they outlast a scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using RalraTo;
using MoreMountains.NiceVibrations;

//Description: Controls the flow of the game by subscribing to events or calling appropriate functions
//             This the main class that the gameplay controller relies on
/// <summary>
/// Contains Handlers and listeners between important game
/// events and their respective handlers.
/// Also contains functions to hide world when pause
/// menu is displayed
/// </summary>
public class GameManager : VELTEREL_WB_Singleton<GameManager>, IInitCallBack {
    /// <summary>
    /// Material whose fog colour and light tint ChangeEnvColor sets from the current environment
    /// colour.
    /// </summary>
    public Material PathMat;
    /// <summary>
    /// Background gradient material; ChangeEnvColor writes its top, mid and bottom colours.
    /// </summary>
    public Material BGMat;

    public List<AudioClip> bgMusic = new List<AudioClip>();
    public AudioSource bigJumpLoop;    

    public bool canVibrate = true;
    public bool iosHapticSupported = false;

    public Material WaterMat;
    public Material ColorEnvMat;    
    public Color LightThemeColor;
    public Color DarkThemeColor;
    public ColorTheme ActiveTheme;
    
    /// <summary>
    /// Set when a character is taken from the pool; ChangePlayerCharacter does nothing while this
    /// is null.
    /// </summary>
    private GameObject _localPlayer; //Instance
    public GameObject LocalPlayer {
        get {
            return _localPlayer;
        }
    }

    /// <summary>
    /// Filled by InitEnvColors and indexed by player level in ChangeEnvColor, so its order decides
    /// which palette each level gets.
    /// </summary>
    private List<EnvironmentColor> EnvColors = new List<EnvironmentColor>();
    
    public static event System.Action onGameStart;

    public static event System.Action onGameEnd;

    /// <summary>
    /// Raised with true by HideWorld and with false by ShowWorld.
    /// </summary>
    public static event System.Action<bool> onHideWorld;

    public static event System.Action onApplicationQuit;

    public static event System.Action<ColorTheme> onThemeChange;

    /// <summary>
    /// Raised after every hatch result with hatched eggs divided by total eggs, a value from 0 to
    /// 1.
    /// </summary>
    public static event System.Action<float> onPlayerLevelProgress;

    
    /// <summary>
    /// Words for the pickup-letter feature in the order they are played;
    /// PickupWordsData.currentWordIndex indexes this list, and GetCurrentPickupWord wraps that
    /// index back to 0 once it passes the last of the 18 entries.
    /// </summary>
    List<string> PickupWordsList = new List<string> () 
    {
        "HOP",
        "BONUS",
        "WOW",
        "AWESOME",
        "GEMS",
        "PERFECT",
        "RED",
        "COLORS",
        "FALL",
        "JUMP",
        "FOUNTAIN",
        "BLUE",
        "STARS",
        "FOG",
        "GREEN",
        "SPEED",
        "ORANGE",
        "PURPLE"                  
    };
    
    /// <summary>
    /// Hex RGBA strings keyed by block colour, one for each of the five listed colours.
    /// </summary>
    private Dictionary<BlockColor, string> bgColorForBlockColor = new Dictionary<BlockColor, string> ()
    {
        { BlockColor.Green, "90FF6DFF"},
        { BlockColor.Blue, "92B7FFFF" },
        { BlockColor.Orange, "FFCB6DFF" },
        { BlockColor.Red, "FF9292FF" },
        { BlockColor.Purple, "CC92FFFF" }
    };

    private Dictionary<BlockColor, string> waterColorForBlockColor = new Dictionary<BlockColor, string>() {

        { BlockColor.Green, "A8E1A0FF"},
        { BlockColor.Blue, "83B7FFFF" },
        { BlockColor.Orange, "FFE5ACFF" },
        { BlockColor.Red, "FFBFBFFF" },
        { BlockColor.Purple, "D2B8FFFF" }        
    };
    
    //UI
	GameObject mainGameUI;
    public GameObject tutorialUI;
    /// <summary>
    /// Public flag that other components read and write.
    /// </summary>
    public bool isResuming; //To sync between focus and timescale
    public bool isGameInProgress;
    public bool isTempTutorialLoad;
    public bool isTutorialLevel;
    public bool canTouchTutorialLevel;
    public EnvironmentColor CurrentEnvColor;

    //Changed per scene change, reflects gems obtained in current episode
    int sessionGems = 0; 

    /// <summary>
    /// Set only by QuitApplication, so that losing focus during the quit does not overwrite the
    /// offline stamp it has just written.
    /// </summary>
    bool isQuitting = false;
    public bool invalidHop = false; //Goes to True if player falls into water. 
    
    GameObject objectivesMenu;
    GameObject pickupWordStatusUI;

    /// <summary>
    /// Cleared in StartGame and set when the continue menu is shown, so at most one continue is
    /// offered per game.
    /// </summary>
    bool continueGameUsed = false;

    public bool playerEndedOutside = false;
    public RenderTexture screenshotRT;

    public const int PickupLetterValue = 10;
    const int DefCamOrthoSize = 4; //Used to show gameover only map
    const int EndGameCamOrthoSize = 7; //Used to show gameover only map
    
    /// <summary>
    /// With these values the offline rate is 5 gems an hour at upgrade level 0 and 20 times the
    /// level from level 1 on, and the upgrade cost is 200 doubled for each level.
    /// </summary>
    public const int OfflineGemsBaseValue = 5;
    public const int OfflineGemsIncreaseInLevel = 20;
    public const int OfflineGemsBaseCost = 200;
    /// <summary>
    /// 43200 seconds; ProcessOfflineGems counts no absence beyond this.
    /// </summary>
    public const int MaxOfflineGemsTime = 12 * 60 * 60;
    public const int ContinueGameTimeout = 5; //In Seconds

    public const float BigJumpTime = 4;
    public const int ScoreIncreaseDuringBigJump = 25;
    /// <summary>
    /// ContinueGame also uses this as the minimum session score for offering a continue.
    /// </summary>
    public const int BigJumpDistanceBlks = 15;

    GameObject MainMenuObj;

    #region Tween Support
    //Game Loop
    private static System.Action gameLoopStartAction;
    private static System.Action gameLoopEndAction;
    #endregion

    /// <summary>
    /// Objects that must finish work before the application quits; the quit coroutine waits until
    /// this list is empty.
    /// </summary>
    List<GameObject> appQuitListeners = new List<GameObject>();
    #region Init Interface
    /// <summary>
    /// Order matters: settings and environment colours are set up before any event can reach a
    /// handler, and the subscriptions are made before callBack returns control.
    /// </summary>
    public void Init(System.Action callBack) {       
        
        Initialize ();
        InitEnvColors();
        
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        LevelLoader.beforeLevelLoad += LevelLoader_beforeLevelLoad;
        
        Pickup.onPickup += Pickup_onPickup;
        AlphabetPickup.onAlphabetPickup += AlphabetPickup_onAlphabetPickup;
        UITutorial.onTutorialStatus += UITutorial_onTutorialStatus;
        UIHatchBar.onHatch += UIHatchBar_onHatch;

        callBack();
        //Unregister sinfleton here should be after you call the callback
        //Or else you won't be able to resolve higher level singletons
        UISplashScreen.UnRegisterSingleton(gameObject);
    }

    private void UIHatchBar_onHatch(HatchStatus status)
    {
        ProcessHatch(status);
    }

    private void UITutorial_onTutorialStatus(bool status)
    {
        //If the tutorial status is false, tutorials have ended
        if (!status)
        {
            //Save that the tutorial has finished. Don't show again
            PlayerPrefs.SetInt("TutorialFinished", 1);
        }
    }

    private void AlphabetPickup_onAlphabetPickup(char alphabet)
    {
        ProcessAlphabetPickup(alphabet);
    }

    /// <summary>
    /// Only gems are counted; other pickup types reach this handler and are ignored. Each gem
    /// pickup is written to storage at once, not only at game end.
    /// </summary>
    private void Pickup_onPickup(PickupType ptype, int amt, GameObject obj) {
        if(ptype == PickupType.Gem) {
            sessionGems += amt;

            //Save to file as you gather gems. We can upgrade this to save in batches 
            //when the number of gems reaches a certain count
            RalraTo.VirtualStorage.GiveItem("Gems", amt);  
        }
    }

    /// <summary>
    /// Runs only when the previous level is not the splash screen. If the tutorial has never
    /// finished, the next level is marked as the tutorial level, touch input for it is switched off
    /// and music is stopped.
    /// </summary>
    void LevelLoader_beforeLevelLoad(string level) {        
        //Pause Music if we are moving to a new level other than the Main Menu
        if(!VELTEREL_WB_Singleton<LevelLoader>.Instance.prevLevel.Equals(GameLevels.SplashScreen)) {
            if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0)
            {
                isTutorialLevel = true;
            }

            canTouchTutorialLevel = false;           
            VELTEREL_WB_Singleton<AudioManager>.Instance.StopMusic(()=> { });
        }
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode) {
        // Cancels every tween on this object, so a delayed EndGame, level-complete or egg slide
        // from the previous scene cannot fire in the new one.
        LeanTween.cancel(gameObject);
        
        //Unregister any pause menu, objectives menu
        objectivesMenu = null;

        //Make sure we reset camera. Only Gameover map will set this otherwise
        //And then set it back to default
        if(scene.name.Equals(GameLevels.MainLevel.ToString())){

            ChangeEnvColor();
            Camera.main.orthographicSize = DefCamOrthoSize;

            // A temporary tutorial load skips the main menu and starts a game straight away, then
            // clears its flag so the next load shows the menu.
            if(isTempTutorialLoad) {
                isTutorialLevel = true;
                StartGame();
                isTempTutorialLoad = false;
            } else {

                //These UIs should be loaded after the main character has been initialized
                MainMenuObj =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_MainMenu");
                MainMenuObj.GetComponent<UIMainMenu>().Initialize();
            }
            
            ProcessOfflineGems();

            
            VELTEREL_WB_Singleton<CharacterDataManager>.Instance.CheckForNewItemStatus();

            
            
            eggPlatform = null;
            eggHatchBar = null;            
            // The field is zeroed before the call so GetTotalEggsForCurrentLevel skips its
            // in-memory cache and reads the PlayerPrefs value, or rolls a new count if none is
            // stored.
            totalEggsForCurrentLevel = 0;
            totalEggsForCurrentLevel = GetTotalEggsForCurrentLevel();
            
            

            // Delay 0 brings the first egg in immediately; eggPlatform was cleared above, so no
            // previous egg is slid away.
            MoveToNextEgg(0);
            
            VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_PlayerLevelBar").GetComponent<UIPlayerLevelBar>().Init();
        } else if(scene.name.Equals(GameLevels.SkinSelector.ToString())) {
            ChangeEnvColor();
        }


        //Save Game Data whenever a new scene is loaded
        VELTEREL_WB_Singleton<GameDataManager>.Instance.Save();          
    }
    
    /// <summary>
    /// Losing focus records when the player left; regaining focus on the main level turns that time
    /// into offline gems.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if(!hasFocus) {
            //Sync the data only if the application isn't quitting on it's own
            //Setting the time stamp accorss multiple frames might result in wrong
            //date
            if(!isQuitting)
                SetOfflineGemsTimeStamp();
        } else {
            //Only compute offline Gems if you are on main menu. If you are waiting at the gameover screen
            //you can claim offline gems at the end of the game only
            if(SceneManager.GetActiveScene().name.Equals(GameLevels.MainLevel.ToString()))
                ProcessOfflineGems();
        }
    }
    #endregion

    /// <summary>
    /// Writes FirstBoot as 1 on the first run, takes the vibrate setting from NoVibrateToggle (0
    /// means vibrate), and caches whether haptics are supported.
    /// </summary>
    void Initialize() {
        if(PlayerPrefs.GetInt("FirstBoot", 0) == 0)
            PlayerPrefs.SetInt("FirstBoot", 1);
        
        //Haptic Feedback
        if(PlayerPrefs.GetInt("NoVibrateToggle", 0) == 0)
            canVibrate = true;
        else
            canVibrate = false;
        
        isQuitting = false;
        
        iosHapticSupported = MMVibrationManager.HapticsSupported();

        //Create Analytics Object
        GameAnalytics.Initialize();
    }

    void InitEnvColors() {
        // Cleared first so that calling this again does not add a second set of six palettes.
        EnvColors.Clear();
        
        //Sky Blue
        EnvColors.Add(new EnvironmentColor("65CCFFFF", "004263FF", "B0DEFF00"));
        //Red
        EnvColors.Add(new EnvironmentColor("FF9A9AFF", "452772FF", "FFB0B000"));
        //Light Green
        EnvColors.Add(new EnvironmentColor("4CECD9FF", "004A63FF", "B0FFF500"));
        //Beach
        EnvColors.Add(new EnvironmentColor("FFD57CFF", "702A2AFF", "FFDCB000"));
        //Green
        EnvColors.Add(new EnvironmentColor("B5BC4CFF", "144F36FF", "D7FFB000"));
        //Purple
        EnvColors.Add(new EnvironmentColor("7974FFFF", "280D4FFF", "FFC1C100"));
    }
        
    /// <summary>
    /// Ignored while a game is already running. Otherwise it swaps the main menu for the in-game
    /// UI, resets the continue flag, the hatched-egg count and this session's letter indices, then
    /// fires onGameStart.
    /// </summary>
    public void StartGame() {
		if(isGameInProgress)        
            return;

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "game");
        
		//Return main menu UI  to pool
		if(MainMenuObj != null)	{
			VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(MainMenuObj);
			MainMenuObj = null;
		}

		mainGameUI =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_MainGame");
		mainGameUI.GetComponent<UIMainGame> ().Initialize ();

        isGameInProgress = true;

        continueGameUsed = false;
        totalEggsHatchedForCurrentLevel = 0;

        sessionPickupLetterIndices.Clear();

        if(onGameStart != null) {
            onGameStart();
        }

        VELTEREL_WB_Singleton<VELTEREL_AdManager>.Instance.IsRewardedVideoAvailable();
    }

    /// <summary>
    /// sessionCarryOver is true when a level is completed, and then the plain game-over screen is
    /// skipped in the branch without pickup words.
    /// </summary>
    public void EndGame(bool sessionCarryOver = false) {
        isGameInProgress = false;

        // Read before ScoringSystem.EndSession so the game-over UI and the analytics event get the
        // score taken before the session is closed.
        int currentSessionScore = VELTEREL_WB_Singleton<ScoringSystem>.Instance.SessionScore;

        //Gems used to be logged only on gameover
        //But logging it here helps preserve count even when
        //a user progresses to the next level without dying
        VELTEREL_WB_Singleton<GameStatistics>.Instance.LogIncreasingStat ("STAT_DIAMONDS_COLLECTED", sessionGems);

        sessionGems = 0;
        VELTEREL_WB_Singleton<ScoringSystem>.Instance.EndSession(sessionCarryOver);

		if(onGameEnd != null) {
			onGameEnd();
		}

        //Return UI Elements to Pool
        if(mainGameUI != null) {
			VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(mainGameUI);
            mainGameUI = null;
		}

        if(eggHatchBar != null) {
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(eggHatchBar.gameObject);
        }

        if(tutorialUI != null) {
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(tutorialUI);
            tutorialUI = null;
        }

        PickupWordsData pickupWordsData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
        // The pickup-word screen is shown when letters were picked this session or the current
        // word is complete; the game-over screen is then opened from its callback, whatever
        // sessionCarryOver is.
        if(sessionPickupLetterIndices.Count > 0 ||
            pickupWordsData.currentWordIndex == pickupWordsData.lastCompletedWordIndex) {

            GameObject pickupWordProcessor =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_PickupWordProcessor", () => {
                GameObject gameOverUI = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_GameOver");
                gameOverUI.GetComponent<UIGameOver> ().Initialize(currentSessionScore);
            });

            pickupWordProcessor.GetComponent<UIPickupWordProcessor>().Initialize();            
        } else {
            if (!(sessionCarryOver)) {
                GameObject gameOverUI = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_GameOver");
                gameOverUI.GetComponent<UIGameOver> ().Initialize (currentSessionScore);
            }
        }

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "game", currentSessionScore);
    }    

    //Called from PlayerController
    /// <summary>
    /// Ends the game if a continue is already pending. 
    /// Otherwise offers the player a chance to continue the game
    /// </summary>
    public void CheckForEndOrContinue()
    {
        //Cancel big jump        
        if(VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.isBigJumping) {            
            VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.isBigJumping = false;
        }

        // Second call while a continue is pending: the player declined or failed again, so time is
        // restored and the game ends at once.
        if(VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.isWaitingForContinue) {
            VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.isWaitingForContinue = false;
            LeanTween.cancel(gameObject);
            Time.timeScale = 1;
            EndGame(false);
        } else {
            // First call: marks a continue as pending and cancels this object's tweens with their
            // completion callbacks run, then offers a continue whose decline path ends the game.
            VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.isWaitingForContinue = true ;
            LeanTween.cancel(gameObject, true);
            ContinueGame(()=> { EndGame(false); });
        }
    }
    
    /// <summary>
    /// Freezes time while the choice is offered. A continue is offered only if the session score is
    /// at least 15 and none was used this game; a score of 14 restores time and calls negCallback
    /// straight away.
    /// </summary>
    void ContinueGame(System.Action negCallback) {
        Time.timeScale = 0;

        bool shouldPay = true;
        if (VELTEREL_WB_Singleton<ScoringSystem>.Instance.SessionScore < BigJumpDistanceBlks)
        {
            shouldPay = false;
        }
        
        if(shouldPay && !continueGameUsed) {    //Ask for permission to continue game

            if(VELTEREL_WB_Singleton<GameManager>.Instance.canVibrate) {            
                MMVibrationManager.Haptic(HapticTypes.MediumImpact);
            }

            // Queues a second haptic pulse through a short tween on this object, giving a double
            // pulse.
            LeanTween.value(gameObject, 0,1, 0.1f).setOnComplete(()=> {

                if(VELTEREL_WB_Singleton<GameManager>.Instance.canVibrate) {  
                    MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                }
            }); 

            // Set before the menu opens, so a later failure in the same game goes straight to the
            // end path.
            continueGameUsed = true;

            VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_ContinueGameMenu").GetComponent
                <UIContinueGameMenu> ().Init (negCallback);
        } else {            
            Time.timeScale = 1;
            if (negCallback != null)
                negCallback ();
        }
    }

    public void ChangeEnvColor()
    {
		// Levels are 1-based, and the modulus is EnvColors.Count, so with six entries it is 6.
		// Level 1 gives index 0, level 6 gives 5, and level 7 gives 0 again. This needs a player
		// level of at least 1 and at least one entry.
		int currentLevelIndex = (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel() - 1) % EnvColors.Count;        	

        // See the index comment above; a level of 8 gives (8 - 1) % 6 = 1, the second palette.
        EnvironmentColor currentEnvobj = EnvColors[currentLevelIndex];
        CurrentEnvColor = currentEnvobj;

        BGMat.SetColor("_TopColor", VELTEREL_Utilities.hexToColor(currentEnvobj.TopColor));
        BGMat.SetColor("_MidColor", VELTEREL_Utilities.hexToColor(currentEnvobj.BottomColor));
        BGMat.SetColor("_BottomColor", VELTEREL_Utilities.hexToColor(currentEnvobj.BottomColor));

        PathMat.SetColor("_FogColor", VELTEREL_Utilities.hexToColor(currentEnvobj.BottomColor));
		PathMat.SetColor("_LightTint", VELTEREL_Utilities.hexToColor(currentEnvobj.TintColor));
    }

    /// <summary>
    /// Takes the selected character from the pool, parents it under the environment generator and
    /// hands it to the placeholder block before the controller is initialised.
    /// </summary>
    void SpawnPlayer() {
        string playerPrefabName = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetCurrentSelectedCharacter();
        _localPlayer =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.Player, playerPrefabName);
        _localPlayer.transform.SetParent(VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.gameObject.transform);        

        //Remove Platform Under Player and unlock it
        var player_PlaceholderBlock = VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.defaultBlockObj.GetComponent<PlayerPlaceholderBlock> ();
        player_PlaceholderBlock.Initialize(_localPlayer);
        _localPlayer.GetComponent<PlayerController>().Initialize();

    }
    
    /// <summary>
    /// Repeats SpawnPlayer's setup for a new character after returning the old one to the pool; it
    /// does nothing if no player exists yet.
    /// </summary>
    public void ChangePlayerCharacter(string newCharacterName) {
    
        if(_localPlayer != null) {
            
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(_localPlayer);
            _localPlayer =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.Player, newCharacterName);
            _localPlayer.transform.SetParent(VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.gameObject.transform);
        
            //Remove Platform Under Player and unlock it
            var player_PlaceholderBlock = VELTEREL_WB_Singleton<EnvironmentGenerator>.Instance.defaultBlockObj.GetComponent<PlayerPlaceholderBlock> ();
            player_PlaceholderBlock.Initialize(_localPlayer);
            _localPlayer.GetComponent<PlayerController>().Initialize();
        }
    }

    /// <summary>
    /// Maps the "Gems" item id to the "StarIcon" sprite; any other id is used as its own sprite
    /// name.
    /// </summary>
    public string GetSpriteNameForVirtualItemID(string vid) {
        string spriteName = string.Empty;
        
        switch(vid) {
            case "Gems":
                spriteName = "StarIcon";
                break;
            default:
                spriteName = vid;
                break;
        }
        
        return spriteName;
    }

	/// <summary>
	/// Keeps at most one objectives menu open; a second call while it is open does nothing.
	/// </summary>
	public void OpenObjectivesMenu() {       
        if(objectivesMenu == null) {
            objectivesMenu =  VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool (Tags.GameTags.UI, "UI_ObjectivesMenu");
	    }
    }

	public void CloseObjectivesMenu() {
		if(objectivesMenu != null) {
			VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(objectivesMenu);
			objectivesMenu = null;
		}		
	}
    

    #region Virtual Storage
    public int GetGemsBalance() {
        return RalraTo.VirtualStorage.GetItemBalance("Gems");
    }

    /// <summary>
    /// Takes gems from storage and plays the "ChaChing" clip; this method does not check the
    /// balance first.
    /// </summary>
    public void ConsumeVirtualCurrency(int amt) {
        RalraTo.VirtualStorage.TakeItem("Gems", amt);
        
        //Play Audio        
        VELTEREL_WB_Singleton<AudioManager>.Instance.PlayAudioClip((("ChaChing")));
    }

    public void GiveVirtualCurrency(int amt) {
        RalraTo.VirtualStorage.GiveItem("Gems", amt);
    }
    #endregion

    #region Pickup Words Support

    void ProcessWordPickupComplete () {
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
    }

    /// <summary>
    /// When the stored word index has run past the end of PickupWordsList, it is reset to 0 and
    /// saved before the word is returned.
    /// </summary>
    public string GetCurrentPickupWord() {
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
        
        if(pwdata.currentWordIndex > PickupWordsList.Count - 1) {
            pwdata.currentWordIndex = 0;
            VELTEREL_WB_Singleton<GameDataManager>.Instance.SetPickUpWordsData(pwdata);
        }

        return PickupWordsList[pwdata.currentWordIndex];
    }
    
    /// <summary>
    /// Returns the letter after the last one picked; for "BONUS" with lastPickedLetterIndex 1 this
    /// is index 2, 'N'.
    /// </summary>
    public char GetCurrentCharacterToBePickedUp() {        
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
        return PickupWordsList[pwdata.currentWordIndex][pwdata.lastPickedLetterIndex + 1];
    }

    public int GetLastPickedLetterIndex()
    {
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
        return pwdata.lastPickedLetterIndex;
    }

    /// <summary>
    /// A word counts as complete when its index equals the last completed word index, which
    /// ProcessAlphabetPickup sets on its final letter.
    /// </summary>
    public bool isCurrentWordComplete()
    {
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();

        if (pwdata.currentWordIndex == pwdata.lastCompletedWordIndex)
            return true;
        
        return false;
    }

    /// <summary>
    /// Letter indices picked during the current game; cleared in StartGame and checked in EndGame
    /// to decide whether the pickup-word screen is shown.
    /// </summary>
    [HideInInspector]
    public List<int> sessionPickupLetterIndices = new List<int>();

    /// <summary>
    /// Advances the picked-letter index by one for each pickup. When that index reaches the word's
    /// last letter the word is recorded as completed, e.g. for "HOP" picking index 2 completes it.
    /// This method does not move to the next word.
    /// </summary>
    void ProcessAlphabetPickup(char alphabet) {
        PickupWordsData pwdata = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPickupWordsData();
        
        int lastPickedIndex = pwdata.lastPickedLetterIndex;
        
        int currentLetterIndex = lastPickedIndex + 1;
        
        if(currentLetterIndex == PickupWordsList[pwdata.currentWordIndex].Length - 1) {
            pwdata.lastCompletedWordIndex = pwdata.currentWordIndex;
        }

        sessionPickupLetterIndices.Add(currentLetterIndex);
        pwdata.lastPickedLetterIndex = currentLetterIndex;
        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetPickUpWordsData(pwdata);

        //Add GUI feedback
        GameObject statusUI = pickupWordStatusUI = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_PickupWordStatusDuringGame");

        // The tween ignores time scale so the UI is still returned while time is frozen. The field
        // is cleared only if it still points to this object, so a newer pickup's UI is not lost.
        LeanTween.value(gameObject, 0, 1, 1.25f).setOnComplete(()=> {
            
            VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(statusUI);
            if (pickupWordStatusUI == statusUI) pickupWordStatusUI = null;

        }).setIgnoreTimeScale(true);
    }
    #endregion

    #region Offline Gems
    /// <summary>
    /// At level 0 this is 5 + 0 - 0 = 5 gems an hour; at level 1 it is 5 + 20 - 5 = 20, and at
    /// level 3 it is 60.
    /// </summary>
    public int GetCurrentOfflineGemsPerHour()
    {
        GameUpgradesData upgradeData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameUpgradesData();
        int gemsPerHour = OfflineGemsBaseValue + OfflineGemsIncreaseInLevel * upgradeData.GemsPerHourLevel - (upgradeData.GemsPerHourLevel == 0 ? 0 : OfflineGemsBaseValue);
        return gemsPerHour;
    }

    /// <summary>
    /// The rate after one more upgrade: from level 0 it is 5 + 20 - 5 = 20, and from level 1 it is
    /// 20 + 20 = 40.
    /// </summary>
    public int GetNextOfflineGemsPerHour()
    {
        GameUpgradesData upgradeData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameUpgradesData();
        return (GetCurrentOfflineGemsPerHour() + OfflineGemsIncreaseInLevel - (upgradeData.GemsPerHourLevel == 0 ? OfflineGemsBaseValue : 0));
    }

    public int GetNextGemsPerHourUpgradeCost()
    {
        GameUpgradesData upgradeData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameUpgradesData();
        // Doubles with each level: 200 at level 0, 400 at level 1, 1600 at level 3.
        int hourlyGemCost = (int)Mathf.Pow(2.0f, upgradeData.GemsPerHourLevel) * OfflineGemsBaseCost;
        return hourlyGemCost;
    }

    void ProcessOfflineGems() {
        GameUpgradesData upgradeData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameUpgradesData();
        // A default stamp means none is pending (first start, or already given), so nothing is earned.
        if(upgradeData.LastOfflineStamp == default(System.DateTime))
            return;

        // Seconds away, at most MaxOfflineGemsTime, at the current hourly rate.
        double secondsAway = System.Math.Min((System.DateTime.Now.ToUniversalTime() - upgradeData.LastOfflineStamp).TotalSeconds, MaxOfflineGemsTime);
        // For example, 2 hours away at 20 gems an hour gives 7200 * 20 / 3600 = 40 gems; any
        // absence over 12 hours is counted as 12 hours. A stamp later than now gives no gems.
        int gems = (int)System.Math.Floor(secondsAway * GetCurrentOfflineGemsPerHour() / 3600);

        // The stamp is used up so these gems are offered once; the next focus loss or quit sets a new one.
        upgradeData.LastOfflineStamp = default(System.DateTime);
        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameUpgradesData(upgradeData);

        if(gems > 0) {
            VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_OfflineGemsRewardMenu").GetComponent<UIOfflineGemsRewardMenu>().Initialize(gems);
        }
    }

    void SetOfflineGemsTimeStamp()
    {
        // Stored in UTC so ProcessOfflineGems can subtract it from the current UTC time.
        GameUpgradesData upgradeData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameUpgradesData();
        upgradeData.LastOfflineStamp = System.DateTime.Now.ToUniversalTime();
        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameUpgradesData(upgradeData);
    }
    #endregion

    public void HideWorld()
    {
        if(onHideWorld != null)        
            onHideWorld(true);
    }

    public void ShowWorld()
    {
        if(onHideWorld != null)
            onHideWorld(false);
    }

    public void QuitApplication()
    {
        //A key flag to disable all the application focus effects
        //If not, it adds redundant time increase when we gain focus before quitting
        isQuitting = true;
        // The stamp is written before the quit listeners run, so offline gems are counted from
        // this moment.
        SetOfflineGemsTimeStamp();

        if(onApplicationQuit != null)
        {
            onApplicationQuit();
        }

        StartCoroutine(WaitForAppQuitListenersAndThenQuit());
    }
    
    /// <summary>
    /// Ignores an object that is already registered, so one Unregister call always removes it.
    /// </summary>
    public void RegisterAppQuitListener(GameObject obj) {
        if(!appQuitListeners.Contains(obj))
            appQuitListeners.Add(obj);
    }

    public void UnregisterAppQuitListener(GameObject obj) {
        if(appQuitListeners.Contains(obj))
            appQuitListeners.Remove(obj);
    }
    
    /// <summary>
    /// Waits one frame so handlers of onApplicationQuit can register, then checks once a frame
    /// until every listener has unregistered before quitting.
    /// </summary>
    IEnumerator WaitForAppQuitListenersAndThenQuit() {
        yield return null;
        
        while(appQuitListeners.Count > 0)
            yield return null;

        Application.Quit();
    }

    
    /// <summary>
    /// True when the gem balance covers the next upgrade; at level 2 that needs at least 800 gems.
    /// </summary>
    public bool IsGemsPerHourUpgradeAvailable()
    {
        if(GetGemsBalance() >= GetNextGemsPerHourUpgradeCost())
            return true;
        
        return false;
    }
    

    /// <summary>
    /// Sound effects are allowed unless MuteToggle is stored as nonzero.
    /// </summary>
    public bool canPlaySFX()
    {
        if (PlayerPrefs.GetInt("MuteToggle", 0) == 0)
            return true;

        return false;
    }

    GameObject eggPlatform;
    int totalEggsForCurrentLevel;
    int totalEggsHatchedForCurrentLevel;
    UIHatchBar eggHatchBar;

    public HatchFailedReason hatchFailReason;
    
    Vector3 defaultPlayerPos = new Vector3(0, 2, 0);

    /// <summary>
    /// Levels 1 and 2 always get Animal_0; from level 3 on, the integer Random.Range excludes its
    /// upper bound, so Animal_0 to Animal_3 are picked.
    /// </summary>
    public GameObject GetRandomHatchedAnimal()
    {
        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();

        if (currentLevel <= 2)
        {
            return VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.Misc, "Animal_0");
        }

        int maxRange = 4;

        int chosenAnimal = UnityEngine.Random.Range(0, maxRange);
        return VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.Misc, "Animal_" + chosenAnimal);
    }

    /// <summary>
    /// Checks the in-memory count, then the PlayerPrefs key "TEFCL", and rolls a new count only if
    /// both are 0. The roll is then stored, so it stays the same across scene reloads until
    /// ShowLevelComplete resets the key.
    /// </summary>
    public int GetTotalEggsForCurrentLevel()
    {
        if (totalEggsForCurrentLevel != 0)
            return totalEggsForCurrentLevel;

        int cachedValue = PlayerPrefs.GetInt("TEFCL", 0);

        if (cachedValue != 0)
            return cachedValue;


        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();
        

        int totalEggs = 0;

        if (currentLevel == 1)
        {
            totalEggs = 2;
        }
        else if(currentLevel == 2)
        {
            totalEggs = 3;
        }
        else if(currentLevel <= 6 )
        {
            // Integer Random.Range excludes its upper bound: levels 3 to 6 get 2 to 5 eggs, levels
            // 7 to 12 get 4 to 8, and later levels get 3 to 9. No roll is 0, so 0 can safely mean
            // "not cached".
            totalEggs = UnityEngine.Random.Range(2, 6);
        }
        else if (currentLevel <= 12)
        {
            totalEggs = UnityEngine.Random.Range(4, 9);
        }
        else 
        {
            totalEggs = UnityEngine.Random.Range(3, 10);
        }

        PlayerPrefs.SetInt("TEFCL", totalEggs);

        return totalEggs;
    }

    #region Hatch FDBK and Handling
    /// <summary>
    /// Normal and perfect hatches are handled the same way here. Progress is raised after every
    /// result, failures included; with 3 eggs, the second hatch moves to the next egg at progress
    /// 2/3, and the third shows level complete at 1.
    /// </summary>
    private void ProcessHatch(HatchStatus status)
	{
		print ("Process hatch: " + status);
        switch(status)
        {
            case HatchStatus.Failed:

                if (VELTEREL_WB_Singleton<GameManager>.Instance.canVibrate)
                {
                    MMVibrationManager.Haptic(HapticTypes.Failure);
                }

                // Ends the game one second after a failed hatch; EndGame's default means no
                // session carry-over.
                LeanTween.value(gameObject, 0, 1, 1).setOnComplete(() => {
                    EndGame();
                });


                break;

            case HatchStatus.NormalHatch:
                totalEggsHatchedForCurrentLevel++;

                if (totalEggsHatchedForCurrentLevel < GetTotalEggsForCurrentLevel())
                {

                    
                    
                    MoveToNextEgg(1.5f);
                }
                else
                {

                    
                    ShowLevelComplete(1.5f);
                }
                
                break;

            case HatchStatus.PerfectHatch:
                totalEggsHatchedForCurrentLevel++;

                if (totalEggsHatchedForCurrentLevel < GetTotalEggsForCurrentLevel())
                {
                    MoveToNextEgg(1.5f);
                }
                else
                {                 
                    ShowLevelComplete(1.5f);
                }

                break;
        }

        ProcessPlayerLevelProgress();
    }

    private void ProcessPlayerLevelProgress()
    {
        float progress = (float)totalEggsHatchedForCurrentLevel / GetTotalEggsForCurrentLevel();

        if (onPlayerLevelProgress != null)
        {
            onPlayerLevelProgress(progress);
        }
    }
    
    /// <summary>
    /// The session ends with carry-over, the player level goes up by one, the egg slides off and
    /// the level-complete UI opens, all after the delay. The "TEFCL" cache is reset at once, so the
    /// next level rolls a new egg count.
    /// </summary>
    void ShowLevelComplete(float delay = 1.5f)
    {
        LeanTween.value(gameObject, 0, 1, delay).setOnComplete(() => {
            print("Level complete");

            EndGame(true);

            //Progress to next level
            int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();
            VELTEREL_WB_Singleton<GameDataManager>.Instance.SetPlayerLevel(++currentLevel);

            //Pop Egg Off Screen
            if (eggPlatform != null)
            {                
                LeanTween.moveX(eggPlatform, -50, 1.0f).setEase(LeanTweenType.easeInSine).setOnComplete(()=> {
                    VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(eggPlatform);
                });
            }            

            //Load Level Complete UI
            VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_LevelComplete").GetComponent<UILevelComplete>().Init();


        });

        //Invalidate cache
        PlayerPrefs.SetInt("TEFCL", 0);
    }

    /// <summary>
    /// The old egg is captured in a local so its slide-off returns the right object even after
    /// eggPlatform changes. The new egg slides in from x = 50 to 0, and only then becomes
    /// eggPlatform. The hatch bar is reused and given new zone values and speed.
    /// </summary>
    void MoveToNextEgg(float delay = 0)
    {
        if (eggPlatform != null)
        {            
            var ep = eggPlatform;
            LeanTween.moveX(ep, -50, 1.0f).setDelay(delay).setEase(LeanTweenType.easeInSine).setOnComplete(()=> {
                VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(ep);
            });            
        }

        float hatchSpeed = GetHatchSpeed();

        GameObject newEgg = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.Misc, "EggPlatform");
        newEgg.GetComponent<EggPlatform>().Init(VELTEREL_WB_Singleton<GameDifficultyManager>.Instance.GetEggScaleBasedOnSpeed(hatchSpeed));
        newEgg.transform.position = new Vector3(50, 0, 0);
        newEgg.transform.localScale = Vector3.one;
        LeanTween.moveX(newEgg, 0, 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
            eggPlatform = newEgg;
        });

        if (eggHatchBar == null)
        {                      
            eggHatchBar = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_HatchBar").GetComponent<UIHatchBar>();
        }

        // The same delay is passed to the hatch bar so it starts in step with the incoming egg.
        eggHatchBar.Init(GetStopZoneX(), GetNormalWidth(), GetPerfectWidth(), hatchSpeed, delay);

    }

    /// <summary>
    /// Returns the width of the normal hatch zone for the current level
    /// </summary>
    /// <returns>The normal width.</returns>
    float GetNormalWidth()
    {
        float normalWidth = 0;
        
        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();

        if (currentLevel < 5)
        {
            // Integer ranges exclude their upper bound: levels below 5 get 90 to 109, levels 5 to
            // 9 get 70 to 89, and later levels 60 to 69.
            normalWidth = UnityEngine.Random.Range(90, 110);
        }
        else if (currentLevel < 10)
        {
            normalWidth = UnityEngine.Random.Range(70, 90);
        }
        else
        {
            normalWidth = UnityEngine.Random.Range(60, 70);
        }

        return normalWidth;
    }

    /// <summary>
    /// Gets the width of the perfect hatch zone for the current level
    /// </summary>
    /// <returns>The perfect width.</returns>
    float GetPerfectWidth()
    {
        float perfectWidth = 0;
        
        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();

        if (currentLevel < 5)
        {
            // Perfect zone widths are 25 to 34 below level 5, 20 to 24 for levels 5 to 9, and 17
            // to 21 after that.
            perfectWidth = UnityEngine.Random.Range(25, 35);
        }
        else if (currentLevel < 10)
        {
            perfectWidth = UnityEngine.Random.Range(20, 25);  
        }
        else
        {
            perfectWidth = UnityEngine.Random.Range(17, 22);
        }

        return perfectWidth;
    }

    //Stop Zone is where the arrow lands
    float GetStopZoneX()
    {
        float stopZoneX = 0;
        
        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();

        if (currentLevel < 5)
        {
            // Stop positions are 200 to 239 below level 5, 180 to 299 for levels 5 to 9, and 160
            // to 339 after that, so the spread widens with level.
            stopZoneX = UnityEngine.Random.Range(200, 240);
        }
        else if (currentLevel < 10)
        {
            stopZoneX = UnityEngine.Random.Range(180, 300);
        }
        else
        {
            stopZoneX = UnityEngine.Random.Range(160, 340);
        }

        return stopZoneX;
    }

    //Herein Hatch speed we return the actual speed we expect
    float GetHatchSpeed()
    {
        HatchSpeedType speedType = HatchSpeedType.Easy;
        float randomNum = 0;

        int currentLevel = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerLevel();

        if (currentLevel <= 2)
        {
            speedType = HatchSpeedType.Easy;
        }
        else if (currentLevel < 5)
        {
            // Random.Range(0, 101) gives 0 to 100. Here 0 to 69 is Easy, 70 to 89 Medium and 90 to
            // 100 Hard; later branches move more of that range to Medium and Hard.
            randomNum = UnityEngine.Random.Range(0, 101);

            if (randomNum < 70)
            {
                speedType = HatchSpeedType.Easy;
            }
            else if (randomNum < 90)
            {
                speedType = HatchSpeedType.Medium;
            }
            else
            {
                speedType = HatchSpeedType.Hard;
            }


        }
        else if (currentLevel < 10)
        {
            randomNum = UnityEngine.Random.Range(0, 101);

            if (randomNum < 40)
            {
                speedType = HatchSpeedType.Easy;
            }
            else if (randomNum < 80)
            {
                speedType = HatchSpeedType.Medium;
            }
            else
            {
                speedType = HatchSpeedType.Hard;
            }
        }
        else if (currentLevel < 20)
        {
            randomNum = UnityEngine.Random.Range(0, 101);

            if (randomNum < 30)
            {
                speedType = HatchSpeedType.Easy;
            }
            else if (randomNum < 70)
            {
                speedType = HatchSpeedType.Medium;
            }
            else
            {
                speedType = HatchSpeedType.Hard;
            }
        }
        else
        {
            randomNum = UnityEngine.Random.Range(0, 101);

            if (randomNum < 20)
            {
                speedType = HatchSpeedType.Easy;
            }
            else if (randomNum < 60)
            {
                speedType = HatchSpeedType.Medium;
            }
            else
            {
                speedType = HatchSpeedType.Hard;
            }
        }


        return GetSpeedFor(speedType);
    }
    
    /// <summary>
    /// Float Random.Range includes both ends. Easy gives 1.4 to 1.7, Medium 1.1 to 1.4 and Hard 0.8
    /// to 1.0, so harder types return smaller values.
    /// </summary>
    float GetSpeedFor(HatchSpeedType speedType)
    {
        float speed = 0;

        switch (speedType)
        {
            case HatchSpeedType.Easy:
                speed = UnityEngine.Random.Range(1.4f, 1.7f);
                break;

            case HatchSpeedType.Medium:
                speed = UnityEngine.Random.Range(1.1f, 1.4f);
                break;

            case HatchSpeedType.Hard:
                speed = UnityEngine.Random.Range(0.8f, 1.0f);
                break;
        }

        return speed;
    } 
    #endregion
}
