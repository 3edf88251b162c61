/*
 * Compact settings menu whose sound and vibration buttons flip flags stored in PlayerPrefs.
 * SetSoundOnOff flips "MuteToggle", the same key UISettings uses, and sets the mixer's master
 * volume. ToggleVibrate flips "NoVibrateToggle" and GameManager.canVibrate. Both then refresh
 * their on/off visuals from the stored flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UISettingsMenu : MonoBehaviour {

    public AudioMixer masterMixer;
    public Image VolumeOn;
    public Image VolumeOff;
    public GameObject VibrateOn;
    public GameObject VibrateOff;

    public void Initialize()
    {
        RefreshVolumeUI();
        RefreshVibrateUI();
    }

    public void SetSoundOnOff()
    {
        // 0 (the default) means sound on, so the first press mutes by setting -80 and storing 1.
        int muteFlag = PlayerPrefs.GetInt("MuteToggle", 0);

        //off
        if(muteFlag == 0)
        {
            masterMixer.SetFloat("masterVol", -80f);
            muteFlag = 1;
        }
        else //on
        {
            masterMixer.SetFloat("masterVol", 0f);
            muteFlag = 0;
        }


        PlayerPrefs.SetInt("MuteToggle", muteFlag);

        RefreshVolumeUI();
    }

    public void ToggleVibrate()
    {
        // The key stores 1 when vibration is off, so the default 0 means vibration on.
        int vibrateFlag = PlayerPrefs.GetInt("NoVibrateToggle", 0);

        if(vibrateFlag == 0)
        {
            VELTEREL_WB_Singleton<GameManager>.Instance.canVibrate = false;
            vibrateFlag = 1;
        }
        else
        {
            VELTEREL_WB_Singleton<GameManager>.Instance.canVibrate = true;
            vibrateFlag = 0;
        }

        PlayerPrefs.SetInt("NoVibrateToggle", vibrateFlag);


        RefreshVibrateUI();
    }

    void RefreshVolumeUI()
    {
        int muteFlag = PlayerPrefs.GetInt("MuteToggle", 0);

        if(muteFlag == 1)
        {
            VolumeOff.enabled = true;
            VolumeOn.enabled = false;
        }
        else
        {
            VolumeOff.enabled = false;
            VolumeOn.enabled = true;
        }
    }

    void RefreshVibrateUI()
    {
        int vibrateFlag = PlayerPrefs.GetInt("NoVibrateToggle", 0);

        if(vibrateFlag == 1)
        {
            VibrateOn.SetActive(false);
            VibrateOff.SetActive(true);
        }
        else
        {
            VibrateOn.SetActive(true);
            VibrateOff.SetActive(false);
        }
    }

    public void CloseMenu()
    {
        // Closing leads back to the main menu, which is requested from the pool and initialized in
        // the callback given to ReturnItemToPool.
        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject, () => 
        {
            GameObject mainMenu = VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_MainMenu");
            mainMenu.GetComponent<UIMainMenu>().Initialize();
        });
    }
}
