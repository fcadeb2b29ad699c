/*
 * Static sound controller that builds its audio objects lazily on first use and keeps them in
 * static fields for the rest of the run. Looping main music comes from one AudioSource, a Radio
 * component plays a track list, and each one-shot effect gets its own cached AudioSource on one
 * shared GameObject. Clips are loaded by name through Resources and cached, so each name is read
 * once. The play calls and ChangeVolumeLevel copy Player.Current.GameVolume onto the sources,
 * which keeps them in step with the setting.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.MusicAndSound
{
    public static class MusicManager
    {
        /// <summary>
        /// Holds every one-shot AudioSource as a component, and is created when the first effect is
        /// needed.
        /// </summary>
        private static GameObject m_NonLoopingSoundEffectGameObject;
        private static AudioSource m_MainMusicAudioSource;
        /// <summary>
        /// One source per effect name, so playing a name again restarts that source rather than
        /// layering a second copy.
        /// </summary>
        private static Dictionary<string, AudioSource> m_AudioSources;
        private static Dictionary<string, AudioClip> m_AudioClips;
        private static Radio m_Radio;

        public static void PlayMainMusic()
        {
            // Unity's == also reports a destroyed component as null, so a source lost with its
            // GameObject is rebuilt here.
            if (m_MainMusicAudioSource == null)
            {
                var gameObject = new GameObject();
                m_MainMusicAudioSource = gameObject.AddComponent<AudioSource>();
                m_MainMusicAudioSource.clip = GetAudioClip("MainMusic");
                m_MainMusicAudioSource.loop = true;
            }
            // Runs before the music starts, and PlayRadio leaves the radio paused, so it stays
            // silent until ResumeRadio is called.
            PlayRadio();
            // Volume is read on every call, so a changed setting takes effect the next time the
            // music starts.
            m_MainMusicAudioSource.volume = Player.Current.GameVolume;
            m_MainMusicAudioSource.Play();
            PlayAmbientNoise();
        }

        public static void PlayRadio()
        {
            if (m_Radio == null)
            {
                m_Radio = Radio.Create();
                m_Radio.Setup();
                m_Radio.AddNewAudioSource("Mahogany_Marie_-_Kick_Back");
                m_Radio.AddNewAudioSource("Scott_Jacobs_-_01_-_This_Small_Town");
                m_Radio.AddNewAudioSource("Josh_Woodward_-_02_-_Im_Letting_Go");
                m_Radio.AddNewAudioSource("Juanitos_-_12_-_Del_Carnaval");
                m_Radio.AddNewAudioSource("Lorenzos_Music_-_01_-_You_Got_To_Feel_It_Tonight");
                m_Radio.AddNewAudioSource("Man_Bites_Dog_-_Whispers_In_My_Mind");
                m_Radio.AddNewAudioSource("Nangdo_-_Cry");
            }

            // PlayRandom picks a track other than the current one and starts it, and the Pause
            // right after leaves it cued but silent. With two or more tracks, each call therefore
            // changes the cued track.
            m_Radio.PlayRandom();
            m_Radio.Pause();
        }

        public static void ResumeRadio()
        {
            // ResumeRadio and PauseRadio do nothing before PlayRadio has created the radio.
            if(m_Radio != null)
            {
                m_Radio.Resume();
            }
        }

        public static void PauseRadio()
        {
            if (m_Radio != null)
            {
                m_Radio.Pause();
            }
        }

        public static void PlayMenuSwoop()
        {
            PlayNonLoopingSoundEffect("MenuSwoop");
        }

        public static void PlayButtonClickedSound()
        {
            PlayNonLoopingSoundEffect("ButtonClick");
        }

        public static void PlayLevelCompleteSound()
        {
            PlayNonLoopingSoundEffect("LevelComplete");
        }

        public static void PlayPurchaseCompleteSound()
        {
            PlayNonLoopingSoundEffect("Purchased");
        }

        public static void PlayCarCrashSound()
        {
            PlayNonLoopingSoundEffect("CarCrash");
        }

        public static void PlayLevelUpSound()
        {
            PlayNonLoopingSoundEffect("LevelUp");
        }

        public static void PlayCoinCollectSound()
        {
            PlayNonLoopingSoundEffect("CoinCollect");
        }
        public static void PlayTickTockSound()
        {
            PlayNonLoopingSoundEffect("TickTock");
        }

        /// <summary>
        /// Looks up or creates the cached source for audioName, then sets its volume and plays it.
        /// </summary>
        private static void PlayNonLoopingSoundEffect(string audioName)
        {
            if (m_AudioSources == null)
            {
                m_AudioSources = new Dictionary<string, AudioSource>();
            }

            AudioSource source;
            if (m_AudioSources.ContainsKey(audioName))
            {                
                source = m_AudioSources[audioName];
                // A cached entry can read null after Unity destroys the component, for example
                // along with its GameObject. The key already exists, so the entry is replaced in
                // place rather than added again.
                if (source == null)
                {
                    source = CreateNonLoopingSource(audioName);
                    m_AudioSources[audioName] = source;
                }
            }
            else
            {
                source = CreateNonLoopingSource(audioName);
                m_AudioSources.Add(audioName, source);
            }

            source.volume = Player.Current.GameVolume;
            source.Play();
        }

        /// <summary>
        /// Returns the cached clip for clipName and loads it from a Resources folder on the first
        /// request.
        /// </summary>
        public static AudioClip GetAudioClip(string clipName)
        {
            if (m_AudioClips == null)
            {
                m_AudioClips = new Dictionary<string, AudioClip>();   
            }

            AudioClip clip;
            if (m_AudioClips.ContainsKey(clipName))
            {
                clip = m_AudioClips[clipName];
            }
            else
            {
                // A name that fails to load gives null, and that null is cached, so later calls
                // return null without trying again.
                clip = Resources.Load<AudioClip>(clipName);
                m_AudioClips.Add(clipName, clip);
            }
            return clip;
        }

        /// <summary>
        /// Adds a new non-looping AudioSource to the shared effects GameObject, first creating and
        /// naming that object if it is missing or destroyed.
        /// </summary>
        private static AudioSource CreateNonLoopingSource(string audioClipName)
        {
            if (m_NonLoopingSoundEffectGameObject == null)
            {
                m_NonLoopingSoundEffectGameObject = new GameObject();
                m_NonLoopingSoundEffectGameObject.name = "NonLoopingSoundEffectsGameObject";
            }
            var newSource = m_NonLoopingSoundEffectGameObject.AddComponent<AudioSource>();
            newSource.clip = GetAudioClip(audioClipName);
            newSource.loop = false;
            newSource.volume = Player.Current.GameVolume;
            return newSource;
        }

        internal static void PauseMenuMusic()
        {
            if (m_MainMusicAudioSource != null)
            {
                m_MainMusicAudioSource.Pause();
                // Also refreshes the volume, so the paused source holds the current setting.
                m_MainMusicAudioSource.volume = Player.Current.GameVolume;
            }
        }

        /// <summary>
        /// Pushes the current GameVolume to the main music, the radio and the environment sounds,
        /// and skips any source not yet created. One-shot effects pick up the value the next time
        /// they play.
        /// </summary>
        public static void ChangeVolumeLevel()
        {
            if (m_MainMusicAudioSource)
            {
                m_MainMusicAudioSource.volume = Player.Current.GameVolume;                                               
            }
            if(m_Radio != null)
            {
                m_Radio.ChangeVolume(Player.Current.GameVolume);
            }

            PlayAmbientNoise();
        }

        /// <summary>
        /// Scales the environment sounds down from the game volume: with GameVolume 0.6, weather
        /// gets 0.3 and ambient gets 0.1. Does nothing when no EnviroSky instance exists.
        /// </summary>
        private static void PlayAmbientNoise()
        {
            if (EnviroSky.instance != null)
            {
                EnviroSky.instance.Audio.weatherSFXVolume = Player.Current.GameVolume / 2f;
                EnviroSky.instance.Audio.ambientSFXVolume = Player.Current.GameVolume / 6f;
            }
        }

    }
}
