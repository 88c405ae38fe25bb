// Stand-in for the Unity engine (UnityEngine): AudioSource. No sound is played: Play and PlayOneShot
// record each clip in `played` (the host and tests read it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float volumeField = 1f;

        // Host-facing (not Unity API): every clip started on this source, in order.
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get; set; }

        // Clamped to [0, 1], as the engine does.
        public float volume
        {
            get { return volumeField; }
            set { volumeField = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            if (clip != null && CanPlay())
            {
                played.Add(clip);
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && CanPlay())
            {
                played.Add(clip);
            }
        }

        // A disabled source, or one on an inactive object, does not play.
        private bool CanPlay()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
