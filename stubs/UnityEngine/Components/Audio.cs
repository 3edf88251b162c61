// Stand-in for Unity's AudioClip, AudioSource and UnityEngine.Audio.AudioMixer: plain data, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank placeholder clip lasts 0.</summary>
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1f, startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>From Play until Stop, or until a clip that does not loop has run its length in real time.</summary>
        public bool isPlaying
        {
            get { return playing && (loop || Time.unscaledTime - startedAt <= (clip != null ? clip.length : 0f)); }
        }

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }

        /// <summary>False, with 0, for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
