/*
 * MonoBehaviour that plays a list of clips one after another through a single AudioSource on its
 * own GameObject. Create builds the object, and Setup must run next to add the AudioSource and the
 * random generator. AddNewAudioSource fills the list before any play call. Update counts down the
 * time left in the current clip while it plays and moves to the next track when that time runs
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.MusicAndSound
{
    public class Radio : MonoBehaviour
    {
        private System.Random m_Random;
        private AudioSource m_AudioSource;
        private List<AudioClip> m_AudioClips;
        /// <summary>
        /// Index into m_AudioClips of the track on the AudioSource, starting at 0.
        /// </summary>
        private int m_CurrentTrackIndex;
        /// <summary>
        /// Seconds left in the current track. Update only counts it down while the source is
        /// playing, so time spent paused is not used up, and at zero or below the next track
        /// starts.
        /// </summary>
        private float m_LengthOfCurrentTrack;
        private bool m_CheckForEndOfClip;

        private void Update()
        {
            if (m_CheckForEndOfClip && m_AudioSource.isPlaying)
            {
                m_LengthOfCurrentTrack -= Time.deltaTime;

                if (m_LengthOfCurrentTrack <= 0f)
                {
                    PlayNextTrack();
                }
            }
        }

        public void Setup()
        {
            m_Random = new System.Random();
            m_AudioSource = gameObject.AddComponent<AudioSource>();
        }

        public static Radio Create()
        {            
            return new GameObject() {name = "Radio"}.AddComponent<Radio>();
        }       

        /// <summary>
        /// Loads the clip with that name from Resources and appends it. Names already in the list
        /// and names that fail to load are skipped.
        /// </summary>
        public void AddNewAudioSource(string audioSourceName)
        {
            if (m_AudioClips == null)
            {
                m_AudioClips = new List<AudioClip>();
            }
            if (m_AudioClips.All(a => a.name != audioSourceName))
            {
                var loadedFile = Resources.Load<AudioClip>(audioSourceName);
                if (loadedFile != null)
                {
                    m_AudioClips.Add(loadedFile);
                }
            }
        }

        public void Play()
        {
            m_CurrentTrackIndex = 0;
            SelectCurrentTrackAndPlay();            
        }

        /// <summary>
        /// Chooses at random among every index except the current one: with 4 clips and current
        /// index 2, the candidates are 0, 1 and 3. With one clip the candidate list ends up empty,
        /// and that clip plays again.
        /// </summary>
        public void PlayRandom()
        {            
            if (m_AudioClips != null && m_AudioClips.Any())
            {
                List<int> remainingTracks = new List<int>();               

                for(int i = 0; i< m_AudioClips.Count; i++)
                {
                    remainingTracks.Add(i);
                }

                // Removes by value, which here equals the position because the list holds 0 to
                // Count-1.
                remainingTracks.Remove(m_CurrentTrackIndex);

                if (remainingTracks.Count > 0)
                {
                    m_CurrentTrackIndex = remainingTracks[m_Random.Next(0, remainingTracks.Count)];
                }
                SelectCurrentTrackAndPlay();
            }
        }

        /// <summary>
        /// Moves one step forward and wraps past the end, so 3 clips play in the order 0, 1, 2, 0.
        /// With one clip the index stays the same and that clip restarts.
        /// </summary>
        public void PlayNextTrack()
        {
            if (m_AudioClips != null)
            {
                if (m_AudioClips.Count > 1)
                {
                    m_CurrentTrackIndex++;
                    if (m_CurrentTrackIndex >= m_AudioClips.Count)
                    {
                        m_CurrentTrackIndex = 0;
                    }
                }
                SelectCurrentTrackAndPlay();
            }
        }

        public void Pause()
        {
            if (m_AudioSource.isPlaying)
            {
                m_AudioSource.Pause();
            }
        }

        public void Resume()
        {
            if (!m_AudioSource.isPlaying)
            {
                m_AudioSource.Play();
            }
        }

        public void ChangeVolume(float volumeLevel)
        {
            if (m_AudioSource != null)
            {
                m_AudioSource.volume = volumeLevel;
            }
        }

        public bool IsPlaying
        {
            get { return m_AudioSource != null && m_AudioSource.isPlaying; }
        }

        /// <summary>
        /// Sets the countdown to the full clip length each time a track starts, and that countdown
        /// is what ends the track in Update.
        /// </summary>
        private void SelectCurrentTrackAndPlay()
        {
            m_AudioSource.clip = m_AudioClips.ElementAt(m_CurrentTrackIndex);
            m_LengthOfCurrentTrack = m_AudioSource.clip.length;
            m_CheckForEndOfClip = true;            
            m_AudioSource.Play();
        }
    }
}
