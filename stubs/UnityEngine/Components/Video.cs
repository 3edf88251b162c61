// Stand-in for Unity's UnityEngine.Video.VideoPlayer and VideoClip: no decoding; Prepare completes on the
// next frame and gives a blank screen-sized texture.
using System;

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        bool preparing;

        public VideoClip clip { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            if (isPrepared || preparing) return;
            preparing = true;
            int askedIn = Time.frameCount;
            Action check = null;
            check = () =>
            {
                if (Time.frameCount <= askedIn) return;
                EngineHost.afterUpdate -= check;
                preparing = false;
                texture = new RenderTexture(Screen.width, Screen.height, 0);
                isPrepared = true;
            };
            EngineHost.afterUpdate += check;
        }

        /// <summary>Prepares first when needed, as Unity does.</summary>
        public void Play()
        {
            Prepare();
            isPlaying = true;
        }
    }
}
