/*
 * Drives one car model along waypoint lists taken from road-segment courses, moving it a fixed
 * step per axis on each Update call. Update sets speed from boost and overtake state, moves toward
 * m_NextLocation, and calls SetNextWayPoint on arrival, which either advances the index or picks
 * the next segment's course from the player's choice, the car's own choice or a random pick.
 * Overtaking, U-turns and side placement rebuild the course by inserting a sideways lane-change
 * point. The car stays listed in its current segment's Cars, which the proximity checks of every
 * car read. Initilize must run before anything else, since it creates the audio, outline and GPS
 * components the other methods use.
 */
using cakeslice;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Holds the model and its components, the course being followed, movement and sound state,
    /// patience and player-interaction flags. Listeners registered through the notifier base are
    /// told about selection, chosen turns, turnarounds, overtakes and the player being kicked out.
    /// </summary>
    public class Car : ObserverPattern.NotifierBase
    {
        /// <summary>
        /// Lateral distance between the two lanes. It is the offset for lane-change waypoints and
        /// also the exact separation, rounded to MovePrecision places, that IsCarOnOtherSideOfRoad
        /// looks for.
        /// </summary>
        private const float WidthOfCarrigeWay = 0.3f;

        /// <summary>
        /// Per-axis distance moved on each Update call while boosting or overtaking, roughly 3.8
        /// times NormalSpeed.
        /// </summary>
        private const float OvertakingSpeed = 0.05f;

        /// <summary>
        /// Per-axis step on each Update call in normal driving. MoveCar does not scale it by
        /// Time.deltaTime, so distance covered per second follows the frame rate.
        /// </summary>
        private const float NormalSpeed = 0.013f;

        /// <summary>
        /// Car length in world units. U-turn and stop-overtaking checks use it as the lookahead,
        /// and CanBoost uses twice this value, 1.2.
        /// </summary>
        public float Length = 0.6f;

        /// <summary>
        /// Decimal places used when comparing axis positions; with 2, a position of 1.004 and a
        /// target of 1.0 both round to 1.00 and count as equal.
        /// </summary>
        private const int MovePrecision = 2;

        private GameObject m_Model;

        private GameObject m_Boosters;

        private Outline m_Outline;

        /// <summary>
        /// Kept so ResetBackToStartingPosition can put the car back on the segment it was given in
        /// Initilize.
        /// </summary>
        private RoadSegments.RoadSegment m_StartingRoadSegment;

        /// <summary>
        /// Backing field; assign through CurrentRoadSegment so the car moves between the segments'
        /// Cars lists.
        /// </summary>
        private RoadSegments.RoadSegment m_CurrentRoadSegment;

        /// <summary>
        /// Segment the current course leads into; its Cars are included in lookahead and other-lane
        /// checks.
        /// </summary>
        private RoadSegments.RoadSegment m_DestinationRoadSegment;

        private Characters.Personality m_Personality;

        /// <summary>
        /// Queued by ForceCarToStopOvertaking; Update runs it once the car has moved past waypoint
        /// 0, the inserted lane-change point, and then clears it so it runs once.
        /// </summary>
        private Action m_ActionWhenStoppingOvertaking;

        /// <summary>
        /// Course being driven; m_WayPointIndex indexes its WayPoints.
        /// </summary>
        private RoadSegments.CourseInformation m_CurrentInformation;

        /// <summary>
        /// Waypoint the car is heading to. Update compares its x and z exactly with the model
        /// position to detect arrival, which works because MoveCar snaps each axis onto it.
        /// </summary>
        private Vector3 m_NextLocation;

        private Quaternion m_LookQuaternion;

        private RoadSegments.GpsCalculator m_GpsCalculator;

        private AudioSource m_AudioSource;

        private GameObject m_FlameTrail1;

        private GameObject m_FlameTrail2;

        private Renderer m_BoosterRender;

        /// <summary>
        /// m_CarMovement is the current state and m_PreviousCarMovement the last one; SetCarSound
        /// compares them so each clip starts on a change of state rather than every frame.
        /// </summary>
        private CarMovement m_CarMovement;

        private CarMovement m_PreviousCarMovement;

        /// <summary>
        /// Turn the player picked for the next traffic-flow segment, None when there is none; it
        /// takes precedence over the car's own choice.
        /// </summary>
        private RoadSegments.Direction m_PlayersChosenDirection;

        /// <summary>
        /// Turn the car picked at random for the next traffic-flow segment; cleared once used and
        /// on a turnaround.
        /// </summary>
        private RoadSegments.Direction m_CarsChosenDirection;

        private CarType m_CarType;

        /// <summary>
        /// Index of m_NextLocation in the course's WayPoints; reset to 0 whenever a course is set
        /// or rebuilt.
        /// </summary>
        private int m_WayPointIndex;

        /// <summary>
        /// Time.time when Boost was called; Update ends the boost once more than 3 seconds have
        /// passed.
        /// </summary>
        private float m_BoostStartTime;

        /// <summary>
        /// Step currently applied per axis; Update recomputes it on every call from the boost and
        /// overtake flags.
        /// </summary>
        private float m_MoveSpeed;

        /// <summary>
        /// Starts at 1000; drained while the player rides this car, refilled by 0.5 per moving
        /// frame otherwise and capped at 1000.
        /// </summary>
        private float m_PatienceLevel;

        private bool m_IsSelected;

        private bool m_IsBoosting;

        /// <summary>
        /// Set by StopCarSoPlayerCanInteract; Update returns at once while it is true, so there is
        /// no movement, sound change or rotation.
        /// </summary>
        private bool m_HasCarBeenStopped;

        /// <summary>
        /// True from ForceCarToStopOvertaking until the car enters its next segment course; keeps
        /// the fast rotation rate meanwhile.
        /// </summary>
        private bool m_IsStoppingOvertaking;

        /// <summary>
        /// While true SetCarSound does nothing, so movement changes do not restart audio paused by
        /// PauseSound.
        /// </summary>
        private bool m_IsSoundPaused;

        /// <summary>
        /// Stops the patience check from starting a second ejection while one is pending, including
        /// one deferred until overtaking ends.
        /// </summary>
        private bool m_HasPatienceReachedZero;

        /// <summary>
        /// True from a successful TurnAround until the car reaches the last stretch of the U-turn
        /// course; blocks further U-turns and, through CanUTurn, overtakes.
        /// </summary>
        private bool m_IsUTurning;

        private Animator m_Animator;

        /// <summary>
        /// While true the car moves at OvertakingSpeed and is treated as facing opposite Direction
        /// in the car-in-front checks.
        /// </summary>
        public bool IsOvertaking;

        /// <summary>
        /// Filled only by SetNextTrafficFlowDirections, and only for the selected car.
        /// </summary>
        private IEnumerable<RoadSegments.Direction> m_NextTrafficFlowDirections;

        #region Properties

        public CarType CarType
        {
            get
            {
                return m_CarType;
            }
        }

        public Transform ModelTransform
        {
            get
            {
                return m_Model.transform;
            }
        }

        public RoadSegments.GpsCalculator GpsHelper
        {
            get
            {
                return m_GpsCalculator;
            }
        }

        public Renderer CarRenderer { get; private set; }

        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                // Any case other than being selected outside the start and character-select menus
                // removes the outline, so deselection and being in a menu both clear it.
                m_IsSelected = value;

                if (IsSelected == true &&
                    RoadSegments.RoadManager.IsAtStartMenu == false &&
                    RoadSegments.RoadManager.IsAtCharacterSelectMenu == false)
                {
                    if (Camera.MobileCamera.Current.OutlineEffect != null)
                    {
                        Camera.MobileCamera.Current.OutlineEffect.AddOutline(m_Outline);
                    }
                }
                else
                {
                    if (Camera.MobileCamera.Current.OutlineEffect != null)
                    {
                        Camera.MobileCamera.Current.OutlineEffect.RemoveOutline(m_Outline);
                    }
                }

                // Only selection notifies; deselecting is silent.
                if (IsSelected == true)
                {
                    NotifyListeners(ObserverPattern.NotificationAction.CarSelected);
                }
            }
        }

        public Characters.Personality Personality
        {
            get
            {
                return m_Personality;
            }
        }

        public Vector3 Position
        {
            get
            {
                // Returns the origin before Initilize or once the model has been destroyed, so
                // proximity checks get a value rather than an exception.
                if (m_Model == null)
                {
                    return Vector3.zero;
                }

                return m_Model.transform.position;
            }
        }

        public RoadSegments.Direction DestinationDirection
        {
            get
            {
                // None until SetStartingRoadSegment has set a course.
                if (m_CurrentInformation == null)
                {
                    return RoadSegments.Direction.None;
                }

                return m_CurrentInformation.DesinationDirection;
            }
        }

        /// <summary>
        /// Heading the car had when it entered its current segment, taken from the course's
        /// CurrentDirection and replaced on a turnaround; safe-turn and GPS calculations measure
        /// from it.
        /// </summary>
        public RoadSegments.Direction DirectionEnteringSegment { get; private set; }

        public RoadSegments.Direction CarsChosenDirection
        {
            get
            {
                return m_CarsChosenDirection;
            }
        }

        public RoadSegments.Direction PlayersChosenDirection
        {
            get
            {
                return m_PlayersChosenDirection;
            }
        }

        public RoadSegments.Direction DirectionCarWillBeTurning
        {
            get
            {
                // The player's choice wins: player Left and car Right gives Left; with no player
                // choice the car's own one, possibly None, is returned.
                if (m_PlayersChosenDirection != RoadSegments.Direction.None)
                {
                    return m_PlayersChosenDirection;
                }

                return m_CarsChosenDirection;
            }
        }

        public GameObject CarGameObject
        {
            get
            {
                return m_Model;
            }
        }

        public CarMovement CarMovement
        {
            get
            {
                return m_CarMovement;
            }
        }

        public float RemainingPatience
        {
            get
            {
                return m_PatienceLevel;
            }
        }

        public IEnumerable<RoadSegments.Direction> NextTrafficFlowDirections
        {
            get
            {
                // Created lazily so callers never get null; it stays empty until
                // SetNextTrafficFlowDirections fills it.
                if (m_NextTrafficFlowDirections == null)
                {
                    m_NextTrafficFlowDirections = new List<RoadSegments.Direction>();
                }

                return m_NextTrafficFlowDirections;
            }
        }

        public RoadSegments.RoadSegment CurrentRoadSegment
        {
            get
            {
                return m_CurrentRoadSegment;
            }
            private set
            {
                // The old segment must not be null here; SetStartingRoadSegment seeds the field
                // before its first assignment.
                m_CurrentRoadSegment.Cars.Remove(this);

                m_CurrentRoadSegment = value;

                m_CurrentRoadSegment.Cars.Add(this);
            }
        }

        public RoadSegments.RoadSegment DestinationRoadSegment
        {
            get
            {
                return m_DestinationRoadSegment;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Order matters: the AudioSource, Outline and GpsCalculator are added before
        /// SetStartingRoadSegment, which reads the AudioSource and positions the model, and a
        /// random personality is then set, refilling patience to 1000.
        /// </summary>
        public void Initilize(GameObject model, RoadSegments.RoadSegment startingSegment, GameObject booster, CarType carType, GameObject flameTrail1, GameObject flameTrail2)
        {
            m_Model = model;
            CarRenderer = model.GetComponent<Renderer>();
            m_Boosters = booster;
            m_BoosterRender = booster.GetComponent<Renderer>();
            m_Animator = model.GetComponent<Animator>();

            m_FlameTrail1 = flameTrail1;
            m_FlameTrail1.SetActive(false);
            m_FlameTrail2 = flameTrail2;
            m_FlameTrail2.SetActive(false);

            m_AudioSource = m_Model.gameObject.AddComponent<AudioSource>();
            m_Outline = m_Model.gameObject.AddComponent<Outline>();
            m_Outline.SetUp(CarRenderer);

            m_CarType = carType;

            // Added to the model, so destroying the model in CleanUp removes it as well.
            m_GpsCalculator = m_Model.AddComponent<RoadSegments.GpsCalculator>();

            SetStartingRoadSegment(startingSegment);

            SetPersonality();

            //Sets car position a little above the ground to that none of the Y axis models are clipping the ground
            Vector3  pos= m_Model.transform.position;
            // Runs after SetStartingRoadSegment has moved the model to its first waypoint, so only
            // that waypoint's height is replaced; arrival checks compare x and z only and are
            // unaffected.
            pos.y = 0.01f;
            m_Model.transform.position = pos;
        }




        /// <summary>
        /// Puts the car stationary with the idle sound, on the given segment, heading along the
        /// first starting direction, on a random course out of it and standing on that course's
        /// first waypoint. It throws InvalidOperationException when the segment offers no starting
        /// direction or no course, and clears the stopped, U-turn and player-choice state;
        /// IsOvertaking is passed through as it stands.
        /// </summary>
        private void SetStartingRoadSegment(RoadSegments.RoadSegment startingSegment)
        {
            // Both set to Stationary so SetCarSound sees no change of state straight after a
            // reset.
            m_CarMovement = CarMovement.Stationary;
            m_PreviousCarMovement = CarMovement.Stationary;

            m_CarsChosenDirection = RoadSegments.Direction.None;
            SetStandardSoundProperties();
            PlayStationarySound();

            m_StartingRoadSegment = startingSegment;
            // The backing field is set first only on the first call from Initilize, so the
            // CurrentRoadSegment setter, which dereferences the old value, has a segment to remove
            // this car from. On a reset the car is taken off the segment it was last on.
            if (m_CurrentRoadSegment == null)
            {
                m_CurrentRoadSegment = startingSegment;
            }
            
            CurrentRoadSegment = startingSegment;

            IEnumerable<RoadSegments.Direction> possibleDirections = startingSegment.GetStartingDirections();

            if (possibleDirections == null || !possibleDirections.Any())
            {
                throw new InvalidOperationException("No possible starting directions were found for this road section");
            }

            // Only the first starting direction is used.
            Direction = possibleDirections.FirstOrDefault();

            List<RoadSegments.CourseInformation> possibleCourses = startingSegment.GetPossibleDirections(Direction,IsOvertaking);

            if (possibleCourses == null || possibleCourses.Count == 0)
            {
                throw new InvalidOperationException("No directions were found for this road section");
            }

            // Next(0, n) returns 0 to n-1, so with 3 courses each index 0, 1 or 2 may be picked.
            RoadSegments.CourseInformation course = possibleCourses[RoadSegments.RoadManager.Random.Next(0, possibleCourses.Count)];

            // The model now sits on the waypoint SetDirection stores as m_NextLocation, so the
            // first Update detects arrival and moves on to waypoint 1.
            m_Model.transform.position = course.WayPoints.FirstOrDefault();

            SetDirection(course);

            m_MoveSpeed = NormalSpeed;

            m_HasCarBeenStopped = false;

            m_IsUTurning = false;

            DeselectChosenDirection();
        }        
        /// <summary>
        /// Patience is refilled before the segment reset, which does not touch it.
        /// </summary>
        public void ResetBackToStartingPosition()
        {
            ResetPatienceLevel();
            SetStartingRoadSegment(m_StartingRoadSegment);
        }

        /// <summary>
        /// Replaces the random personality with fixed attribute values and refills patience.
        /// </summary>
        public void SetPersonalityLevels(int charisma, int communication, int hygiene, int spontaneity)
        {
            m_Personality = new Characters.Personality();

            m_Personality.SetAttributes(charisma, hygiene, communication, spontaneity);

            ResetPatienceLevel();
        }

        private void SetPersonality()
        {
            m_Personality = new Characters.Personality();

            m_Personality.SetRandomAttributes();

            ResetPatienceLevel();
        }

        /// <summary>
        /// 1000 is also the cap UpdatePatience refills up to.
        /// </summary>
        private void ResetPatienceLevel()
        {
            m_PatienceLevel = 1000;
        }

        internal void UserToggledDirectionButton()
        {
            NotifyListeners(ObserverPattern.NotificationAction.UserHasToggledDirectionButton);
        }

        /// <summary>
        /// Destroys the model together with the components Initilize added to it, then drops every
        /// registered listener.
        /// </summary>
        public void CleanUp()
        {
            if (m_Model != null)
            {
                GameObject.Destroy(m_Model);
            }

            ClearNofierList();
        }

        /// <summary>
        /// Clips start only when m_CarMovement differs from m_PreviousCarMovement; each Play method
        /// records the state it played, so the same change does not restart its clip on the next
        /// frame. A drop from Speeding back to Accelerating switches to the moving loop instead of
        /// the accelerate clip.
        /// </summary>
        private void SetCarSound()
        {
            if (m_IsSoundPaused == true)
            {
                return;
            }

            if (m_CarMovement == CarMovement.Stationary && m_PreviousCarMovement != CarMovement.Stationary)
            {
                PlayStationarySound();
            }

            if (m_CarMovement == CarMovement.Accelerating && m_PreviousCarMovement != CarMovement.Accelerating && m_PreviousCarMovement != CarMovement.Speeding)
            {
                PlayAccelratingSound();
            }

            if (m_CarMovement == CarMovement.Speeding && m_PreviousCarMovement != CarMovement.Speeding)
            {
                PlaySpeedingSound();
            }

            if (m_CarMovement == CarMovement.Accelerating && m_PreviousCarMovement == CarMovement.Speeding)
            {
                PlayMovingSound();
            }

            // Any clip that has ended, such as a one-shot door or accelerate clip, is replaced by
            // the looping moving sound.
            if (m_AudioSource.isPlaying == false)
            {
                PlayMovingSound();
            }
        }
        /// <summary>
        /// The flag keeps SetCarSound from restarting the source until PlaySound(float) clears it.
        /// </summary>
        public void PauseSound()
        {
            m_IsSoundPaused = true;
            m_AudioSource.Pause();
        }

        public void PlaySound(float volume)
        {
            m_IsSoundPaused = false;
            m_AudioSource.volume = volume;
            PlaySound();
        }

        #region Sounds
        /// <summary>
        /// Uses the AudioSource added in Initilize: fully 3D, full volume within 1 unit, falling
        /// linearly to silence at 8 units, with volume reset to the player's game volume on every
        /// reset.
        /// </summary>
        private void SetStandardSoundProperties()
        {
            m_AudioSource = m_Model.GetComponent<AudioSource>();
            m_AudioSource.playOnAwake = false;
            m_AudioSource.minDistance = 1f;
            m_AudioSource.maxDistance = 8f;
            m_AudioSource.rolloffMode = AudioRolloffMode.Linear;
            m_AudioSource.spatialBlend = 1;
            m_AudioSource.volume = Player.Current.GameVolume;
        }

        /// <summary>
        /// Records Stationary itself so SetCarSound does not start the idle loop again on the
        /// following frames.
        /// </summary>
        private void PlayStationarySound()
        {
            m_PreviousCarMovement = CarMovement.Stationary;
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("CarIdle");
            m_AudioSource.loop = true;

            PlaySound();
        }

        private void PlayAccelratingSound()
        {
            m_PreviousCarMovement = CarMovement.Accelerating;
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("Accelerate");
            m_AudioSource.loop = false;

            PlaySound();
        }

        private void PlayMovingSound()
        {
            m_PreviousCarMovement = CarMovement.Moving;
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("Moving");
            m_AudioSource.loop = true;

            PlaySound();
        }

        /// <summary>
        /// Door clips leave m_PreviousCarMovement untouched; being one-shot, once one ends the
        /// isPlaying check in SetCarSound swaps in the moving loop on the next Update that is not
        /// skipped.
        /// </summary>
        public void PlayCarDoorOpeningSound()
        {
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("CarDoorOpened");
            m_AudioSource.loop = false;

            PlaySound();
        }

        public void PlayCarDoorClosingSound()
        {
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("CarDoorClosed");
            m_AudioSource.loop = false;

            PlaySound();
        }

        /// <summary>
        /// Any exception from enabling or playing the source is discarded, so a sound failure does
        /// not stop the Update that asked for it.
        /// </summary>
        private void PlaySound()
        {
            try
            {
                m_AudioSource.enabled = true;
                m_AudioSource.Play();
            }
            catch { }
        }

        /// <summary>
        /// Plays directly rather than through PlaySound, so exceptions here are not caught.
        /// </summary>
        private void PlaySpeedingSound()
        {
            m_PreviousCarMovement = CarMovement.Speeding;
            m_AudioSource.clip = MusicAndSound.MusicManager.GetAudioClip("Boosting");
            m_AudioSource.loop = true;
            m_AudioSource.enabled = true;

            m_AudioSource.Play();
        }
        #endregion
        /// <summary>
        /// The choice is used by SetNextWayPoint when the next segment has traffic flow, offers a
        /// course in that direction and the player has turns left; otherwise it stays pending.
        /// </summary>
        public void SetChosenDirection(RoadSegments.Direction chosenDirection)
        {
            m_PlayersChosenDirection = chosenDirection;

            NotifyListeners(ObserverPattern.NotificationAction.PlayerHasChosenCarDirection);
        }

        public void DeselectChosenDirection()
        {
            m_PlayersChosenDirection = RoadSegments.Direction.None;
        }

        public bool HasUserSetChosenDirection
        {
            get
            {
                return m_PlayersChosenDirection != RoadSegments.Direction.None;
            }
        }
        /// <summary>
        /// Outline colour index 1 when this is the selected car with the player inside, 2
        /// otherwise.
        /// </summary>
        public void UpdateHighlight()
        {
            if(RoadSegments.RoadManager.Character.SelectedCar == this && RoadSegments.RoadManager.Character.IsPlayerInCar == true)
            {
                m_Outline.color = 1;
            }
            else
            {
                m_Outline.color = 2;
            }
        }
        /// <summary>
        /// Ending the boost here also hides the booster; the recorded change makes SetCarSound
        /// start the idle loop.
        /// </summary>
        public void SetCarAsStationary()
        {
            StopBoosting();
            m_PreviousCarMovement = m_CarMovement;
            m_CarMovement = CarMovement.Stationary;
            m_Animator.SetBool("IsMoving", false);

        }

        public void SetCarAsMoving()
        {
            m_PreviousCarMovement = m_CarMovement;
            m_CarMovement = CarMovement.Moving;
            m_Animator.SetBool("IsMoving", true);

        }

        /// <summary>
        /// Leaves the animator alone; Update sets its speed to 4 while boosting or overtaking.
        /// </summary>
        public void SetCarAsSpeeding()
        {
            m_PreviousCarMovement = m_CarMovement;
            m_CarMovement = CarMovement.Speeding;
        }

        /// <summary>
        /// Moves one axis a single m_MoveSpeed step toward the target and returns true when that
        /// step passes it, so the caller snaps onto the target. Example with speed 0.013: 1.000 to
        /// target 1.030 gives 1.013, then 1.026, which rounds to 1.03 and is set to 1.030 exactly
        /// on the next call. At 0.05, 1.000 becomes 1.050, past 1.030, so true is returned.
        /// </summary>
        private bool CheckPositionInRelationToNextLocation(ref float carPositionAxis, ref float nextLocationAxis)
        {
            if (Math.Round(carPositionAxis, MovePrecision) < Math.Round(nextLocationAxis, MovePrecision))
            {
                carPositionAxis = carPositionAxis + m_MoveSpeed;

                if (carPositionAxis > nextLocationAxis)
                {
                    return true;
                }
            }
            else if (Math.Round(carPositionAxis, MovePrecision) > Math.Round(nextLocationAxis, MovePrecision))
            {
                carPositionAxis = carPositionAxis - m_MoveSpeed;

                if (carPositionAxis < nextLocationAxis)
                {
                    return true;
                }
            }
            else
            {
                // Within rounding of the target the axis is set onto it exactly, which lets
                // Update's exact equality test succeed.
                carPositionAxis = nextLocationAxis;
            }

            return false;
        }

        /// <summary>
        /// Trails are detached with their world positions kept and are not deactivated; Update
        /// re-parents them only during a storm boost.
        /// </summary>
        private void StopBoosting()
        {
            m_IsBoosting = false;
            m_BoosterRender.enabled = false;
            m_FlameTrail1.transform.SetParent(null);
            m_FlameTrail2.transform.SetParent(null);
        }

        /// <summary>
        /// Ends any boost and, when overtaking, starts the move back to the car's own lane.
        /// </summary>
        public void SetCarSpeedAndStateBackToNormal()
        {
            StopBoosting();
            ForceCarToStopOvertaking();
        }

        /// <summary>
        /// Runs once per frame: boost timing and storm effects, speed selection, any queued
        /// stop-overtaking action, the move or waypoint change, then sound and rotation.
        /// </summary>
        public void Update()
        {
            
            // Set for player interaction; nothing below runs until SetCarMovingAfterStop.
            if (m_HasCarBeenStopped == true)
            {
                return;
            }
            if (m_IsBoosting == true)
            {
                // Only while boosting under the weather prefab named "Storm": marks the player
                // statistic, attaches each trail 0.9 to one side and 1 behind in local space if
                // StopBoosting had detached it, and fires the achievement check on every such
                // frame.
                if (EnviroSky.instance != null && EnviroSky.instance.Weather.currentActiveWeatherPrefab.name == "Storm")
                {
                    Player.Current.HasUsedABoostInThunderStorm = 1;
                    if (m_FlameTrail1.transform.parent == null)
                    {
                        m_FlameTrail1.SetActive(false);
                        m_FlameTrail1.transform.SetParent(m_Model.transform);
                        m_FlameTrail1.transform.localPosition = new Vector3(0.9f, 0.0f, -1.0f);
                    }
                    m_FlameTrail1.SetActive(true);

                    if (m_FlameTrail2.transform.parent == null)
                    {
                        m_FlameTrail2.SetActive(false);
                        m_FlameTrail2.transform.SetParent(m_Model.transform);
                        m_FlameTrail2.transform.localPosition = new Vector3(-0.9f, 0.0f, -1.0f);
                    }
                    m_FlameTrail2.SetActive(true);
                    RoadSegments.RoadManager.FireTitleUpdate3Achievements();
                }
                // Example: a boost started at Time.time 10.0 ends on the first Update after 13.0.
                if (Time.time - m_BoostStartTime > 3)
                {
                    StopBoosting();
                }
            }
            // Recomputed every call, so speeds set by Boost, Overtake or SetNextWayPoint last only
            // until here. The booster is shown at the car's position with its right axis opposite
            // the model's.
            if (m_IsBoosting == true || IsOvertaking == true)
            {
                m_MoveSpeed = OvertakingSpeed;
                m_Animator.speed = 4;
                m_Boosters.transform.right = -m_Model.transform.right;
                m_BoosterRender.enabled = true;
                m_Boosters.transform.position = this.Position;
            }
            else
            {
                m_MoveSpeed = NormalSpeed;
                m_Animator.speed = 1;
                m_BoosterRender.enabled = false;
            }

            // After ForceCarToStopOvertaking the index is 0 at the lane-change point, so this runs
            // once the car has reached it and is back in its lane.
            if (m_WayPointIndex >= 1 && m_ActionWhenStoppingOvertaking != null)
            {
                m_ActionWhenStoppingOvertaking();
                m_ActionWhenStoppingOvertaking = null;
            }

            Vector3 currentPosition = m_Model.transform.position;

            // When the next segment cannot be entered SetNextWayPoint returns false and the car is
            // made stationary; otherwise it moves toward the new target on the same frame.
            if (currentPosition.x == m_NextLocation.x && currentPosition.z == m_NextLocation.z)
            {
                if (SetNextWayPoint())
                {
                    MoveCar(ref currentPosition);
                 }
                else
                {
                    SetCarAsStationary();
                }

            }
            else
            {
                MoveCar(ref currentPosition);
                   
            }

            // Sound follows the movement state set this frame; rotation comes last so it uses any
            // waypoint just chosen.
            SetCarSound();

            PointCarAtNextTarget();
        }

        /// <summary>
        /// The next UpdatePatience with the player in this car then finds patience at or below zero
        /// and ejects the player if they can get out.
        /// </summary>
        public void SetPatienceToZero()
        {
            m_PatienceLevel = 0f;
        }

        /// <summary>
        /// Called from MoveCar on every moving frame; nothing happens while PatienceReductionLevel
        /// is zero, the game is complete or a challenge is active. For the selected car with the
        /// player inside, patience drops by the personality difference over 11: a Compare result of
        /// 22 takes 2 per frame, emptying 1000 in 500 moving frames. Any other case refills 0.5 per
        /// frame up to 1000.
        /// </summary>
        private void UpdatePatience()
        {
            if (RoadSegments.RoadManager.PatienceReductionLevel != 0 && RoadSegments.RoadManager.IsGameComplete == false && RoadSegments.RoadManager.ChallengeManager.HasActiveChallenge == false)
            {
                if (m_HasPatienceReachedZero == false && RoadSegments.RoadManager.Character.IsPlayerInCar == true && RoadSegments.RoadManager.Character.SelectedCar.Equals(this))
                {
                    float extraReductionAmount = m_Personality.Compare(RoadSegments.RoadManager.Character.Personality);

                    m_PatienceLevel = m_PatienceLevel - (extraReductionAmount / 11);

                    // When the character cannot get out, patience keeps falling below zero and the
                    // check repeats each frame.
                    if (m_PatienceLevel <= 0 && RoadSegments.RoadManager.Character.CanGetOutOfCar() == true)
                    {
                        m_HasPatienceReachedZero = true;
                        // While overtaking the ejection waits for the queued action to run back in
                        // lane; the flag stays set meanwhile, so the check falls to the refill
                        // branch and cannot queue it twice.
                        if (IsOvertaking == true)
                        {
                            ForceCarToStopOvertaking(() =>
                            {
                                PointsOfInterest.PointOfInterestManager.Current.ForceLeaveCurrent();
                                Camera.MobileCamera.Current.SnapCameraToCharacter();
                                RoadSegments.RoadManager.Character.GetOutOfCar(null);
                                NotifyListeners(ObserverPattern.NotificationAction.PlayerKickedOutOfCar);
                                m_HasPatienceReachedZero = false;
                            });
                        }
                        else
                        {
                            PointsOfInterest.PointOfInterestManager.Current.ForceLeaveCurrent();
                            Camera.MobileCamera.Current.SnapCameraToCharacter();
                            RoadSegments.RoadManager.Character.GetOutOfCar(null);
                            NotifyListeners(ObserverPattern.NotificationAction.PlayerKickedOutOfCar);
                            m_HasPatienceReachedZero = false;
                        }
                    }
                }
                else
                {
                    // Example: from 990 it takes 20 moving frames to reach the 1000 cap.
                    m_PatienceLevel += 0.5f;
                    if (m_PatienceLevel > 1000)
                    {
                        m_PatienceLevel = 1000;
                    }
                }
            }
        }

        /// <summary>
        /// Each axis is stepped independently, so a target off both axes moves x and z by
        /// m_MoveSpeed each, and an axis already on target stays put; height is never changed.
        /// </summary>
        private void MoveCar(ref Vector3 currentPosition)
        {

            if (CheckPositionInRelationToNextLocation(ref currentPosition.x, ref m_NextLocation.x))
            {
                currentPosition.x = m_NextLocation.x;
            }

            if (CheckPositionInRelationToNextLocation(ref currentPosition.z, ref m_NextLocation.z))
            {
                currentPosition.z = m_NextLocation.z;
            }

            m_Model.transform.position = currentPosition;

            if (IsOvertaking || IsBoosting == true)
            {
                SetCarAsSpeeding();
            }
            else
            {
                SetCarAsMoving();
            }

            UpdatePatience();
        }

        /// <summary>
        /// Picks a random entry from the directions offered at the next traffic-flow segment; an
        /// empty list leaves the previous choice, and a list holding only None yields None.
        /// </summary>
        public  void SetNextTurnDirection()
        {
            RoadSegments.Direction[] possibleTrafficFlowDirections = GetNextTrafficFlowDirections().ToArray();

            if (possibleTrafficFlowDirections.Any())
            {
                m_CarsChosenDirection = possibleTrafficFlowDirections.ElementAt(RoadSegments.RoadManager.Random.Next(0, possibleTrafficFlowDirections.Count()));
            }
        }

        /// <summary>
        /// Only the selected car refreshes its cache; other cars keep whatever list they last had.
        /// </summary>
        public void SetNextTrafficFlowDirections()
        {
            if (RoadSegments.RoadManager.SelectedCar != null && RoadSegments.RoadManager.SelectedCar.Equals(this))
            {
                m_NextTrafficFlowDirections = GetNextTrafficFlowDirections();
            }
        }

        public bool IsUturning
        {
            get
            {
                return m_IsUTurning;
            }
        }

        /// <summary>
        /// Multiplied by Time.deltaTime for the slerp in PointCarAtNextTarget: at 60 frames per
        /// second, 5 turns the car about 8% of the remaining angle per frame and 25 about 42%.
        /// </summary>
        private float RoationSpeed
        {
            get
            {
                if (IsOvertaking == true || IsBoosting == true || m_IsStoppingOvertaking == true)
                {
                    return 25f;
                }

                return 5;
            }
        }

        /// <summary>
        /// Reads the waypoint at the current index into m_NextLocation and eases the rotation
        /// toward it. The target is raised to the car's height so only yaw changes.
        /// </summary>
        private void PointCarAtNextTarget()
        {
            Vector3 nextLocation = m_CurrentInformation.WayPoints[m_WayPointIndex];

            // A waypoint at the origin is treated as no target, leaving m_NextLocation and the
            // rotation unchanged.
            if (nextLocation.Equals(Vector3.zero))
            {
                return;
            }

            m_NextLocation = nextLocation;

            Vector3 directionVector = ((new Vector3(m_NextLocation.x, m_Model.transform.position.y, m_NextLocation.z) - m_Model.transform.position).normalized);

            // Zero when the car already stands on the target; Quaternion.LookRotation has no
            // facing for a zero vector.
            if (directionVector.Equals(Vector3.zero))
            {
                return;
            }

            m_LookQuaternion = Quaternion.LookRotation(directionVector);

            m_Model.transform.rotation = Quaternion.Slerp(m_Model.transform.rotation, m_LookQuaternion, Time.deltaTime * RoationSpeed);
        }

        public  bool HasBeenUpdated { get; set; }

        public RoadSegments.Direction Direction { get; set; }

        /// <summary>
        /// Starts a course at waypoint 0, moves the car into the course's segment Cars list,
        /// records the destination segment and turns toward the first waypoint.
        /// </summary>
        public void SetDirection(RoadSegments.CourseInformation newCourse)
        {
            DirectionEnteringSegment = newCourse.CurrentDirection;

            m_CurrentInformation = newCourse;

            m_WayPointIndex = 0;

            m_NextLocation = newCourse.WayPoints[m_WayPointIndex];

            CurrentRoadSegment = newCourse.CurrentRoadSegment;

            m_DestinationRoadSegment = newCourse.DestinationRoadSegment;

            PointCarAtNextTarget();
        }
        /// <summary>
        /// Never while overtaking or mid U-turn.
        /// </summary>
        public bool CanUTurn
        {
            get
            {
                if (IsOvertaking == true || m_IsUTurning == true)
                {
                    return false;
                }

                if (m_CurrentRoadSegment.HasTrafficFlow)
                {
                    // On a traffic-flow segment the turn is blocked when a car there is heading
                    // out the way this car came in, or when this car's current turn is safe while
                    // another's is not.
                    return !m_CurrentRoadSegment.Cars.Any(c => c.DestinationDirection == RoadSegments.RoadSegment.GetOpositeDirection(DirectionEnteringSegment) || (IsCurrentTurnSafe == true && c.IsCurrentTurnSafe == false));
                }
                else
                {
                    // Elsewhere it is blocked by a car one lane width away within one car length,
                    // or while the character is walking to get in.
                    return !IsCarOnOtherSideOfRoad(Length) && !RoadSegments.RoadManager.Character.IsWalkingToGetInCar;
                }
            }
        }

        /// <summary>
        /// Checks cars on the current and destination segments in both neighbouring lanes. For Up
        /// or Down travel, x must differ by exactly 0.30 after rounding and the z gap must fall
        /// between minDistance and distance; Left and Right swap the axes. Example heading Up: this
        /// at x 1.00, z 5.0, other at x 1.30, z 5.4 gives gaps 0.30 and 0.40, so true with distance
        /// 0.6; at x 1.29 the gap is 0.29 and the car is ignored.
        /// </summary>
        public bool IsCarOnOtherSideOfRoad(float distance, float minDistance = 0)
        {
            bool carsOnWrongSide = false;

            List<Car> cars = new List<Car>();

            cars.AddRange(m_CurrentRoadSegment.Cars);

            cars.AddRange(m_DestinationRoadSegment.Cars);

            if (Direction == RoadSegments.Direction.Up || Direction == RoadSegments.Direction.Down)
            {
                // Any other Direction, such as None, leaves the result false.
                carsOnWrongSide = cars.Any(c => c != this && Math.Round(Math.Abs(c.Position.x - Position.x), MovePrecision) == Math.Round(WidthOfCarrigeWay, MovePrecision) && Math.Round(Math.Abs(Position.z - c.Position.z), MovePrecision) < (distance) && Math.Round(Math.Abs(Position.z - c.Position.z), MovePrecision) > minDistance);
            }

            if (Direction == RoadSegments.Direction.Left || Direction == RoadSegments.Direction.Right)
            {
                carsOnWrongSide = cars.Any(c => c != this && Math.Round(Math.Abs(c.Position.z - Position.z), MovePrecision) == Math.Round(WidthOfCarrigeWay, MovePrecision) && Math.Round(Math.Abs(c.Position.x - Position.x), MovePrecision) < (distance) && Math.Round(Math.Abs(c.Position.x - Position.x), MovePrecision) > minDistance);
            }

            return carsOnWrongSide;
        }

        /// <summary>
        /// True when TryGetCarInFront finds a car that counts within distance.
        /// </summary>
        public bool IsCarInfront(float distance)
        {
          return TryGetCarInFront(distance) != null;

        }

        public Vector3 ForwadFacingVector
        {
            get
            {
                return m_Model.transform.forward;
            }
        }

        /// <summary>
        /// Applies the same reversal as DirectionIncludingOvertaking to any direction, so
        /// TryGetCarInFront compares both cars' directions the same way.
        /// </summary>
        private RoadSegments.Direction CheckForOvertakingDirection(RoadSegments.Direction direction)
        {
            if (IsOvertaking == true)
            {
                return RoadSegments.RoadSegment.GetOpositeDirection(direction);
            }
            else
            {
                return direction;
            }
        }

        public RoadSegments.Direction DirectionIncludingOvertaking
        {
            get
            {
                if (IsOvertaking == true)
                {
                    return RoadSegments.RoadSegment.GetOpositeDirection(Direction);
                }
                else
                {
                    return Direction;
                }
            }
        }
        /// <summary>
        /// Candidates are cars on the current segment heading the same effective way or toward this
        /// car's destination direction, plus cars on the destination segment heading the same
        /// effective way.
        /// </summary>
        public Car TryGetCarInFront(float distance)
        {
            List<Car> carsInFront = new List<Car>();
            // The probe is the line from the car's position along its forward vector for distance
            // units.
            carsInFront.AddRange(CurrentRoadSegment.Cars.Where(c => c != this && (c.DirectionIncludingOvertaking == DirectionIncludingOvertaking || c.DirectionIncludingOvertaking == CheckForOvertakingDirection(DestinationDirection))));
            carsInFront.AddRange(DestinationRoadSegment.Cars.Where(c => c != this && (c.DirectionIncludingOvertaking == DirectionIncludingOvertaking)));

            Car closestCar = null;

            Vector3 thisCarPos = Position;

            Vector3 vectorFromCar = thisCarPos + (ForwadFacingVector * distance);

            foreach (Car currentCar in carsInFront)
            {
                bool isPointInFront = Utilities.VectorHelper.DoesPointFallBetweenVectors(thisCarPos, vectorFromCar, currentCar.Position);

                if (isPointInFront == true)
                {
                    // Unless this car is boosting or overtaking, only stationary cars count. Each
                    // match replaces the last, so the last match in list order is returned rather
                    // than the nearest.
                    if (IsBoosting == true || IsOvertaking == true || currentCar.CarMovement == CarMovement.Stationary)
                    {
                        closestCar = currentCar;
                    }
                }
            }

            // When the next waypoint lies inside the probe, the leftover length is probed again
            // from that waypoint along the destination direction, catching cars just past the
            // turn.
            if (Utilities.VectorHelper.DoesPointFallBetweenVectors(thisCarPos, vectorFromCar, m_NextLocation))
            {
                Vector3 distanceBetweenWaypointAndCar = Position - m_NextLocation;
                // Example: distance 1.2 with the waypoint 0.5 away gives 1.2 - 0.5 + 0.01 = 0.71
                // beyond the waypoint.
                float extraDistanceAgainstDesination = distance - distanceBetweenWaypointAndCar.magnitude + 0.01f;

                // With a destination direction of None, vectorFromCar stays the end of the first
                // probe.
                switch (DestinationDirection)
                {
                    case RoadSegments.Direction.Up:
                        vectorFromCar = m_NextLocation + (Vector3.forward * extraDistanceAgainstDesination);
                        break;
                    case RoadSegments.Direction.Down:
                        vectorFromCar = m_NextLocation + (Vector3.back * extraDistanceAgainstDesination);
                        break;
                    case RoadSegments.Direction.Left:
                        vectorFromCar = m_NextLocation + (Vector3.left * extraDistanceAgainstDesination);
                        break;
                    case RoadSegments.Direction.Right:
                        vectorFromCar = m_NextLocation + (Vector3.right * extraDistanceAgainstDesination);
                        break;
                }

                foreach (Car currentCar in carsInFront)
                {
                    bool isPointInFront = Utilities.VectorHelper.DoesPointFallBetweenVectors(m_NextLocation, vectorFromCar, currentCar.Position);

                    if (isPointInFront == true)
                    {
                        if (IsBoosting == true || IsOvertaking == true || currentCar.CarMovement == CarMovement.Stationary)
                        {
                       
                            closestCar = currentCar;
                        }
                    }
                }
            }

            // Null when no candidate counts.
            return closestCar;
        }

        /// <summary>
        /// Offsets along a world axis chosen by Direction: Up subtracts from x, Down adds to x,
        /// Left subtracts from z, Right adds to z. Example: heading Up at (2, 0, 5) with 0.3 gives
        /// (1.7, 0, 5). Any other Direction uses the model's right vector.
        /// </summary>
        public Vector3 GetPositionToLeftOfCar(float distanceFromCar)
        {

            if (this.Direction == RoadSegments.Direction.Up)
            {
                return Position - new Vector3(distanceFromCar, 0, 0);
            }
            else if (this.Direction == RoadSegments.Direction.Down)
            {
                return Position + new Vector3(distanceFromCar, 0, 0);
            }
            else if (this.Direction == RoadSegments.Direction.Left)
            {
                return Position - new Vector3(0, 0, distanceFromCar);
            }
            else if (this.Direction == RoadSegments.Direction.Right)
            {
                return Position + new Vector3(0, 0, distanceFromCar);
            }

            return Position - (m_Model.transform.right * distanceFromCar);
        }

        /// <summary>
        /// Mirror of GetPositionToLeftOfCar: heading Up at (2, 0, 5) with 0.3 gives (2.3, 0, 5).
        /// </summary>
        public Vector3 GetPositionToRightOfCar(float distanceFromCar)
        {

            if (this.Direction == RoadSegments.Direction.Up)
            {
                return Position + new Vector3(distanceFromCar, 0, 0);
            }
            else if (this.Direction == RoadSegments.Direction.Down)
            {
                return Position - new Vector3(distanceFromCar, 0, 0);
            }
            else if (this.Direction == RoadSegments.Direction.Left)
            {
                return Position + new Vector3(0, 0, distanceFromCar);
            }
            else if (this.Direction == RoadSegments.Direction.Right)
            {
                return Position - new Vector3(0, 0, distanceFromCar);
            }

            return Position + (m_Model.transform.right * distanceFromCar);
        }

        /// <summary>
        /// Has the course set its waypoints for the lane IsOvertaking selects, then inserts at
        /// index 0 a point one lane width sideways: to the right when starting an overtake with
        /// SideOfRoad Left, to the left when returning, and the reverse for the other side of the
        /// road. The index goes back to 0, so the car first crosses to the new lane.
        /// </summary>
        private void SetWayPointsForOvertaking()
        {
            m_CurrentInformation.SetWayPoints(IsOvertaking);

            Vector3 laneChangePoint;

            if (Player.Current.SideOfRoad == SideOfRoad.Left)
            {
                laneChangePoint = IsOvertaking == true ? (GetPositionToRightOfCar(WidthOfCarrigeWay)) : (GetPositionToLeftOfCar(WidthOfCarrigeWay));
            }
            else
            {
                laneChangePoint = IsOvertaking == true ? (GetPositionToLeftOfCar(WidthOfCarrigeWay)) : (GetPositionToRightOfCar(WidthOfCarrigeWay));
            }
            m_CurrentInformation.WayPoints.Insert(0, laneChangePoint);

            // When the car was already past waypoint 0, the entry now at index 1 is dropped, so it
            // goes from the lane-change point straight to the later waypoints.
            if (m_WayPointIndex > 0)
            {
                m_CurrentInformation.WayPoints.RemoveAt(1);
            }

            m_WayPointIndex = 0;

            PointCarAtNextTarget();
        }

        /// <summary>
        /// Only acts when CanUTurn holds. It builds a U-turn course back through the current
        /// segment toward the neighbour reached by reversing, prepends a point in the other lane
        /// and sets it without SetDirection, so the car stays in the current segment's Cars list
        /// and m_DestinationRoadSegment keeps its old value until the next segment change.
        /// </summary>
        public void TurnAround(bool playerRequestTurn)
        {
            if (CanUTurn == true)
            {
                m_IsUTurning = true;

                // Reverses the exit the car was heading for, then takes the exit reached from
                // that, giving the side the car will leave by after turning, and looks up the
                // neighbour there.
                RoadSegments.Direction directionOfTravelToEnterNextSegment = m_CurrentRoadSegment.GetFinishingDirection(RoadSegments.RoadSegment.GetOpositeDirection(m_CurrentRoadSegment.GetFinishingDirection(DirectionEnteringSegment)));
                RoadSegments.RoadSegment nextSegment = m_CurrentRoadSegment.GetNextSegment(directionOfTravelToEnterNextSegment);

                RoadSegments.Direction newDirectionEnteringCurrentSegment = RoadSegments.RoadSegment.GetOpositeDirection(m_CurrentRoadSegment.GetFinishingDirection(DirectionEnteringSegment));

                RoadSegments.CourseInformation newCourse = new RoadSegments.CourseInformation(RoadSegments.RoadSegment.GetOpositeDirection(Direction), RoadSegments.RoadSegment.GetOpositeDirection(DirectionEnteringSegment), nextSegment, m_CurrentRoadSegment,IsOvertaking);
                newCourse.IsUTurnCourse = true;

                // Same side rule as starting an overtake: right of the car when SideOfRoad is
                // Left.
                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    newCourse.WayPoints.Insert(0, (GetPositionToRightOfCar(WidthOfCarrigeWay)));
                }
                else
                {
                    newCourse.WayPoints.Insert(0, (GetPositionToLeftOfCar(WidthOfCarrigeWay)));
                }

                //Patches bug with left/right segments that ahve a change in direction
                if (newCourse.CurrentDirection == RoadSegments.Direction.Up)
                {
                    Direction = RoadSegments.Direction.Left;
                }

                if (newCourse.CurrentDirection == RoadSegments.Direction.Down)
                {
                    Direction = RoadSegments.Direction.Right;
                }

                if (newCourse.CurrentDirection == RoadSegments.Direction.Left)
                {
                    Direction = RoadSegments.Direction.Down;
                }

                if (newCourse.CurrentDirection == RoadSegments.Direction.Right)
                {
                    Direction = RoadSegments.Direction.Up;
                }

                // Replaces the course in place; from here the heading fields describe the reversed
                // travel.
                m_CurrentInformation = newCourse;

                m_WayPointIndex = 0;

                DirectionEnteringSegment = newDirectionEnteringCurrentSegment;

                PointCarAtNextTarget();

                // Only turns the player asked for use up a turnaround and refresh the cached
                // directions; automatic ones from closed segments do not.
                if (playerRequestTurn == true)
                {
                    Player.Current.PlayerUsedATurnAround();
                    SetNextTrafficFlowDirections();
                }

                CalculateGps();

                NotifyListeners(ObserverPattern.NotificationAction.CarTurnAround);

                // The car's own pick was for the old heading, so it is dropped.
                m_CarsChosenDirection = RoadSegments.Direction.None;
            }
        }

        /// <summary>
        /// At or past the last waypoint it tries to move into the destination segment; otherwise it
        /// advances the index. False is returned only when the destination refuses entry, and the
        /// car then waits at its last waypoint.
        /// </summary>
        private bool SetNextWayPoint()
        {
            if (m_WayPointIndex >= m_CurrentInformation.WayPoints.Count - 1)
            {
                Direction = m_CurrentInformation.DesinationDirection;

                // A closed crossing holds the car at its last waypoint and returns true, so this
                // check and the selected car's achievement event repeat on each Update until it
                // opens. Any other closed segment triggers an automatic turnaround, which does
                // nothing while CanUTurn is false.
                if (m_CurrentInformation.DestinationRoadSegment.IsOpen == false)
                {
                    if (m_CurrentInformation.DestinationRoadSegment.IsCrossing)
                    {
                        if (RoadSegments.RoadManager.Character.SelectedCar == this)
                        {
                            Player.Current.HasWaitedAtTrainCrossing = 1;
                            Trains.TrainStationManager.Current.RaiseAchievementEvent();
                        }
                        m_NextLocation = m_CurrentInformation.WayPoints.Last();
                        m_CarMovement = CarMovement.Stationary;
                        return true;
                    }
                    else
                    {
                         TurnAround(false);
                        return true;
                    }
                }

                else if (m_CurrentInformation.CurrentRoadSegment.HasTrafficFlow == false && m_CurrentInformation.DestinationRoadSegment.HasTrafficFlow == false && m_CarsChosenDirection == RoadSegments.Direction.None)
                {
                    // Runs only between two segments without traffic flow and with no pick
                    // pending, so the car chooses its turn for the next traffic-flow segment
                    // ahead.
                    SetNextTurnDirection();
                }



                // This also runs when a closed destination has just been handled above.
                if (m_CurrentInformation.DestinationRoadSegment.CanCarEnter(this) == true)
                {
                    //figure out next destination
                    List<RoadSegments.CourseInformation> possibleDirections = m_CurrentInformation.DestinationRoadSegment.GetPossibleDirections(m_CurrentInformation.DesinationDirection, IsOvertaking);
                    RoadSegments.CourseInformation nextDirection;
                    
                    
                    // Priority: the player's choice when turns remain, the destination has traffic
                    // flow and a course goes that way; it uses a turn and is cleared. A player
                    // choice that is not offered stays pending for a later segment.
                    if (HasUserSetChosenDirection == true && Player.Current.HasTurnsRemaining == true && m_CurrentInformation.DestinationRoadSegment.HasTrafficFlow == true && possibleDirections.Any(c => c.DesinationDirection == m_PlayersChosenDirection))
                    {
                        nextDirection = possibleDirections.First(c => c.DesinationDirection == m_PlayersChosenDirection);
                        Player.Current.PlayerUsedATurn();
                        DeselectChosenDirection();
                        NotifyListeners(ObserverPattern.NotificationAction.CarHasGoneInPlayersChosenDirection);
                    }
                    else if (m_CarsChosenDirection != RoadSegments.Direction.None && m_CurrentInformation.DestinationRoadSegment.HasTrafficFlow == true && possibleDirections.Any(c => c.DesinationDirection == m_CarsChosenDirection))
                    {
                        // The car's own choice is cleared once used.
                        nextDirection = possibleDirections.First(c => c.DesinationDirection == m_CarsChosenDirection);
                        m_CarsChosenDirection = RoadSegments.Direction.None;
                    }
                    else
                    {
                        // Random fallback: Next(0, n) gives an index from 0 to n-1.
                        int index = RoadSegments.RoadManager.Random.Next(0, possibleDirections.Count); 
                        nextDirection = possibleDirections[index];
                    }

                    //recalculate route
                    if (possibleDirections.Count > 1 && RoadSegments.RoadManager.Character.SelectedCar == this && RoadSegments.RoadManager.Character.IsPlayerInCar == true)
                    {
                        // Recalculated in the background only at junctions offering more than one
                        // course while the player rides this car; DestinationRoadSegment still
                        // names the segment being entered, since SetDirection has not run yet.
                        m_GpsCalculator.CalculateRouteInBackground(DestinationRoadSegment, nextDirection.DesinationDirection, RoadSegments.RoadSegment.GetOpositeDirection(DirectionEnteringSegment));
                    }

                    // The preferred route is updated on every segment change while the player
                    // rides this car.
                    if (RoadSegments.RoadManager.Character.SelectedCar == this && RoadSegments.RoadManager.Character.IsPlayerInCar == true)
                    {
                        m_GpsCalculator.UpdatePreferedRoute(this, m_CurrentInformation.DesinationDirection);
                    }

                    //Update current road segment
                    if (m_CurrentRoadSegment.HasTrafficFlow) {
                        // Computed before SetDirection, from the old course's destination
                        // direction.
                        SetNextTrafficFlowDirections();
                    }

                    // Becomes the new course; entering it also ends any stop-overtaking phase.
                    SetDirection(nextDirection);
                    m_IsStoppingOvertaking = false;
                }
                else
                {
                    m_NextLocation = m_CurrentInformation.WayPoints.Last();
                    m_CarMovement = CarMovement.Stationary;
                    return false;
                }
            }
            else
            {
                m_WayPointIndex = m_WayPointIndex + 1;

                // With one waypoint left, Direction switches to the course's destination
                // direction; for count 4 this happens at index 3. A U-turn course ends the U-turn
                // here.
                if ((m_CurrentInformation.WayPoints.Count - m_WayPointIndex) < 2)
                {
                    Direction = m_CurrentInformation.DesinationDirection;

                    if (m_IsUTurning == true && m_CurrentInformation.IsUTurnCourse == true)
                    {
                        m_IsUTurning = false;
                    }
                }

                PointCarAtNextTarget();

                if (IsOvertaking == false && m_IsBoosting == false && m_IsStoppingOvertaking == false)
                {
                    m_MoveSpeed = NormalSpeed;
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the GPS end segment. An active challenge with collectables left targets the first
        /// remaining collectable's segment. Going between SouthCity and OldTown targets a gate
        /// segment found by position and adds two segments, also found by position, as
        /// recalculation points; a position with no usable segment adds null. Otherwise, or when
        /// the gate is missing, the player's destination is returned.
        /// </summary>
        private RoadSegments.RoadSegment GetDestinationRoadSegment(out List<RoadSegments.RoadSegment> reclculationPoints)
        {
            reclculationPoints = new List<RoadSegments.RoadSegment>();

            if (RoadSegments.RoadManager.ChallengeManager.HasActiveChallenge == true && RoadSegments.RoadManager.ChallengeManager.CollectablesRemaining > 0)
            {
                return RoadSegments.RoadManager.ChallengeManager.RemainingCollectableItems.First().RoadSegment;
            }

            if (this.CurrentRoadSegment.RoadArea == RoadSegments.RoadArea.SouthCity && RoadSegments.RoadManager.DestinationSegment.RoadArea == RoadSegments.RoadArea.OldTown)
            {
                reclculationPoints.Add(RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(29, 0, 1)));
                reclculationPoints.Add(RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(13, 0, 1)));

                RoadSegments.RoadSegment oldTownGate = RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(34, 0, 9));

                if (oldTownGate != null)
                {
                    return oldTownGate;
                }
            }

            if (this.CurrentRoadSegment.RoadArea == RoadSegments.RoadArea.OldTown && RoadSegments.RoadManager.DestinationSegment.RoadArea == RoadSegments.RoadArea.SouthCity)
            {
                reclculationPoints.Add(RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(32, 0, 26)));
                reclculationPoints.Add(RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(32, 0, 9)));

                RoadSegments.RoadSegment oldTownGate = RoadSegments.RoadManager.UseableRoadSegments.FirstOrDefault(x => x.Position == new Vector3(29, 0, -1));

                if (oldTownGate != null)
                {
                    return oldTownGate;
                }

                
            }

            return RoadSegments.RoadManager.DestinationSegment;
        }
        /// <summary>
        /// Only for the selected car while the player is inside: sets the end segment and
        /// recalculates in the background from the current segment along the course's destination
        /// direction.
        /// </summary>
        public void CalculateGps()
        {
            if (RoadSegments.RoadManager.Character != null && RoadSegments.RoadManager.Character.SelectedCar == this && RoadSegments.RoadManager.Character.IsPlayerInCar == true)
            {
                List<RoadSegments.RoadSegment> reclculationPoints;
                m_GpsCalculator.SetEndSegment(GetDestinationRoadSegment(out reclculationPoints), reclculationPoints);

                m_GpsCalculator.CalculateRouteInBackground(this.CurrentRoadSegment, m_CurrentInformation.DesinationDirection, RoadSegments.RoadSegment.GetOpositeDirection(DirectionEnteringSegment));
            }
        }

        /// <summary>
        /// Adds to the U-turn conditions: no car one lane width away within 2 units, and not on a
        /// toll segment.
        /// </summary>
        private bool CanOvertake
        {
            get
            {
                return CanUTurn == true && IsCarOnOtherSideOfRoad(2) == false && this.CurrentRoadSegment.IsToll == false;
            }
        }

        /// <summary>
        /// Counts an overtake for the player and notifies; Update keeps OvertakingSpeed while
        /// IsOvertaking is true.
        /// </summary>
        public void Overtake()
        {
            if (CanOvertake == true)
            {
                m_MoveSpeed = OvertakingSpeed;
                IsOvertaking = true;
                SetWayPointsForOvertaking();
                Player.Current.PlayerUsedAOvertake();
                NotifyListeners(ObserverPattern.NotificationAction.CarIsOvertaking);
            }
        }

        /// <summary>
        /// Returns only when no car is one lane width away within a car length; otherwise the car
        /// keeps overtaking and the caller may try again.
        /// </summary>
        public void StopOvertaking()
        {
            if (IsOvertaking == true && IsCarOnOtherSideOfRoad(Length) == false)
            {
                ForceCarToStopOvertaking();
            }
        }

        /// <summary>
        /// Does nothing when the car is not overtaking, and then the action is not stored either. A
        /// null action leaves any action already queued in place.
        /// </summary>
        public void ForceCarToStopOvertaking(Action actionWhenStoppingOvertaking = null)
        {


            if (IsOvertaking == true)
            {
                IsOvertaking = false;
                m_IsStoppingOvertaking = true;
                SetWayPointsForOvertaking();
                if (actionWhenStoppingOvertaking != null)
                {
                    m_ActionWhenStoppingOvertaking = actionWhenStoppingOvertaking;
                }
            }
        }

        /// <summary>
        /// The car-in-front check here counts only stationary cars within 1.2 units, since the car
        /// is neither boosting nor overtaking.
        /// </summary>
        public bool CanBoost
        {
            get
            {
                return IsOvertaking == false && IsBoosting == false && m_CarMovement != CarMovement.Stationary && RoadSegments.RoadManager.IsGamePaused == false && IsCarInfront(Length * 2) == false;
            }
        }

        public bool IsBoosting
        {
            get
            {
                return m_IsBoosting;
            }
        }

        /// <summary>
        /// Does not check CanBoost; Update ends the boost after 3 seconds and the player's boost
        /// use is recorded at once.
        /// </summary>
        public void Boost()
        {
            m_IsBoosting = true;
            m_BoostStartTime = Time.time;
            m_MoveSpeed = OvertakingSpeed;
            Player.Current.PlayerUsedABoost();
        }

        public bool IsStoppingOvertaking
        {
            get
            {
                return m_IsStoppingOvertaking;
            }
        }

        /// <summary>
        /// Builds a straight course in playerDirection from roadSegment to its neighbour, places
        /// the model on its first waypoint and starts following it.
        /// </summary>
        private void SetCarOnSideOfRoad(RoadSegments.Direction playerDirection, RoadSegments.RoadSegment roadSegment)
        {
            RoadSegments.RoadSegment nextSegment = roadSegment.GetNextSegment(playerDirection);

            // A missing neighbour in that direction throws instead of producing a course.
            if (nextSegment == null)
            {
                throw new System.NullReferenceException("next segment can not be null in method SetCarOnSideOfRoad");
            }

            RoadSegments.CourseInformation newCourse = new RoadSegments.CourseInformation(playerDirection, playerDirection, nextSegment, roadSegment,false);

            m_Model.transform.position = newCourse.WayPoints.FirstOrDefault();

            SetDirection(newCourse);
        }

        //To make animation look nicer when player requested a turn turnaround that would cause the two cars to be side by side
        internal void SetCarOnSideOfPlayer(RoadSegments.Direction playerDirection, RoadSegments.RoadSegment roadSegment)
        {
            SetCarOnSideOfRoad(playerDirection, roadSegment);
        }

        /// <summary>
        /// The reversed direction gives a course running the other way through the segment.
        /// </summary>
        internal void SetCarOnOppositePlayerSide(RoadSegments.Direction playerDirection, RoadSegments.RoadSegment roadSegment)
        {
            SetCarOnSideOfRoad(RoadSegments.RoadSegment.GetOpositeDirection(playerDirection), roadSegment);
        }

        /// <summary>
        /// Stationary state first, so the idle sound starts; the flag then freezes Update until
        /// SetCarMovingAfterStop.
        /// </summary>
        public void StopCarSoPlayerCanInteract()
        {
            SetCarAsStationary();
            m_HasCarBeenStopped = true;
        }

        /// <summary>
        /// Restores the moving state and animation; the next Update carries on toward the same
        /// waypoint.
        /// </summary>
        public void SetCarMovingAfterStop()
        {
            SetCarAsMoving();
            m_HasCarBeenStopped = false;
        }

        /// <summary>
        /// Half the renderer's world-bounds width to the left of the car when SideOfRoad is Left,
        /// to the right otherwise; a width of 0.4 puts the door 0.2 from the centre.
        /// </summary>
        public Vector3 GetCarDoorPosition
        {
            get
            {
                float size = CarRenderer.bounds.size.x / 2;

                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    return m_Model.transform.position - m_Model.transform.right * size;
                }
                else
                {
                    return m_Model.transform.position + m_Model.transform.right * size;
                }
            }
        }

        /// <summary>
        /// Returns a list holding only None when there is no course or segment, no traffic-flow
        /// segment on the map, or no destination direction. Otherwise it walks forward along the
        /// course's destination direction to the first traffic-flow segment and returns the
        /// destinations of the courses offered there, as a deferred Select over that list.
        /// </summary>
        private IEnumerable<RoadSegments.Direction> GetNextTrafficFlowDirections()
        {
            if (m_CurrentInformation == null || CurrentRoadSegment == null || !RoadSegments.RoadManager.RoadSegments.Any(r => r.HasTrafficFlow == true))
            {
                return new List<RoadSegments.Direction>() { RoadSegments.Direction.None };
            }
            if (m_CurrentInformation.DesinationDirection == RoadSegments.Direction.None)
            {
                return new List<RoadSegments.Direction>() { RoadSegments.Direction.None };
            }

            RoadSegments.Direction nextDirection = m_CurrentInformation.DesinationDirection;
            RoadSegments.RoadSegment nextCheckSegment = CurrentRoadSegment;
            
            // Stepping once first means a car already on a traffic-flow segment gets the next one,
            // not the junction it is on.
            if (CurrentRoadSegment.HasTrafficFlow == true)
            {
                nextCheckSegment = nextCheckSegment.GetNextRoadSegment(nextDirection, out nextDirection);
            }

            // Each step also updates nextDirection to the heading on leaving that segment.
            while (nextCheckSegment.HasTrafficFlow == false)
            {
                nextCheckSegment = nextCheckSegment.GetNextRoadSegment(nextDirection, out nextDirection);

                // An empty list means the road ends before any traffic-flow segment.
                if (nextCheckSegment == null)
                {
                    return new List<RoadSegments.Direction>();
                }
            }

            return nextCheckSegment.GetPossibleDirections(nextDirection, IsOvertaking).Select(c => c.DesinationDirection);
        }

        /// <summary>
        /// Compares the upcoming turn with the segment's safe turn for the current Direction; no
        /// turn means false.
        /// </summary>
        public bool IsNextTurnSafe
        {
            get
            {
                if (DirectionCarWillBeTurning == RoadSegments.Direction.None)
                {
                    return false;
                }

                return DirectionCarWillBeTurning == m_CurrentRoadSegment.GetSafeTurnDirection(Direction);
            }
        }

        /// <summary>
        /// Same as IsNextTurnSafe but measured from the heading on entry, which stays fixed while
        /// the car is on the segment; CanUTurn uses it.
        /// </summary>
        public bool IsCurrentTurnSafe
        {
            get
            {
                if (DirectionCarWillBeTurning == RoadSegments.Direction.None)
                {
                    return false;
                }

                return DirectionCarWillBeTurning == m_CurrentRoadSegment.GetSafeTurnDirection(DirectionEnteringSegment);
            }
        }

        /// <summary>
        /// A collision course means both cars turn the same way after entering from different
        /// directions.
        /// </summary>
        public bool IsCarOnCollidingPath(Car carToCheck)
        {
            return DirectionCarWillBeTurning == carToCheck.DirectionCarWillBeTurning && IsCarComingFromSameStartingDirection(carToCheck) == false;
        }

        public bool IsCarComingFromSameStartingDirection(Car carToCheck)
        {
            return DirectionEnteringSegment == carToCheck.DirectionEnteringSegment;
        }

        /// <summary>
        /// True when the other car's Direction is exactly the reverse of this one's.
        /// </summary>
        public bool IsCarComingFromOppositeDirection(Car carToCheck)
        {
            return RoadSegments.RoadSegment.GetOpositeDirection(Direction) == carToCheck.Direction;
        }
        #endregion

        /// <summary>
        /// Does nothing before Initilize has set the animator.
        /// </summary>
        public void PauseAnimation()
        {
            if (m_Animator != null)
            {
                m_Animator.enabled = false;
            }
        }

        public void ResumeAnimation()
        {
            if (m_Animator != null)
            {
                m_Animator.enabled = true;
            }
        }




    }
}
