/*
 * Drives one train unit along spline tracks and runs its stop cycle at stations.
 * ApproachingStation stores the station and slows to speed 2. ReachedStation stops the train,
 * opens the carriage doors and starts a boarding timer with interval 10; when that fires, the
 * doors close and a timer with interval 2 leads to LeavingStation, which restarts at speed 2, and
 * LeftStation then runs at speed 5 and forgets the station. Each step acts only if the station
 * IsOpen, and speed changes cascade to the linked Carriage, which CloseUpTrains keeps a set
 * distance behind.
 */
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Trains.Signals;
using Assets.Trains.Stations;
using Assets.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;

namespace Assets.Trains
{
    public class Train : MonoBehaviour
    {

        #region Properties
        public splineMove Track1;
        public splineMove Track2;
        public splineMove Track3;
        public Animator Animator;
        /// <summary>
        /// Linked car behind this one. Speed, the next-path choice and the in-station state are
        /// pushed to it, and CloseUpTrains and AnimateDoors require it.
        /// </summary>
        public Train Carriage;
        /// <summary>
        /// Branch chosen by the car ahead. When set, it overrides both signal points and the
        /// default branch in SwitchToTrack.
        /// </summary>
        public string NextPathToMoveTo;
        /// <summary>
        /// Holds the non-null tracks in the order Track1, Track2, Track3; the enabled one is the
        /// spline currently moving the train.
        /// </summary>
        public List<splineMove> SplineMoves;
        private UnityTimer m_GetInTrainTimer;
        private UnityTimer m_TrainLeavingStationTimer;
        /// <summary>
        /// Platform side this train stops at. It decides which doors open and lets TrainStation
        /// match the train to the character's side.
        /// </summary>
        public SideOfStation SideOfStation;
        private TrainStation m_CurrentStation;
        /// <summary>
        /// Two sources let the engine idle-to-moving clip overlap the movement or door clip.
        /// </summary>
        private AudioSource m_AudioSource;
        private AudioSource m_EngineAudioSource;
        #endregion
        #region Methods
        // Use this for initialization
        private void Start()
        {
            SplineMoves = new List<splineMove>();
            if (Track1 != null)
            {
                SplineMoves.Add(Track1);
            }

            if (Track2 != null)
            {
                SplineMoves.Add(Track2);
            }

            if (Track3 != null)
            {
                SplineMoves.Add(Track3);
            }

            //Create Timers
            m_GetInTrainTimer = ScriptableObject.CreateInstance<UnityTimer>();
            // Not auto-reset: ReachedStation calls Begin at each stop, and this timer's handler
            // starts the leaving timer.
            m_GetInTrainTimer.AutoReset = false;
            m_GetInTrainTimer.SetInterval(10);
            m_GetInTrainTimer.Elapsed += GetInTrainTimerElapsed;


            //Create Timers
            m_TrainLeavingStationTimer = ScriptableObject.CreateInstance<UnityTimer>();
            m_TrainLeavingStationTimer.AutoReset = false;
            m_TrainLeavingStationTimer.SetInterval(2);
            m_TrainLeavingStationTimer.Elapsed += TrainLeavingStationTimerElapsed;

            
            m_AudioSource = CreateAudioSource();
            m_EngineAudioSource = CreateAudioSource();


            TrainStationManager.Current.AddTrain(this);
        }

        AudioSource CreateAudioSource()
        {
            var audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.minDistance = 1.0f;
            audioSource.maxDistance = 10f;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.spatialBlend = 1.0f;
            audioSource.volume = Player.Current.GameVolume;

            return audioSource;
        }

        // Update is called once per frame
        private void Update()
        {
            // UnityTimer is ticked by hand here, so both timers advance, and their Elapsed
            // handlers run, only while this component updates.
            if (m_GetInTrainTimer != null)
            {
                m_GetInTrainTimer.Update();
            }

            if (m_TrainLeavingStationTimer != null)
            {
                m_TrainLeavingStationTimer.Update();
            }


        }

        /// <summary>
        /// Fired by the leaving timer; it needs m_CurrentStation set by ApproachingStation. Only a
        /// stopped train accelerates and confirms the boarding, but in every case the car is
        /// removed from the station's list.
        /// </summary>
        public void LeavingStation()
        {
            //Move the rest of the train out of the station
            if (m_CurrentStation.IsOpen)
            {
                if (GetSpeed() == 0)
                {
                    PlayAcceleratingSound();
                    SetSpeed(2);
                    RoadManager.Character.ConfirmPlayerGotOnTrainAtStation();
                }
                m_CurrentStation.RemoveTrainCarrageFromStation(this);
            }
        }

