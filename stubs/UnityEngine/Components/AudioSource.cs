// Part of the stand-in for the Unity engine: an audio source plays nothing. Play makes it playing until its
// clip's length passes (or until Stop, for a looping clip or one of unknown length); a one-shot counts as
// playing for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        readonly List<float> oneShotsLeft = new List<float>();
        float volumeLevel = 1f;
        bool playing;
        float time;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float volume
        {
            get { return volumeLevel; }
            set { volumeLevel = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get { return playing || oneShotsLeft.Count > 0; } }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            time = 0f;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
            oneShotsLeft.Clear();
        }


        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && clip.length > 0f) oneShotsLeft.Add(clip.length);
        }

        internal override void EngineUpdate(float dt)
        {
            float step = Time.unscaledDeltaTime;
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= step;
                if (oneShotsLeft[i] <= 0f) oneShotsLeft.RemoveAt(i);
            }
            if (!playing || clip == null) return;
            time += step;
            if (clip.length <= 0f || time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }
}
