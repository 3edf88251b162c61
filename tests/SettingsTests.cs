/*
 * Two host tests script the main menu and read printed screens, one of them starting a second run
 * on the same data to see what persisted. The in-process tests call UISettings, UITutorial and
 * GameManager directly and read the audio mixer and PlayerPrefs. Since they share one game, each
 * puts sliders, toggles, event handlers and listeners back before it ends.
 */
using System.Linq;
using Tags;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, the tutorial and quitting: the settings menu and the tutorial level through the host; UISettings,
// the tutorial's status and a quit held by a listener in the in-process game.
[Collection("game")]
public class SettingsTests
{
    public SettingsTests(InProcessGame game) { }

    [Fact]
    public void SoundAndVibrationOffStayOffAfterARestart()
    {
        HostRun run = new HostRun();
        run.Run(1, "wait 3", "click UIMainMenu.OpenSettingsMenu", "screen", "click UISettingsMenu.SetSoundOnOff",
            "click UISettingsMenu.ToggleVibrate", "screen", "click UISettingsMenu.CloseMenu", "screen");
        Assert.Equal(new[] { "Title: SETTINGS", "SoundOn: fill 1", "VibrateOn: VIBRATION ON" }, run.Screen(1)["UI_SettingsMenu"]);
        Assert.Equal(new[] { "Title: SETTINGS", "SoundOff: fill 1", "VibrateOff: VIBRATION OFF" }, run.Screen(2)["UI_SettingsMenu"]);
        Assert.True(run.LastScreen().ContainsKey("UI_MainMenu") && !run.LastScreen().ContainsKey("UI_SettingsMenu"));

        // The second Run on the same HostRun starts from the settings saved by the first.
        run.Run(1, "wait 3", "click UIMainMenu.OpenSettingsMenu", "screen");
        Assert.Equal(new[] { "Title: SETTINGS", "SoundOff: fill 1", "VibrateOff: VIBRATION OFF" }, run.LastScreen()["UI_SettingsMenu"]);
        Assert.DoesNotContain("error:", run.Output);
    }

    [Fact]
    public void TutorialLevelStartsPlayWithoutTheMainMenuAndQuitEndsTheHost()
    {
        HostRun run = new HostRun();
        run.Run(1, "wait 3", "click UIMainMenu.LoadTutorialLevel", "wait 3", "screen", "click GameManager.QuitApplication", "wait 1", "screen");
        Assert.True(run.LastScreen().ContainsKey("UI_MainGame"));
        Assert.False(run.LastScreen().ContainsKey("UI_MainMenu"));
        // Two screen commands ran but only one [end] marker was printed, so the host stopped after
        // the quit, before the second snapshot.
        Assert.Equal(2, run.Output.Split("[end]").Length);
        Assert.DoesNotContain("error:", run.Output);
    }

    [Fact]
    public void SettingsSaveAndTheLowestSliderIsSilence()
    {
        UnityEngine.Audio.AudioMixer mixer = AudioManager.Instance.masterMixer;
        UISettings settings = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_Settings").GetComponent<UISettings>();
        // -40 on the music slider reaches the mixer as -80, its silence; -12 on the effects slider
        // passes through unchanged.
        settings.SetMusicVolume(-40);
        settings.SetSoundEffectsVolume(-12);
        Assert.True(mixer.GetFloat("musicVol", out float music) && music == -80);
        Assert.True(mixer.GetFloat("sfxVol", out float sfx) && sfx == -12);

        // These controls are set without calling their handlers; the asserts after CloseMenu show
        // that closing saves them.
        settings.musicControl.value = -20;
        settings.SensitivitySlider.value = 1.5f;
        settings.invertYToggle.isOn = true;
        settings.muteToggle.isOn = true;
        settings.SetSoundOnOff(settings.muteToggle);
        // Muting sets the master group to -80 and stores 1 under MuteToggle; unmuting straight
        // after keeps the shared game audible.
        Assert.True(mixer.GetFloat("masterVol", out float master) && master == -80);
        Assert.Equal(1, PlayerPrefs.GetInt("MuteToggle"));
        settings.muteToggle.isOn = false;
        settings.SetSoundOnOff(settings.muteToggle);
        settings.OpenCredits();
        GameObject credits = EngineHost.AllObjects().Single(g => g.name == "UI_Credits" && g.activeInHierarchy);
        Assert.Equal("CREDITS", credits.GetComponentInChildren<Text>().text);
        ObjectPool.Instance.ReturnItemToPool(credits);
        settings.CloseMenu();

        Assert.Equal(-20f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("ControlSensitivity"));
        Assert.Equal(1, PlayerPrefs.GetInt("InvertY"));
        Assert.False(settings.gameObject.activeSelf);

        // Controls moved while closed: reopening shows what was saved.
        settings.musicControl.value = 0;
        settings.SensitivitySlider.value = 1;
        settings.invertYToggle.isOn = false;
        settings.muteToggle.isOn = true;
        // Mute is expected off because the last SetSoundOnOff saved it off, although the toggle
        // was set on while the menu was closed.
        settings = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_Settings").GetComponent<UISettings>();
        Assert.Equal(-20f, settings.musicControl.value);
        Assert.Equal(1.5f, settings.SensitivitySlider.value);
        Assert.True(settings.invertYToggle.isOn && !settings.muteToggle.isOn);
        // Puts neutral values back and closes, which saves them for later tests.
        settings.invertYToggle.isOn = false;
        settings.SensitivitySlider.value = 1;
        settings.musicControl.value = 0;
        settings.CloseMenu();
    }

    [Fact]
    public void TutorialPlaysThenIsRecordedFinishedWhenClosed()
    {
        // Stays null until an event arrives, so no event can be told apart from a false one.
        bool? status = null;
        System.Action<bool> heard = s => status = s;
        UITutorial.onTutorialStatus += heard;
        try
        {
            PlayerPrefs.DeleteKey("TutorialFinished");
            UITutorial tutorial = ObjectPool.Instance.GetItemFromPool(GameTags.UI, "UI_Tutorial").GetComponent<UITutorial>();
            // No status is raised on taking the menu from the pool, only once the engine has run a
            // little.
            Assert.Null(status);
            EngineHost.RunSeconds(0.1f);
            Assert.True(status);
            Assert.True(tutorial.videoPlayer.isPlaying && tutorial.rawImg.texture != null);
            tutorial.CloseMenu();
            Assert.False(status);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialFinished"));
            Assert.False(tutorial.gameObject.activeSelf);
        }
        finally { UITutorial.onTutorialStatus -= heard; }
    }

    [Fact]
    public void QuitWaitsWhileAListenerIsRegistered()
    {
        GameObject listener = new GameObject("QuitListener");
        // One registered listener is enough to hold the quit: half a second later no quit has
        // reached the engine.
        GameManager.Instance.RegisterAppQuitListener(listener);
        GameManager.Instance.QuitApplication();
        EngineHost.RunSeconds(0.5f);
        Assert.False(EngineHost.QuitRequested);
        // The in-process game must go on: the waiting quit is dropped rather than let through.
        GameManager.Instance.StopAllCoroutines();
        // Unregistered so that later quits in the shared game are not held.
        GameManager.Instance.UnregisterAppQuitListener(listener);
    }
}
