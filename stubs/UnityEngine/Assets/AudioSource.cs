// Stand-in for the Unity engine (UnityEngine): AudioSource. No sound is played: Play and PlayOneShot
// record each clip in `played` (the host and tests read it), with the volume it had.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float volumeField = 1f;

        // Host-facing (not Unity API): every clip started on this source, in order.
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        // Host-facing (not Unity API): the volume of each entry of played (volume * volumeScale).
        [NonSerialized] public readonly List<float> playedVolumes = new List<float>();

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
                Record(clip, 1f);
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && CanPlay())
            {
                Record(clip, volumeScale);
            }
        }

        // A disabled source, or one on an inactive object, does not play.
        private bool CanPlay()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        private void Record(AudioClip started, float volumeScale)
        {
            played.Add(started);
            playedVolumes.Add(volumeField * volumeScale);
        }
    }
}
