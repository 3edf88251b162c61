using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays clips from Resources/Audio by name, one AudioSource per clip, and holds the master mixer
/// the settings panels drive. A looping clip counts as music.
/// </summary>
public class AudioManager : VELTEREL_WB_Singleton<AudioManager> {

    public AudioMixer masterMixer;

    const float FadeInTime = 1f;

    Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Nothing plays while sound is muted. With fadeIn the volume rises from 0 over a second along ease.
    /// </summary>
    public void PlayAudioClip(string clip, float volume = 1, float pitch = 1, bool loop = false, bool fadeIn = false, LeanTweenType ease = LeanTweenType.linear, float delay = 0)
    {
        if (!VELTEREL_WB_Singleton<GameManager>.Instance.canPlaySFX())
        {
            return;
        }

        AudioSource source;
        if (!sources.TryGetValue(clip, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Audio/" + clip);
            sources.Add(clip, source);
        }

        System.Action play = () =>
        {
            source.pitch = pitch;
            source.loop = loop;
            source.volume = fadeIn ? 0 : volume;
            source.Play();
            if (fadeIn)
            {
                LeanTween.value(gameObject, (float val) => { source.volume = val; }, 0, volume, FadeInTime).setEase(ease);
            }
        };

        if (delay > 0)
        {
            LeanTween.value(gameObject, 0, 1, delay).setOnComplete(play);
        }
        else
        {
            play();
        }
    }

    public void StopMusic(System.Action onStopped)
    {
        foreach (AudioSource source in sources.Values)
        {
            if (source.loop)
            {
                source.Stop();
            }
        }

        if (onStopped != null)
        {
            onStopped();
        }
    }
}
