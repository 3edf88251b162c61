/*
 * Backs the settings panel. On each enable it loads the sensitivity, invert-Y, music, effects and
 * mute values from PlayerPrefs into the controls, and pushes the volumes to the AudioManager's
 * mixer. Slider and toggle handlers change the mixer live. SaveSettings writes every control back
 * to PlayerPrefs and raises settingsChanged for listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UISettings : MonoBehaviour
{
    public Slider musicControl;
    public Slider soundEffectControl;
    public Slider SensitivitySlider;
    public Toggle muteToggle;
    public Toggle invertYToggle;

    AudioMixer masterMixer;

    /// <summary>
    /// Raised after every save, including on each mute toggle and on closing the menu.
    /// </summary>
    public static event System.Action settingsChanged;

    void Awake()
    {
        masterMixer = VELTEREL_WB_Singleton<AudioManager>.Instance.masterMixer;
    }

    private void OnEnable()
    {
        InitSensitivity();
        InitInvertToggle();
        InitSound();
    }

    void InitInvertToggle()
    {
        if (PlayerPrefs.GetInt("InvertY", 0) == 1)
        {
            invertYToggle.isOn = true;
        }
        else
        {
            invertYToggle.isOn = false;
        }
    }

    void InitSensitivity()
    {
        SensitivitySlider.value = PlayerPrefs.GetFloat("ControlSensitivity", 1);
    }

    void InitSound()
    {
        // Both volumes default to 0 when never saved, and go to the mixer unchanged.
        float musicValue = PlayerPrefs.GetFloat("MusicVolume", 0);
        float SFXValue = PlayerPrefs.GetFloat("SFXVolume", 0);

        musicControl.value = musicValue;
        soundEffectControl.value = SFXValue;

        masterMixer.SetFloat("musicVol", musicValue);
        masterMixer.SetFloat("sfxVol", SFXValue);

        int muteFlag = PlayerPrefs.GetInt("MuteToggle", 0);

        muteToggle.isOn = muteFlag == 1 ? true : false;
        // -80 mutes the master group; 0 leaves it at full level.
        masterMixer.SetFloat("masterVol", muteFlag == 1 ? -80 : 0f);


    }

    public void SetMusicVolume(float vol)
    {
        // Exactly -40 is sent as -80, which silences the group; any other value, e.g. -10, goes
        // through unchanged.
        if (vol == -40)
            masterMixer.SetFloat("musicVol", -80);
        else
            masterMixer.SetFloat("musicVol", vol);
    }

    public void SetSoundEffectsVolume(float vol)
    {
        if (vol == -40)
            masterMixer.SetFloat("sfxVol", -80);
        else
            masterMixer.SetFloat("sfxVol", vol);
    }

    /// <summary>
    /// A ticked toggle means muted, and the new state is saved at once.
    /// </summary>
    public void SetSoundOnOff(Toggle tg)
    {
        if(tg.isOn)
            masterMixer.SetFloat("masterVol", -80);
        else
            masterMixer.SetFloat("masterVol", 0);

        SaveSettings();
    }

    public void CloseMenu()
    {
        SaveSettings();
        // Settings are saved before the menu is pooled, so closing keeps the changes.
        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetFloat("MusicVolume", musicControl.value);
        PlayerPrefs.SetFloat("SFXVolume", soundEffectControl.value);
        PlayerPrefs.SetFloat("ControlSensitivity", SensitivitySlider.value);
        int muted = muteToggle.isOn == true ? 1 : 0;
        PlayerPrefs.SetInt("MuteToggle", muted);
        PlayerPrefs.SetInt("InvertY", invertYToggle.isOn ? 1 : 0);
        PlayerPrefs.Save();

        if (settingsChanged != null)
        {
            settingsChanged();
        }
    }

    public void OpenCredits()
    {
        VELTEREL_WB_Singleton<ObjectPool>.Instance.GetItemFromPool(Tags.GameTags.UI, "UI_Credits");
    }
}