        public GameObject Model => gameObject;

        /// <summary>
        /// Runs at speed 5 with a looping moving sound and tightens the carriage gap to 0.473. It
        /// clears the station even when the station was closed.
        /// </summary>
        public void LeftStation()
        {

            if (m_CurrentStation.IsOpen)
            {
                PlayMovingSound();
                SetSpeed(5);
                CloseUpTrains(0.473f);
            }
            m_CurrentStation = null;

        }


        /// <summary>
        /// Registers this car with the station, stops it and its carriage, opens the doors, marks
        /// both cars as in the station and starts the boarding timer.
        /// </summary>
        public void ReachedStation()
        {
            if(m_CurrentStation.IsOpen)
            {
                m_CurrentStation.AddTrainCarrageToStation(this);
                SetSpeed(0);
                CloseUpTrains(0.439f);
                SetIsInStation(true);
                AnimateDoors(true);
                m_GetInTrainTimer.Begin();
                PlayEngineIdleAndStart();
            }
           
        }

        /// <summary>
        /// Stores the station for the later stop steps even when the station is closed. If the
        /// character has chosen this train's carriage, the station also becomes the character's
        /// selected station.
        /// </summary>
        public void ApproachingStation(TrainStation station)
        {
            m_CurrentStation = station;

            if (m_CurrentStation.IsOpen)
            {
                if (Carriage != null && RoadManager.Character.SelectedTrain == Carriage)
                {
                    RoadManager.Character.SetSelectedTrainStation(station);
                }

                PlaySlowingSound();
                SetSpeed(2);
                CloseUpTrains(0.452f);
            }
            
        }

        public bool IsInStation { get; private set; }

      

      

        /// <summary>
        /// Reads the first enabled spline mover, so at least one track must be enabled.
        /// </summary>
        public float GetSpeed()
        {
            return SplineMoves.FirstOrDefault(s => s.enabled).speed;
        }

        /// <summary>
        /// Changes every track, enabled or not, and then recurses down the Carriage chain, so one
        /// call sets the whole train.
        /// </summary>
        public void SetSpeed(float speed)
        {

            foreach (var track in SplineMoves)
            {
                track.ChangeSpeed(speed);
            }
            if (Carriage != null)
            {
                Carriage.SetSpeed(speed);
            }
            
        }

        /// <summary>
        /// Point 1.1 units ahead along the train's facing, at a fixed height of 0.125. A train at
        /// (10, 0.5, 4) facing +X gives (11.1, 0.125, 4).
        /// </summary>
        public Vector3 Embarkinglocation
        {
            get
            {
                var forward = gameObject.transform.forward.normalized;
                var nextToTrain = gameObject.transform.position + forward * 1.1f;
                return new Vector3(nextToTrain.x, 0.125f, nextToTrain.z);
            }
        }


        /// <summary>
        /// Returns the selected branch of the first signal point whose StartingTrackName equals the
        /// current track, or an empty string when none matches.
        /// </summary>
        string CheckForSignalPointPaths(string currentTrack)
        {
            //check if there is are signals
            var signalPoint = TrainStationManager.Current.SignalPoints.FirstOrDefault(s => s.StartingTrackName == currentTrack);
            if (signalPoint != null)
            {
                return signalPoint.TrackToFollow;
            }

            return string.Empty;
        }

        /// <summary>
        /// trackNames is comma-separated, with the current track first and the default next track
        /// second, e.g. "Train1,Train2". The order of priority is NextPathToMoveTo from the car
        /// ahead, then a matching signal point, then the second name. With a signal point on Train1
        /// set to Train3, the lead car picks Train3, hands it to its carriage, disables Track1 and
        /// drives Track3 at speed 5 on the Train3 path.
        /// </summary>
        public void SwitchToTrack(string trackNames)
        {
            var tracks = trackNames.Split(',');
            string currentTrack = tracks[0];
            var trackToFollow = CheckForSignalPointPaths(currentTrack);
            string trackName;
            if (!string.IsNullOrEmpty(NextPathToMoveTo))
            {
                trackName = NextPathToMoveTo;
            }
            else
            {
                
                if (!string.IsNullOrEmpty(trackToFollow))
                {
                    trackName = trackToFollow;
                }
                else
                {
                    trackName = tracks[1];
                }

                if (Carriage != null)
                {
                    Carriage.NextPathToMoveTo = trackName;
                }
            }


            // Only these four moves are handled; any other pair leaves the splines unchanged.
            if (currentTrack == "Train1" && trackName == "Train2")
            {
                Track1.enabled = false;
                Track2.enabled = true;
                Track2.speed = 5;
                Track2.SetPath(WaypointManager.Paths[trackName]);
            }

            if (currentTrack == "Train1" && trackName == "Train3")
            {
                Track1.enabled = false;
                Track3.enabled = true;
                Track3.speed = 5;
                Track3.SetPath(WaypointManager.Paths[trackName]);
            }

            if (currentTrack == "Train2" && trackName == "Train1")
            {
                Track2.enabled = false;
                Track1.enabled = true;
                Track1.speed = 5;
                Track1.SetPath(WaypointManager.Paths[trackName]);
            }

            if (currentTrack == "Train3" && trackName == "Train1")
            {
                Track3.enabled = false;
                Track1.enabled = true;
                Track1.speed = 5;
                Track1.SetPath(WaypointManager.Paths[trackName]);
            }

            

        }


