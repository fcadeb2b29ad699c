// Stand-ins for AudioSource, AudioClip and AudioRolloffMode. No sound is made: a source plays from
// Play() until Stop() or Pause(), or, when not looping, until its clip's length has passed in
// real (unscaled) time.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float spatialBlend { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                return (Time.unscaledTime - m_StartedAt) * Math.Abs(pitch) < clip.length;
            }
        }

        public void Play() { m_Playing = true; m_StartedAt = Time.unscaledTime; }
        public void Pause() => m_Playing = false;
        public void Stop() => m_Playing = false;
    }
}
