using Assets.Achievements.Classes;
using Assets.Achievements.Implementations;
using Assets.Camera;
using Assets.CarouselSelector.UI;
using Assets.Helicopter;
using Assets.Levels.SceneScripts;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.MusicAndSound;
using Assets.ObserverPattern;
using Assets.PointsOfInterest;
using Assets.RoadSegments;
using Assets.Trains;
using Assets.Trains.Stations;
using Assets.Utilities;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Characters
{
    public class Character : NotifierBase
    {
        private const float WalkSpeed = 0.01f;

        private List<GameObject> m_CharacterModels;
        private IEnumerable<string> CharacterNames
        {
            get
            {
                yield return "VincentPrefab";
                yield return "MiaPrefab";
                yield return "AdamPrefab";
                yield return "CarlPrefab";
                yield return "HeroPrefab";
                yield return "RubyPrefab";
                yield return "LolaPrefab";
                yield return "TheBossPrefab";
                yield return "ZoePrefab";
                yield return "EvePrefab";
            }
        }

        private int m_SelectedCharacterIndex;
        private RoadSegment m_CurrentRoadSegment;
        private RoadSegment m_StartingRoadSegment;
        private Car m_SelectedCar;
        private GameObject m_Model;
        private Vector3 m_Position;
        private Vector3 m_DirectionFromPlayerToWalkLocation;
        private Vector3 m_WalkToLocation;
        private Action m_ActionToPerformWhenPlayerWalksToLocation;
        private Action m_ActionToCompleteWhenPlayerHasGotOutOfCar;
        private Personality m_Personality;
        private Direction m_Direction;
        private TransportType m_TransportType;
        private bool m_IsWalking;
        private bool m_ShownDeathMessage;
        private bool m_IsDying;
        private string m_PrefabName;
        private bool m_IsWalkingToGetInCar;
        private int m_StationGotInTrain;
        private Dialog m_HelipadSelectionDialog;
        private void SetPersonality()
        {
            m_Personality = new Personality();

            switch (m_PrefabName)
            {
                case "VincentPrefab": m_Personality.SetAttributes(5, 5, 5, 5); break;
                case "MiaPrefab": m_Personality.SetAttributes(2, 5, 8, 5); break;
                case "CarlPrefab": m_Personality.SetAttributes(3, 8, 3, 6); break;
                case "AdamPrefab": m_Personality.SetAttributes(4, 2, 7, 7); break;
                case "HeroPrefab": m_Personality.SetAttributes(4, 4, 4, 8); break;
                case "RubyPrefab": m_Personality.SetAttributes(9, 5, 3, 3); break;
                case "LolaPrefab": m_Personality.SetAttributes(8, 4, 1, 7); break;
                case "TheBossPrefab": m_Personality.SetAttributes(2, 3, 6, 9); break;
                case "ZoePrefab": m_Personality.SetAttributes(2, 8, 8, 2); break;
                case "SecondLifeMalePrefab": m_Personality.SetAttributes(8, 6, 4, 2); break;
            }
        }

        public Car SelectedCar
        {
            get
            {
                return m_SelectedCar;
            }
            set
            {
                m_SelectedCar = value;

                NotifyListeners(NotificationAction.PlayerHasChosenToGetInCar);
            }
        }

        public Personality Personality
        {
            get
            {
                return m_Personality;
            }
        }

        public Direction Direction
        {
            get
            {
                return m_Direction;
            }
        }

        public Vector3 Position
        {
            get
            {
                return m_Position;
            }
        }

        public bool IsPlayerInCar
        {
            get
            {
                return m_TransportType == TransportType.InCar;
            }
        }

        public bool IsPlayerInTrain
        {
            get
            {
                return m_TransportType == TransportType.InTrain;
            }
        }

        public bool IsAtPlatform
        {
            get
            {
                return m_TransportType == TransportType.AtPlatform;
            }
        }

        public bool IsWalkingToFromPlatorm
        {
            get
            {
                return m_TransportType == TransportType.WalkingToFromPlatform;
            }
        }

        public void SetAsWalkingToFromPlatform()
        {
            m_TransportType = TransportType.WalkingToFromPlatform;
            Animator.SetBool("IsWaving", false);

            SelectedCar = null;
        }

        public void SetSelectedTrainStation(TrainStation selectedStation)
        {
            CurrentTrainStation = selectedStation;
        }

        public bool IsPlayerAtRoadSide
        {
            get
            {
                return m_TransportType == TransportType.AtRoadSide;
            }
        }

        public bool IsWalkingAroundPark
        {
            get
            {
                return m_TransportType == TransportType.WalkingAroundPark;
            }
        }

        public bool IsInPark
        {
            get
            {
                return m_TransportType == TransportType.InPark;
            }
        }

        public bool IsPlayerInHelicopter
        {
            get
            {
                return m_TransportType == TransportType.InHelicopter;
            }
        }

        public bool IsPlayerAtHelipad
        {
            get
            {
                return m_TransportType == TransportType.AtHelipad;
            }
        }

        public void SetAsAtHelipad(Helipad helipad)
        {
            CurrentHelipad = helipad;
            m_TransportType = TransportType.AtHelipad;
        }

        public void SetAsInHelicopter()
        {
            m_TransportType = TransportType.InHelicopter;
        }

        public void SetAsWalkingToFromHelicopter()
        {
            m_TransportType = TransportType.WalkingToFromHelicopter;
        }

        public void SetAsAtPlatform()
        {
            m_TransportType = TransportType.AtPlatform;
        }

        public void SetAsWalkingToFromTrain()
        {
            m_TransportType = TransportType.WalkingToFromTrain;
        }

        public void SetAsInTrain()
        {
            m_TransportType = TransportType.InTrain;
        }

        public void SetAsAtRoadSide()
        {
            m_TransportType = TransportType.AtRoadSide;
        }

        public void SetAsInPark()
        {
            m_TransportType = TransportType.InPark;
        }

        public void SetAsWalkingAroundPark()
        {
            m_TransportType = TransportType.WalkingAroundPark;
        }

        public bool IsWalking
        {
            get
            {
                return m_IsWalking;
            }
        }

        public void Initialize(RoadSegment startingSegment, string characterName = null)
        {
            if (m_Model != null)
            {
                UnityEngine.Object.Destroy(m_Model);
            }

            if (string.IsNullOrEmpty(characterName))
            {
                // If there is no name use the selected carousel character
                if (CarouselUIScript.Current != null && CarouselUIScript.Current.SelectedItemName != null)
                {
                    m_PrefabName = CarouselUIScript.Current.SelectedItemName;
                }
                else
                {
                    m_PrefabName = CharacterNames.ElementAt(RoadManager.Random.Next(0, CharacterNames.Count()));
                }
            }
            else
            {
                m_PrefabName = characterName;
            }
            

            m_Model = ObjectPool.GetObject(m_PrefabName);

            m_Model.AddComponent<BoxCollider>();

            Animator = m_Model.GetComponentInChildren<Animator>();

            if (RoadManager.GameRestartsFromCurrentPosition)
            {
                SetStartingRoadSegment(startingSegment, m_CurrentRoadSegment == null);
            }
            else
            {
                SetStartingRoadSegment(startingSegment, true);
            }

            m_DirectionFromPlayerToWalkLocation = Vector3.zero;
            m_ShownDeathMessage = false;
            SetAsAtRoadSide();

            SetPersonality();

            SplineMove = m_Model.AddComponent<SWS.splineMove>();

            m_StationGotInTrain = 0;
        }

        public SWS.splineMove SplineMove { get; set; }

        /// <summary>
        /// Sets the waypoints to move around park. 
        /// </summary>
        public void WalkAroundPark()
        {
            PointOfInterestManager.Current.AddMovingPointOfInterest<CharacterMovingPointOfInterest>(m_Model, new Vector3(0, 2.5f, 0));

            SetAsWalkingAroundPark();
            AttachPlayerToSplineMoveWithEvent(SWS.WaypointManager.Paths["Park"], () =>
            {
                SetAsNotWalking();
                SetAsInPark();

                PointOfInterestManager.Current.ForceLeaveCurrent();

                Player.Current.HasWalkedAroundPark = 1;

                var achievementProperties = new Dictionary<string, object>();

                achievementProperties.Add("HasPlayerWalkedAroundPark", Player.Current.HasWalkedAroundPark);
                AchievementManager.Current.RaiseAchievementEvent("WalkedAroundPark", achievementProperties);
            });
        }

        public void AttachPlayerToSplineMoveWithEvent(SWS.PathManager path, Action actionAtEndOfPath)
        {
            SetAsWalking();

            var count = path.GetWaypointCount();

            SplineMove.events = new List<UnityEvent>(count - 1);

            for (var i = 0; i < count; i++)
            {
                var splineEvent = new UnityEvent();

                splineEvent.AddListener(() => { });

                SplineMove.events.Add(splineEvent);
            }

            var finalItemInSplineMoveEvents = SplineMove.events.ElementAt(count - 1);
            finalItemInSplineMoveEvents.RemoveAllListeners();

            finalItemInSplineMoveEvents.AddListener(() => { actionAtEndOfPath(); });

            RoadManager.Character.SplineMove.speed = 0.3f;
            RoadManager.Character.SplineMove.moveToPath = true;
            RoadManager.Character.SplineMove.lockRotation = AxisConstraint.X;
            RoadManager.Character.SplineMove.loopType = SWS.splineMove.LoopType.none;

            RoadManager.Character.SplineMove.SetPath(SWS.WaypointManager.Paths[path.name]);
        }

        public Animator Animator { get; set; }

        public RoadSegment CurrentRoadSegment
        {
            get { return m_CurrentRoadSegment; }
        }

        public void ResetBackToStartingRoadSection()
        {
            m_Model.transform.SetParent(null);
            SetStartingRoadSegment(m_StartingRoadSegment, true);

            SplineMove.Stop();
        }

        public void CleanUp()
        {
            if (m_Model != null)
            {
                UnityEngine.Object.Destroy(m_Model);
            }

            ClearNofierList();
        }

        /// <summary>
        /// Checks to see if player is colliding with a car
        /// </summary>
        public bool IsCollidingWithCar(out Car collidingCar)
        {
            bool isColliding = false;

            collidingCar = null;

            if (m_CurrentRoadSegment != null && IsPlayerAtRoadSide && m_IsWalking)
            {
                for (int i = 0; i < m_CurrentRoadSegment.Cars.Count; i++)
                {
                    var car = m_CurrentRoadSegment.Cars[i];

                    var position = new Vector3(Position.x, Position.z);
                    var min = car.CarRenderer.bounds.min;
                    var max = car.CarRenderer.bounds.max;

                    var carArea = new Rect(min.x, min.z, max.x - min.x, max.z - min.z);
                    if (carArea.Contains(position))
                    {
                        PointCharacterAtCar(car);

                        collidingCar = car;

                        m_IsDying = true;
                        m_IsWalking = false;

                        isColliding = true;

                        MusicManager.PlayCarCrashSound();
                    }
                }
            }

            return isColliding;
        }

        public void ClearCurrentRoadSegment()
        {
            m_CurrentRoadSegment = null;
        }

        public RoadSegment StartingRoadSegment
        {
            get { return m_StartingRoadSegment; }
        }

        public void ShowPlayerCharacter()
        {
            m_Model.gameObject.SetActive(true);
        }

        public void HidePlayerCharacter()
        {
            m_Model.gameObject.SetActive(false);
        }

        public void SetStartingRoadSegment(RoadSegment startingSegment, bool resetPlayerDirection)
        {
            SelectedCar = null;

            ShowPlayerCharacter();
            SetAsAtRoadSide();
            IsGettingOut = false;
            m_IsWalkingToGetInCar = false;
            m_IsWalking = false;
            m_IsDying = false;

            m_CurrentRoadSegment = startingSegment;
            m_StartingRoadSegment = startingSegment;

            if (resetPlayerDirection)
            {
                SetCharacterDirection(m_CurrentRoadSegment.GetStartingDirections().First());
            }

            Animator.SetBool("IsDying", false);

            SetAsNotWalking();
            SetPosition();
        }

        public void SetCharacterDirection(Direction direction)
        {
            m_Direction = direction;
        }

        public void GetOutOfCar(Action actionWhenGotOut = null)
        {
            if (SelectedCar.IsOvertaking)
            {
                SelectedCar.ForceCarToStopOvertaking(() =>
                {
                    GetOut(actionWhenGotOut);
                });
            }
            else
            {
                GetOut(actionWhenGotOut);
            }
        }

        public bool IsGettingOut { get; private set; }

        public void SetPosition(Vector3 position)
        {
            m_Position = position;
        }

        /// <summary>
        /// Gets the player out of the selected car
        /// </summary>
        private void GetOut(Action actionWhenGotOut = null)
        {
            if (actionWhenGotOut != null)
            {
                m_ActionToCompleteWhenPlayerHasGotOutOfCar = actionWhenGotOut;
            }

            IsGettingOut = true;

            SelectedCar.PlayCarDoorOpeningSound();
            MusicManager.PauseRadio();

            SetPosition(SelectedCar.GetCarDoorPosition);
            SetModelPosition();
            ShowPlayerCharacter();

            SelectedCar.StopCarSoPlayerCanInteract();
            SelectedCar.GpsHelper.ClearCurrentRoute();

            Vector3 walkLocationOfCar;

            if (SelectedCar.CurrentRoadSegment.RoadSegmentType == RoadSegmentType.Corner)
            {
                walkLocationOfCar = SelectedCar.CurrentRoadSegment.GetPlayerPositionBaseOnDirection(SelectedCar.Direction);
            }
            else
            {
                walkLocationOfCar =
                    Player.Current.SideOfRoad == SideOfRoad.Left && !SelectedCar.IsOvertaking
                        ? SelectedCar.GetPositionToLeftOfCar(0.3f)
                        : SelectedCar.GetPositionToRightOfCar(0.3f);
            }

            SelectedCar.PlayCarDoorClosingSound();

            MakeCharacterWalkToLocation(walkLocationOfCar, () =>
            {
                SelectedCar.SetCarMovingAfterStop();
                SetAsAtRoadSide();
                IsGettingOut = false;
                SetCharacterDirection(SelectedCar.Direction);
                m_IsWalking = false;
                PointCharacterAtRoadCenter();

                if (SelectedCar.IsOvertaking)
                {
                    SelectedCar.ForceCarToStopOvertaking(null);
                }

                SelectedCar = null;
                NotifyListeners(NotificationAction.PlayerGotOutOfCar);

                // If someone has set action when player leaves car make sure to use it then null afterwards
                if (m_ActionToCompleteWhenPlayerHasGotOutOfCar != null)
                {
                    m_ActionToCompleteWhenPlayerHasGotOutOfCar();
                    m_ActionToCompleteWhenPlayerHasGotOutOfCar = null;
                }
            });
        }

        public void MakeCharacterWalkToLocation(Vector3 location, Action actionToPerformWhenPlayerWalksToLocation)
        {
            m_WalkToLocation = location;
            m_ActionToPerformWhenPlayerWalksToLocation = actionToPerformWhenPlayerWalksToLocation;

            SetAsWalking();

            m_IsWalking = true;

            var vectorFromPlayerToWalkLocation = m_WalkToLocation - Position;
            vectorFromPlayerToWalkLocation.Normalize();

            m_DirectionFromPlayerToWalkLocation = new Vector3(vectorFromPlayerToWalkLocation.x * WalkSpeed, 0, vectorFromPlayerToWalkLocation.z * WalkSpeed);
        }

        public bool IsDying
        {
            get
            {
                return m_IsDying;
            }
        }

        public void Update()
        {
            if (m_IsDying)
            {
                return;
            }

            if (CanGetInCar())
            {
                GetInCar();
            }
            else if(SelectedCar != null)
            {
                PointCharacterAtCar(SelectedCar);
            }

            if (m_IsWalking)
            {
                var direction = new Vector3(m_WalkToLocation.x, m_Model.transform.position.y, m_WalkToLocation.z);

                m_Model.transform.LookAt(direction);

                m_Position += m_DirectionFromPlayerToWalkLocation;

                if (Position.XAndZMatch(m_WalkToLocation))
                {
                    m_IsWalking = false;
                    SetAsNotWalking();

                    m_ActionToPerformWhenPlayerWalksToLocation();
                }

                SetModelPosition();

                Car collidedCar = null;

                if (!m_ShownDeathMessage && !m_IsWalkingToGetInCar && IsCollidingWithCar(out collidedCar))
                {
                    if (collidedCar != null && collidedCar.CarType == CarType.CarAmbulencePrefab)
                    {
                        Player.Current.NumberOfTimesHitByAmbulence = 1;

                        var achievement = new IronicAchievement();
                        achievement.Unlock();

                        var achievementProperties = new Dictionary<string, object>()
                        {
                            { "TimesHitByambulance", Player.Current.NumberOfTimesHitByAmbulence }
                        };

                        AchievementManager.Current.RaiseAchievementEvent("PlayerHitByambulance", achievementProperties);
                    }

                    m_ShownDeathMessage = true;

                    Animator.SetBool("IsDying", true);
                    RoadManager.PauseGame();

                    MenuControllerScript.DisableUi();

                    MobileCamera.Current.SnapCameraToCharacterWithAction(() =>
                    {
                        Dialog.Show("You Died", "You were hit by a car", "Retry", "", result =>
                            {
                                m_ShownDeathMessage = false;

                                MenuControllerScript.EnableUi();
                                MenuControllerScript.ClearNotificationMessages();

                                LevelManager.CurrentLevel.Reset();
                            }, true, true);
                    });
                }

                return;
            }

            if (SelectedCar != null && IsPlayerInCar) // Keep player character in car
            {
                if (SelectedCar.CurrentRoadSegment.IsDestinationSegment)
                {
                    RoadManager.PlayerHasReachedDestination();
                }

                m_CurrentRoadSegment = SelectedCar.CurrentRoadSegment;
                SetPosition(SelectedCar.Position);
                SetModelPosition();
            }

            if (SelectedTrain != null && IsPlayerInTrain)
            {
                SetPosition(SelectedTrain.Embarkinglocation);
            }

            if (SelectedHelicopter != null && IsPlayerInHelicopter)
            {
                SetPosition(SelectedHelicopter.transform.position);
            }

            if (IsPlayerAtRoadSide || IsPlayerInTrain || IsPlayerInHelicopter)
            {
                if (m_Model != null)
                {
                    SetModelPosition();
                }
            }
        }

        public void SetAsWalking()
        {
            Animator.SetBool("IsWalking", true);
        }

        public void SetAsNotWalking()
        {
            Animator.SetBool("IsWalking", false);
        }

        private void SetModelPosition()
        {
            m_Model.transform.position = m_Position;
        }

        public bool CanGetOutOfCar()
        {
            return IsPlayerInCar &&
            !m_CurrentRoadSegment.HasTrafficFlow &&
            !m_CurrentRoadSegment.IsToll &&
            !m_SelectedCar.IsUturning &&
            !m_SelectedCar.IsStoppingOvertaking &&
            !IsGettingOut &&
            !m_CurrentRoadSegment.IsCrossing;
        }

        public void CrossRoad()
        {
            var oppositeDirection = RoadSegment.GetOpositeDirection(Direction);

            MakeCharacterWalkToLocation(m_CurrentRoadSegment.GetPlayerPositionBaseOnDirection(oppositeDirection), () =>
            {
                SetCharacterDirection(oppositeDirection);
                SetAsNotWalking();
                SetPosition();
            });

            Player.Current.PlayerUsedAWalkAcrossTheRoad();
            NotifyListeners(NotificationAction.PlayerHasCrossedRoad);
        }

        private bool CanGetInCar()
        {
            return SelectedCar != null && IsPlayerAtRoadSide && SelectedCar.CurrentRoadSegment == m_CurrentRoadSegment &&
                   SelectedCar.Direction == m_Direction && (Math.Abs(SelectedCar.Position.x - Position.x) <= 0.02f ||
                   Math.Abs(SelectedCar.Position.z - Position.z) <= 0.02f);
        }

        private void GetInCar()
        {
            if (!m_IsWalking)
            {
                SelectedCar.StopCarSoPlayerCanInteract();

                m_IsWalkingToGetInCar = true;

                MakeCharacterWalkToLocation(SelectedCar.GetCarDoorPosition, () =>
                {
                    m_IsWalkingToGetInCar = false;

                    SelectedCar.PlayCarDoorOpeningSound();

                    m_TransportType = TransportType.InCar;

                    HidePlayerCharacter();
                    SelectedCar.SetCarMovingAfterStop();
                    SelectedCar.CalculateGps();

                    NotifyListeners(NotificationAction.PlayerGotIntoCar);

                    Player.Current.NumberOfCarsEnteredInCurrentMission = Player.Current.NumberOfCarsEnteredInCurrentMission + 1;
                    Player.Current.NumberOfCarsEntered = Player.Current.NumberOfCarsEntered + 1;

                    SelectedCar.PlayCarDoorClosingSound();

                    MusicManager.ResumeRadio();
                });
            }
        }

        private void PointCharacterAtCar(Car car)
        {
            if (car != null)
            {
                var position = new Vector3(car.Position.x, m_Model.transform.position.y, car.Position.z);
                m_Model.transform.LookAt(position);
            }
        }

        private void SetPosition()
        {
            SetPosition(m_CurrentRoadSegment.GetPlayerPositionBaseOnDirection(m_Direction));
            PointCharacterAtRoadCenter();
        }

        public bool IsWalkingToGetInCar
        {
            get { return m_IsWalkingToGetInCar; }
        }

        public Vector3 ModelPosition
        {
            get
            {
                return m_Model.transform.position;
            }
        }

        private void PointCharacterAtRoadCenter()
        {
            var position = m_Model.transform.position;

            if (m_Direction == Direction.Up)
            {
                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    m_Model.transform.LookAt(new Vector3(position.x + 1, position.y, position.z));
                }
                else
                {
                    m_Model.transform.LookAt(new Vector3(position.x - 1, position.y, position.z));
                }
            }

            if (m_Direction == Direction.Down)
            {
                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    m_Model.transform.LookAt(new Vector3(position.x - 1, position.y, position.z));
                }
                else
                {
                    m_Model.transform.LookAt(new Vector3(position.x + 1, position.y, position.z));
                }
            }

            if (m_Direction == Direction.Left)
            {
                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    m_Model.transform.LookAt(new Vector3(position.x, position.y, position.z + 1));
                }
                else
                {
                    m_Model.transform.LookAt(new Vector3(position.x, position.y, position.z - 1));
                }
            }

            if (m_Direction == Direction.Right)
            {
                if (Player.Current.SideOfRoad == SideOfRoad.Left)
                {
                    m_Model.transform.LookAt(new Vector3(position.x, position.y, position.z - 1));
                }
                else
                {
                    m_Model.transform.LookAt(new Vector3(position.x, position.y, position.z + 1));
                }
            }
        }

        public Trains.Train SelectedTrain { get; set; }

        public TrainStation CurrentTrainStation { get; private set; }
        public int StationPlayerGotInTrain { get; private set; }
        public int StationPlayerGotOutOfTrain { get; private set; }

        public SideOfStation SideOfStation { get; set; }

        public bool CanGetInTrain
        {
            get { return IsAtPlatform && CurrentTrainStation != null && CurrentTrainStation.TrainsInStation.Any(t => t.SideOfStation == SideOfStation); }
        }

        public void ConfirmPlayerGotOnTrainAtStation()
        {
            if (IsPlayerInTrain)
            {
                StationPlayerGotInTrain = m_StationGotInTrain;
                TrainStationManager.Current.RaiseAchievementEvent();
            }
        }

        public void GetInTrain(Trains.Train currentTrainInStation, int stationNumber)
        {
            SetAsWalkingToFromTrain();

            SelectedTrain = currentTrainInStation;

            MakeCharacterWalkToLocation(currentTrainInStation.Embarkinglocation, () =>
            {
                MusicManager.ResumeRadio();
                NotifyListeners(NotificationAction.PlayerGotIntoTrain);

                RoadManager.HasPlayerUsedTrainInCurrentMission = true;
                Player.Current.NumberOfTrainsEntered++;

                SetAsInTrain();
                m_StationGotInTrain = stationNumber;

                m_Model.transform.SetParent(currentTrainInStation.Model.transform);

                HidePlayerCharacter();
            });
        }

        public void GetOutOfTrain(Vector3 position, TrainStation station)
        {
            MusicManager.PauseRadio();

            m_Model.transform.SetParent(null);
            ShowPlayerCharacter();

            SetAsWalkingToFromTrain();

            MakeCharacterWalkToLocation(position, () =>
            {
                NotifyListeners(NotificationAction.PlayerGotOutOfTrain);
                SetAsAtPlatform();

                StationPlayerGotOutOfTrain = station.StationNumber;
                SelectedTrain = null;

                if (StationPlayerGotInTrain == station.StationNumber)
                {
                    Player.Current.HasCompletedLapInTrain = 1;
                    TrainStationManager.Current.RaiseAchievementEvent();
                }
            });
        }

        public bool CanPlayerLeaveStation
        {
            get { return IsAtPlatform && SideOfStation == SideOfStation.Inner; }
        }

        public bool CanPlayerGetOutOfTrain
        {
            get { return IsPlayerInTrain && SelectedTrain.IsInStation; }
        }

        public void LeaveStation()
        {
            if (CurrentTrainStation != null)
            {
                CurrentTrainStation.LeavePlatform();
            }
        }

        public Helipad CurrentHelipad { get; private set; }

        public Helicopter.Helicopter SelectedHelicopter { get; set; }

        public bool CanGetInHelicopter
        {
            get { return CurrentHelipad != null && CurrentHelipad.HasHelicopterOnHelipad && IsPlayerAtHelipad; }
        }

        public void GetInHelicopter()
        {
            SelectedHelicopter = CurrentHelipad.HelicoptetAtPad;
            SetAsWalkingToFromHelicopter();

            MakeCharacterWalkToLocation(SelectedHelicopter.transform.position + new Vector3(0.1f, 0, 0), () =>
            {
                MobileCamera.Current.SetIsFollowingPlayer();
                MusicManager.ResumeRadio();

                HidePlayerCharacter();
                NotifyListeners(NotificationAction.PlayerGotInHelicopter);
                SetAsInHelicopter();

                ShowHelipadSelectionDialog();
            });
        }

        public void IfcharacterIsInHelicopterAndOnPadShowDestinationDialog()
        {
            if (IsPlayerInHelicopter && SelectedHelicopter != null && SelectedHelicopter.HasLanded)
            {
                ShowHelipadSelectionDialog();
            }
        }

        private void ShowHelipadSelectionDialog()
        {
            if (DialogController.CurrentDialog != null && DialogController.CurrentDialog == m_HelipadSelectionDialog)
            {
                return;
            }

            m_HelipadSelectionDialog = Dialog.ShowHelipadSelectionDialog(result =>
            {
                if (result == DialogResult.Rejected)
                {
                    RoadManager.Character.GetOutOfHelicopter();
                }
            });
        }

        public void GetOutOfHelicopter()
        {
            MusicManager.PauseRadio();

            m_Model.transform.SetParent(null);
            ShowPlayerCharacter();

            NotifyListeners(NotificationAction.PlayerGotOutOfHelicopter);

            SetAsWalkingToFromHelicopter();
            
            MakeCharacterWalkToLocation(SelectedHelicopter.CurrentHelipad.PathToPlatform.waypoints.Last().position, () =>
            {
                m_Model.transform.LookAt(SelectedHelicopter.transform.position);
                SetAsAtHelipad(SelectedHelicopter.CurrentHelipad);
            });
        }

        public void EnterHelipad()
        {
            HelipadManager.Current.EnterNearestHelipad();
            Player.Current.NumberOfHelicopterTicketsUsed = Player.Current.NumberOfHelicopterTicketsUsed + 1;
        }

        public bool CanLeaveHelipad
        {
            get { return IsPlayerAtHelipad; }
        }

        public void LeaveHelipad()
        {
            if(CurrentHelipad != null)
            {
                CurrentHelipad.LeavePlatform();
            }
        }

        public bool CanGetOutOfHelicopter
        {
            get { return IsPlayerInHelicopter && SelectedHelicopter.HasLanded; }
        }
        
        public string PrefabName
        {
            get
            {
               return m_PrefabName;
            }
        }

        public void PauseAnimation()
        {
            if (Animator != null && !IsDying)
            {
                Animator.enabled = false;
            }
        }

        public void ResumeAnimation()
        {
            if (Animator != null)
            {
                Animator.enabled = true;
            }
        }

        public void LoadAllModels()
        {
            m_CharacterModels = new List<GameObject>();

            foreach (var characterName in CharacterNames)
            {
                var characterModel = ObjectPool.GetObject(characterName);

                if(characterModel != null)
                {
                    m_CharacterModels.Add(characterModel);
                }
            }
        }

        private GameObject m_SelectedCharacterGameObject;

        public void CycleCharacters()
        {
            if (m_CharacterModels == null)
            {
                LoadAllModels();
            }

            m_SelectedCharacterIndex += 1;
            if (m_SelectedCharacterIndex >= m_CharacterModels.Count)
            {
                m_SelectedCharacterIndex = 0;
            }

            if (m_SelectedCharacterGameObject != null)
            {
                m_SelectedCharacterGameObject.SetActive(false);
            }

            m_SelectedCharacterGameObject = m_CharacterModels[m_SelectedCharacterIndex];
            m_SelectedCharacterGameObject.transform.position = m_Model.transform.position;
            m_SelectedCharacterGameObject.transform.rotation = m_Model.transform.rotation;
            m_SelectedCharacterGameObject.SetActive(true);

            m_Model.SetActive(false);
        }
    }
}