        /// <summary>
        /// Sets the carriage's tween position to this car's position minus the distance. With the
        /// lead at 12.0 and a distance of 0.439, the carriage moves to 11.561. Both units need an
        /// enabled track.
        /// </summary>
        public void CloseUpTrains(float distance)
        {

            var mainTrain = SplineMoves.FirstOrDefault(s => s.enabled);

            var carraigeTrain = Carriage.SplineMoves.FirstOrDefault(s => s.enabled);

            var mainFullPosition = mainTrain.tween.fullPosition;
            var updatedPosition = mainFullPosition - distance;
            carraigeTrain.tween.fullPosition = updatedPosition;
        }

        private void SetIsInStation(bool isInStation)
        {
            IsInStation = isInStation;

            if (Carriage != null)
            {
                Carriage.IsInStation = isInStation;
            }
        }

        /// <summary>
        /// Inner-side trains open the carriage's right doors and all others the left. The door
        /// sound also plays when the doors close.
        /// </summary>
        void AnimateDoors(bool isOpen)
        {
            if (SideOfStation == SideOfStation.Inner)
            {
                PlayDoorOpeningSound();
                Carriage.Animator.SetBool("RightOpen", isOpen);
            }
            else
            {
                PlayDoorOpeningSound();
                Carriage.Animator.SetBool("LeftOpen", isOpen);
            }
        }


        private void TrainLeavingStationTimerElapsed(object sender, EventArgs e)
        {
            LeavingStation();
        }

        /// <summary>
        /// End of boarding: the doors close and IsInStation clears before the leaving timer starts.
        /// </summary>
        private void GetInTrainTimerElapsed(object sender, EventArgs e)
        {
            AnimateDoors(false);
            SetIsInStation(false);

            m_TrainLeavingStationTimer.Begin();
        }


        /// <summary>
        /// The timers are ScriptableObjects made with CreateInstance, so they are destroyed here
        /// along with the model.
        /// </summary>
        public void CleanUp()
        {
            if (Model != null)
            {
                Destroy(Model);
            }

            Destroy(m_GetInTrainTimer);
            Destroy(m_TrainLeavingStationTimer);
        }

        void PlayDoorOpeningSound()
        {
            m_AudioSource.clip = MusicManager.GetAudioClip("TrainDoorOpening");
            m_AudioSource.loop = false;
            PlayAudioSource();
        }

        void PlayAcceleratingSound()
        {
            m_AudioSource.clip = MusicManager.GetAudioClip("TrainMoving2");
            m_AudioSource.loop = false;
            PlayAudioSource();
        }


        void PlaySlowingSound()
        {
            m_AudioSource.clip = MusicManager.GetAudioClip("TrainMoving2");
            m_AudioSource.loop = false;
            PlayAudioSource();
        }


        void PlayMovingSound()
        {
            m_AudioSource.clip = MusicManager.GetAudioClip("TrainMoving5");
            m_AudioSource.loop = true;
            PlayAudioSource();
        }

        void PlayEngineIdleAndStart()
        {
            m_EngineAudioSource.clip = MusicManager.GetAudioClip("TrainIdleToMoving");
            m_EngineAudioSource.loop = false;
            PlayEngineAudioSource();
        }

        public void ResumeAudioSource()
        {
            PlayAudioSource();
            PlayEngineAudioSource();
        }
        
        /// <summary>
        /// Volume is reread from the player's setting at each play, so a changed setting applies to
        /// the next clip.
        /// </summary>
        void PlayAudioSource()
        {
            m_AudioSource.volume = Player.Current.GameVolume;
            m_AudioSource.Play();
        }
        void PlayEngineAudioSource()
        {
            m_EngineAudioSource.volume = Player.Current.GameVolume;
            m_EngineAudioSource.Play();
        }

        public void PauseAudioSource()
        {
            m_AudioSource.Pause();
            m_EngineAudioSource.Pause();
        }

        #endregion        
    }
}
