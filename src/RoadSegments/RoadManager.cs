/*
 * Runs a whole level of the game as shared static state. It builds the road network (the main city
 * plus optional expansion areas) and its cars, places the character on a random usable segment,
 * and picks a destination whose allowed distance grows with the mission level. It then sizes a
 * countdown timer from the distance between start and destination. Initlaize must run first;
 * PlayGame, PlayTimeTrial or PlayTutorial then set the game state, and each UpdateManager call
 * moves the character, collectables, traffic and cars. A pair of current and previous game states
 * lets PauseGame and ResumeGame stop play and restore it. Reaching the destination leads through
 * CheckForExpansionOpeningBeforeNewGame into SetNewGame, while running out of time offers an
 * extension, a restart of the same mission, or a new time trial.
 */
using Assets.Achievements.Classes;
using Assets.Achievements.Implementations;
using Assets.Camera;
using Assets.Characters;
using Assets.Collectables;
using Assets.Ducks;
using Assets.Helicopter;
using Assets.Instructions;
using Assets.Levels.SceneLogic;
using Assets.Levels.SceneScripts;
using Assets.PointsOfInterest;
using Assets.TimeTrials;
using Assets.Utilities;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Assets.RoadSegments
{
    using Assets.Challenges;
    using Assets.MenuItems;
    using Assets.MenuItems.Dialogs;
    using Assets.MenuItems.NewUI.ButtonMenu;
    using Trains;

    /// <summary>
    /// All state is static and shared. Initlaize must run before the update, pause and level-flow
    /// methods, because these use Cars, Character, GameTimer, TimeTrialManager and the managers
    /// without null checks.
    /// </summary>
    public static class RoadManager
    {
        /// <summary>
        /// Paired with m_PreviousGameState: PauseGame copies the current state into the previous
        /// one and ResumeGame copies it back. The previous state is therefore what a resume returns
        /// to, and IsPlayingTutorial also reads it.
        /// </summary>
        private static GameState m_CurrentGameState;
        private static GameState m_PreviousGameState;
        #region Public Members

        /// <summary>
        /// When true and a destination exists, SetUpCharacter starts the next mission on the last
        /// destination instead of a random segment. Initlaize clears DestinationSegment, so the
        /// first mission of a session still starts on a random segment.
        /// </summary>
        public static bool GameRestartsFromCurrentPosition = false;
        public static bool Version2FeaturesEnabled = true;
        /// <summary>
        /// When true, InitlaizeExpansions also builds the second expansion area.
        /// </summary>
        public static bool Version3FeaturesEnabled = true;
        public static List<Car> Cars;
        /// <summary>
        /// Every segment in play: a copy of MainRoadSegments, plus each expansion's segments
        /// appended by InitlaizeExpansions.
        /// </summary>
        public static List<RoadSegment> RoadSegments;
        public static List<RoadSegment> MainRoadSegments;                                 
        /// <summary>
        /// Reset to an empty list by Initlaize. On every unpaused pass, UpdateManager calls Update
        /// and then SetColour on each entry.
        /// </summary>
        public static List<RoadSegment> RoadSegmentsWithTrafficFlow;
        /// <summary>
        /// Replaced rather than changed in place: SetCollectables assigns an empty list, and time
        /// trials assign an array copy of the trial's collectables.
        /// </summary>
        public static IEnumerable<CollectableItem> Collectables;
        #endregion

        #region Private Members
        private static MazeManager m_MazeManager;
        private static CarManager m_CarManager;
        public static ChallengeManager ChallengeManager;
        public static TimeTrialManager TimeTrialManager;
        
        public static UnityTimer GameTimer;
        private static Random m_Random;
        private static Car m_SelectedCar;
        public static Character Character;
        /// <summary>
        /// The full time allowance for the current mission. It is the denominator in
        /// GetScoreForCurrentLevel, so each extension that adds to it keeps the score a fraction of
        /// all the time granted.
        /// </summary>
        private static int m_TotalNumberOfSecondsForlevel;

        #endregion

        #region Public Properties

        /// <summary>
        /// Creates one shared generator on first use, so the random choices of start and
        /// destination all draw from a single sequence instead of reseeding on each call.
        /// </summary>
        public static Random Random 
        { 
            get
            {

                if (m_Random == null)
                {
                    m_Random = new Random();
                }

                return m_Random;
            }
        }

        public static Car SelectedCar
        {
            get { return m_SelectedCar; }
            // Clears the old car's flag, marks the new one and recomputes its next traffic-flow
            // directions; assigning null only deselects. Assigning the same car again runs both
            // steps on it, which is why UpdateManager only re-sets IsSelected when the selected
            // car is clicked again.
            set
            {
                if (m_SelectedCar != null)
                {
                    m_SelectedCar.IsSelected = false;
                }

                m_SelectedCar = value;


                if (m_SelectedCar != null)
                {
                    m_SelectedCar.IsSelected = true;

                    m_SelectedCar.SetNextTrafficFlowDirections();
                }
            }
        }

        public static bool CanUserSelectCar { get; set; }

        #endregion

        /// <summary>
        /// The segment the character must reach. SetDesitnationRoadSegment sets it, so that the
        /// previous destination has its flag cleared and its colour restored.
        /// </summary>
        public static RoadSegment DestinationSegment;

        /// <summary>
        /// Empties each segment's car list before the cars are cleaned up, so no segment keeps
        /// references to discarded cars. It then builds m_NumberOfCars new cars across all
        /// RoadSegments. Cars that InitlaizeExpansions added are not rebuilt separately, so
        /// afterwards there are m_NumberOfCars cars in total.
        /// </summary>
        public static void RefreshCars()
        {
            if (RoadSegments != null)
            {
                for (int i = 0; i < RoadSegments.Count(); i++)
                {
                    RoadSegments.ElementAt(i).Cars = new List<Car>();
                }
            }

            if (Cars != null)
            {
                for (int i = 0; i < Cars.Count(); i++)
                {
                    Cars.ElementAt(i).CleanUp();
                }
            }

            // Uses the car manager created in Initlaize, so this works only after Initlaize.
            Cars = m_CarManager.InitlaizeCars(m_NumberOfCars, RoadSegments);
        }

        /// <summary>
        /// Releases scene resources in this order: the maze, each car's GPS helper and then the
        /// car, the segments, the collectables, and the character. The lists themselves are not
        /// cleared, so their references stay set after this call.
        /// </summary>
        public static void CleanUp()
        {
            if (m_MazeManager != null)
            {
                m_MazeManager.CleanUp();


            }

            if (Cars != null)
            {
                for (int i = 0; i < Cars.Count(); i++)
                {
                    var car = Cars.ElementAt(i);
                    car.GpsHelper.CleanUp();
                    car.CleanUp();
                }
            }

            if (RoadSegments != null)
            {
                for (int i = 0; i < RoadSegments.Count(); i++)
                {
                    RoadSegments.ElementAt(i).CleanUp();
                }
            }
            if (Collectables != null)
            {
                for (int i = 0; i < Collectables.Count(); i++)
                {
                    Collectables.ElementAt(i).CleanUp();
                }
            }

            if (Character != null)
            {
                Character.CleanUp();
            }
        }

        #region Public Methods
        public static bool SoundEnabled { get; set; }
        public static void EnableSound(bool soundEnabled)
        {
            SoundEnabled = soundEnabled;

            if (Cars != null)
            {

                // The branch is chosen once per call: enabling resumes every car's sound at the
                // player's current game volume, and disabling pauses every car's sound.
                if (SoundEnabled)
                {
                    for (int i = 0; i < Cars.Count(); i++)
                    {
                        Cars.ElementAt(i).PlaySound(Player.Current.GameVolume);
                    }
                }
                else
                {
                    for (int i = 0; i < Cars.Count(); i++)
                    {
                        Cars.ElementAt(i).PauseSound();
                    }
                }

            }

            // Unlike Cars, the train list is not null-checked, so TrainStationManager.Current must
            // exist whenever sound is toggled.
            foreach (var train in TrainStationManager.Current.Trains)
            {
                if (SoundEnabled)
                {
                    train.ResumeAudioSource();
                }
                else
                {
                    train.PauseAudioSource();
                }
            }


            Assets.MusicAndSound.MusicManager.ChangeVolumeLevel();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Asks every expansion to recompute its toll segments.
        /// CheckForExpansionOpeningBeforeNewGame calls this right after raising MissionLevel and
        /// before looking for an expansion that has just opened.
        /// </summary>
        public static void UpdateTollRoads()
        {
            if (m_Expansions != null)
            {
                foreach (var expansion in m_Expansions)
                {
                    expansion.UpdateTollSegments();
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read: all main segments, then each open expansion's segments
        /// minus that expansion's joining segments. Example: 100 main segments and one open
        /// expansion with 40 segments and 2 joining segments found in the list give 138.
        /// MainRoadSegments must be set, because AddRange throws on null.
        /// </summary>
        public static IEnumerable<RoadSegment> UseableRoadSegments
        {
            get
            {
                var segments = new List<RoadSegment>();
                segments.AddRange(MainRoadSegments);

                if (m_Expansions != null)
                {
                    foreach (var expansion in m_Expansions)
                    {
                        if (expansion.IsOpen)
                        {
                            segments.AddRange(expansion.RoadSegments);
                            foreach (var joinedSegementToremove in expansion.JoiningRoadSegments)
                            {
                                if (joinedSegementToremove != null)
                                {
                                    segments.Remove(joinedSegementToremove);
                                }
                            }
                        }
                    }
                }


                return segments;
            }
        }

        /// <summary>
        /// Matches each expansion by its ToString() text, so the name passed in must equal that
        /// text exactly. Returns false when there is no list, no expansion matches, or the matching
        /// expansion is closed.
        /// </summary>
        public static bool IsExpansionOpen(string expansionName)
        {
            if (m_Expansions != null)
            {
                var expansion = m_Expansions.FirstOrDefault(x => x.ToString() == expansionName);
                return expansion != null && expansion.IsOpen;
            }

            return false;
        }

        /// <summary>
        /// Builds each expansion from its own maze layout, road area and layout starting point. It
        /// then appends the expansion's segments to RoadSegments, recalculates the joining
        /// segments, computes tolls and adds 28 cars placed on that expansion's segments.
        /// RoadSegments and Cars must already exist, which is why Initlaize calls this only after
        /// creating them. m_Expansions is reset first, so it ends up holding only the expansions
        /// built in this call.
        /// </summary>
        public static void InitlaizeExpansions()
        {
            m_Expansions = new List<MazeExpansion>();
            var expansions = new List<MazeExpansion>();
            expansions.Add(new CentralParkExpansion());

            if (Version3FeaturesEnabled)
            {
                expansions.Add(new OldTownExpansion());
            }


            foreach (var expansion in expansions)
            {
                expansion.RoadSegments = m_MazeManager.InitilaizeMaze(expansion.Maze, expansion.RoadArea, expansion.LayoutStartingPoint).ToArray();

                RoadSegments.AddRange(expansion.RoadSegments);
                m_MazeManager.RecalcuateJoiningRoadSegments(expansion.JoiningRoadSegments);
                expansion.UpdateTollSegments();
                Cars.AddRange(m_CarManager.InitlaizeCars(28, expansion.RoadSegments));
                m_Expansions.Add(expansion);
            }
        }

        private static int m_NumberOfCars;

        private static List<MazeExpansion> m_Expansions;

        /// <summary>
        /// Order matters here. Segments and cars come first, and expansions extend both. The
        /// challenge and time-trial managers must exist before SetUpCharacter reads
        /// HasActiveTimeTrial. SetUpCharacter sets the start and destination that
        /// GetTimeForCurrentLevel measures, and the timer is built from that measurement.
        /// </summary>
        public static void Initlaize(string[,] mazeLayout, int numberOfCars, string characterName = null, bool includeExpandions = false)
        {
            IsGameComplete = false;
            SoundEnabled = true;
            m_NumberOfCars = numberOfCars;

            // Clearing the destination makes SetUpCharacter pick a random start even when
            // GameRestartsFromCurrentPosition is true.
            DestinationSegment = null;

            m_MazeManager = ScriptableObject.CreateInstance<MazeManager>();
            RoadSegmentsWithTrafficFlow = new List<RoadSegment>();
            MainRoadSegments = m_MazeManager.InitilaizeMaze(mazeLayout, RoadArea.MainCity).ToList();
            // A separate list, so expansion segments appended to RoadSegments never enter
            // MainRoadSegments.
            RoadSegments = new List<RoadSegment>(MainRoadSegments);

            m_CarManager = ScriptableObject.CreateInstance<CarManager>();
            Cars = m_CarManager.InitlaizeCars(m_NumberOfCars, RoadSegments);

            if (includeExpandions)
            {
                InitlaizeExpansions();
            }
            else
            {
                // An empty list rather than null, so the later FirstOrDefault in
                // CheckForExpansionOpeningBeforeNewGame finds no expansion instead of throwing.
                m_Expansions = new List<MazeExpansion>();
            }

            ChallengeManager = new ChallengeManager();
            TimeTrialManager = new TimeTrialManager();

            Character = ScriptableObject.CreateInstance<Character>();
            SetUpCharacter(characterName);

            m_TotalNumberOfSecondsForlevel = GetTimeForCurrentLevel();
            SetupTimer(m_TotalNumberOfSecondsForlevel);
            Player.Current.SetDefaultPowerUpCounts();

            SetCollectables();
        }

        /// <summary>
        /// Picks the car closest to the character by taxicab distance on x and z. Example: a
        /// character at x 2, z 3 and a car at x 5, z -1 give 3 + 4 = 7. With no cars,
        /// FirstOrDefault yields null and SelectedCar becomes null. If every car is farther than
        /// the starting bound, the first car stays chosen.
        /// </summary>
        public static void SelectNearestCar()
        {
            float nearestDistance = 100000000;
            var nearestCar = Cars.FirstOrDefault();
            foreach (var car in Cars)
            {
                var diffX = Math.Abs(Character.Position.x - car.Position.x);
                var diffZ = Math.Abs(Character.Position.z - car.Position.z);
                var total = diffX + diffZ;
                if (total < nearestDistance)
                {
                    nearestDistance = total;
                    nearestCar = car;
                }
            }

            SelectedCar = nearestCar;
        }

        /// <summary>
        /// Maps the start-to-destination distance to a time band, then adds the character
        /// power-up's extra time. Example: a distance of 15 falls in (10, 20] and gives 210
        /// seconds, and exactly 10 gives 150.
        /// </summary>
        private static int GetTimeForCurrentLevel()
        {
            int timeInSeconds = 0;


            float distance = RoadManager.DistancefromStartToFinish;

            if (distance <= 10)
            {
                timeInSeconds = 150;
            }

            if (distance > 10 && distance <= 20)
            {
                timeInSeconds = 210;
            }

            if (distance > 20 && distance <= 30)
            {
                timeInSeconds = 270;
            }

            if (distance > 30 && distance <= 40)
            {
                timeInSeconds = 330;
            }

            // Zero means no band matched, which happens only for distances above 40; those get 390
            // seconds.
            if (timeInSeconds == 0)
            {
                timeInSeconds = 390;
            }

            return timeInSeconds + CharacterPowerUp.Current.AdditionalTime;
        }



        /// <summary>
        /// Throws away the old timer after pausing it, so it cannot fire again. The new timer fires
        /// only once, because AutoReset is false. The old timer's Elapsed handler is removed and
        /// the timer destroyed.
        /// </summary>
        private static void SetupTimer(int numberOfSeconds)
        {
            if (GameTimer != null)
            {
                PauseTimer();
                GameTimer.Elapsed -= m_GameTimer_Elapsed;
                UnityEngine.Object.Destroy(GameTimer);
                GameTimer = null;
            }

            // The timer is not started here. PlayGame starts it through ResumeTimer, and the other
            // callers start it through ResumeGame or a later ResumeTimer.
            GameTimer = ScriptableObject.CreateInstance<UnityTimer>();
            GameTimer.SetInterval(numberOfSeconds);
            GameTimer.AutoReset = false;
            GameTimer.Elapsed += m_GameTimer_Elapsed;
        }


        /// <summary>
        /// Chooses the start: the last destination when restarting from the current position,
        /// otherwise a random usable segment. It then marks the start, picks a destination by the
        /// time-trial distance or the mission level, places the character and selects the nearest
        /// car. A random start is drawn from segments other than the current destination, so it
        /// never coincides with it.
        /// </summary>
        public static void SetUpCharacter(string characterName = null)
        {
            RoadSegment characterRoadSegment;

            if (DestinationSegment != null && GameRestartsFromCurrentPosition)
            {
                characterRoadSegment = DestinationSegment;

            }
            else
            {
                characterRoadSegment = GetAvailableRoadSegment();
            }
            
            characterRoadSegment.IsStartingSegment = true;

            SetStartingRoadSegment(characterRoadSegment);
            if (RoadManager.TimeTrialManager.HasActiveTimeTrial)
            {
                CalculateNextDestinationForTimeTrial(characterRoadSegment.Position);
            }
            else
            {
                CalculateNextDestination(characterRoadSegment.Position);    
            }

            Character.Initialize(characterRoadSegment, characterName);

            SelectNearestCar();
        }

        /// <summary>
        /// Random.Next(0, n) returns a value from 0 to n-1, and 0 when n is 0. With no usable
        /// segment, ElementAt then throws, so at least one segment must pass the
        /// GetUseableRoadSegments filter.
        /// </summary>
        private static RoadSegment GetAvailableRoadSegment()
        {
            var validSegments = GetUseableRoadSegments().ToArray();

            return validSegments.ElementAt(Random.Next(0, validSegments.Count()));
        }

        private static void CalculateNextDestinationForTimeTrial(Vector3 startingPosition)
        {
            FindNextDestinationBasedOnDistance(startingPosition, RoadManager.TimeTrialManager.GetDistanceForNextDestination());
        }
        private static void CalculateNextDestination(Vector3 startingPosition)
        {
            FindNextDestinationBasedOnDistance(startingPosition, Player.Current.MissionLevel);
        }

        /// <summary>
        /// Keeps only segments a mission may start or end on: none with traffic flow, no tolls, not
        /// the current destination, no crossings, and none at the position of any expansion's
        /// joining segment, open or closed. Joining segments are excluded by position, not by
        /// reference.
        /// </summary>
        private static IEnumerable<RoadSegment> GetUseableRoadSegments()
        {
            IEnumerable<Vector3> expansionJoiningSections = new List<Vector3>();
            if (m_Expansions != null)
            {
                // A lazy query; the Contains filter below enumerates it again for each candidate
                // segment.
                expansionJoiningSections = m_Expansions.SelectMany(e => e.JoiningRoadSegments).Select(r => r.Position);
            }

            var validSegments = UseableRoadSegments.Where(c => !c.HasTrafficFlow &&
                                                               !c.IsToll &&
                                                               c != DestinationSegment &&
                                                               !c.IsCrossing &&
                                                               !expansionJoiningSections.Contains(c.Position)).ToArray();

            return validSegments;
        }

        /// <summary>
        /// The search radius grows with the level: mission level 3 gives a square radius of 8
        /// around the start. Segments inside that radius but outside radius 1 are preferred, and
        /// the nearer ones are used only when none lie farther out. If none fall inside the radius
        /// at all, every usable segment becomes a candidate. Because the current destination is
        /// filtered out, the new destination is always a different segment.
        /// </summary>
        private static void FindNextDestinationBasedOnDistance(Vector3 startingPosition, int distance)
        {
            var destinationDistance = 5 + distance;
            IEnumerable<RoadSegment> validSegments = GetUseableRoadSegments().Where(c => VectorHelper.DoesPointFallWithinSquareRadius(startingPosition,destinationDistance, c.Position)).ToArray();
            var fartherSegments = validSegments.Where(r => VectorHelper.DoesPointFallOutsideSquareRadius(startingPosition, 1, r.Position)).ToArray();
            if (fartherSegments.Any())
            {
                validSegments = fartherSegments;
            }

            if (!validSegments.Any())
            {
                validSegments = GetUseableRoadSegments();
            }

            // Random.Next(n) returns a value from 0 to n-1; the same empty-input rule applies as
            // in GetAvailableRoadSegment.
            SetDesitnationRoadSegment(validSegments.ElementAt(Random.Next(validSegments.Count())));

        }

        /// <summary>
        /// Outside the tutorial the bounds are fixed values. In a tutorial they come from the
        /// lowest and highest x and z of the usable segments, padded on every side except the upper
        /// z. Min and Max throw on an empty sequence, so a tutorial needs at least one usable
        /// segment.
        /// </summary>
        public static Rect GetMazeBounds()
        {
            float minX = 7f;
            float minY = -30f;
            float maxX = 61f;
            float maxY = 30f;

            if (IsPlayingTutorial)
            {
                var segments = UseableRoadSegments.ToArray();

                minX = segments.Select(r => r.Position.x).Min() - 0.3f;
                minY = segments.Select(r => r.Position.z).Min() - 1.5f;

                maxX = segments.Select(r => r.Position.x).Max() + 0.3f;
                maxY = segments.Select(r => r.Position.z).Max();
            }

            return new Rect(minX, minY, maxX, maxY);

        }
        /// <summary>
        /// Only swaps in an empty list and does not clean up the old items; SetNewGame cleans them
        /// up before calling this.
        /// </summary>
        public static void SetCollectables()
        {
            Collectables = new List<CollectableItem>();
        }

        /// <summary>
        /// Runs when the countdown ends. A mission already marked complete ignores it, so arriving
        /// just before the timer fires counts as a success.
        /// </summary>
        private static void m_GameTimer_Elapsed(object source, EventArgs e)
        {
            if (IsGameComplete == true)
            {
                return;
            }

            // This achievement unlocks when time runs out while the character's car is heading for
            // the destination segment.
            if (Character.SelectedCar != null && Character.SelectedCar.DestinationRoadSegment.IsDestinationSegment)
            {
                var achievement = new NoCigarAchievement();
                achievement.Unlock();
            }

            // Only normal missions are paused here. During a time trial, tweens, animations and
            // trains keep running behind the completion dialog.
            if (!TimeTrialManager.HasActiveTimeTrial)
            {
                PauseGame();
            }

            MenuControllerScript.DisableUi();


            if (TimeTrialManager.HasActiveTimeTrial)
            {
                Assets.MusicAndSound.MusicManager.PlayLevelCompleteSound();
                
                TimeTrialManager.CompleteTimeTrial();

                
                // After the dialog, a new start and destination are chosen and the camera snaps to
                // the character. Only then does the UI return and a new time trial get set up,
                // which rebuilds the timer and resumes play.
                Dialog.ShowTimeTrialComplete((DialogResult result) => {
                    SetUpCharacter();
                    MobileCamera.Current.SnapCameraToCharacterWithAction(() => {
                        MenuControllerScript.EnableUi();
                        Assets.MenuItems.NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
                        RestetTimeTrial();
                        });
                });

            }
            else
            {
                Dialog.ShowLevelFailed((DialogResult result) => {
                    if (result == DialogResult.Accepted)
                    {
                        // Accepting while retries remain buys 30 more seconds. The total grows by
                        // 30 so that scoring counts the extension, and a new 30-second timer
                        // replaces the one that ran out. Example: a 210-second mission becomes
                        // 240, so finishing with 12 seconds left scores on 12/240.
                        if (Player.Current.NumberOfRetrysRemaining > 0)
                        {
                            Player.Current.PlayerUsedATimeExstension();

                            m_TotalNumberOfSecondsForlevel = m_TotalNumberOfSecondsForlevel + 30;
                            SetupTimer(30);
                            ResumeGame();
                            MenuControllerScript.EnableUi();
                            Assets.MenuItems.NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
                        }
                        else
                        {
                            // With no retries left, the shop opens and nothing here resumes the
                            // game.
                            Assets.Store.ShopScript.Show(true);
                        }
                    }
                    else
                    {
                        // Declining restarts the same mission and counts it as failed.
                        ResetCurrentLevel();
                        Player.Current.NumberOfMissionsFailed++;
                        MenuControllerScript.EnableUi();
                        Assets.MenuItems.NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }
                });
            }
        }

        /// <summary>
        /// Puts the current mission back at its start. Each segment's car list is emptied, every
        /// car returns to its starting place with its GPS route cleared and any overtake stopped,
        /// and the character returns to its starting segment. Helipads, the current point of
        /// interest, the camera, the challenge and the per-mission train and helicopter flags are
        /// reset before the timer is rebuilt and play resumes.
        /// </summary>
        public static void ResetCurrentLevel()
        {
            Character.ResetBackToStartingRoadSection();
            for (int i = 0; i < RoadSegments.Count(); i++)
            {
                RoadSegments.ElementAt(i).Cars = new List<Car>();
            }

            for (int i = 0; i < Cars.Count(); i++)
            {
                var car = Cars.ElementAt(i);
                car.ResetBackToStartingPosition();
                car.GpsHelper.ClearCurrentRoute();
                if (car.IsOvertaking)
                {
                    car.ForceCarToStopOvertaking();
                }
            }

            Assets.MusicAndSound.MusicManager.PauseRadio();
            Player.Current.SetDefaultPowerUpCounts();
            HelipadManager.Current.ResetHelipads();
            PointOfInterestManager.Current.ForceLeaveCurrent();
            CameraTransitionManager.SetMainCameraToDefaultSettings();
            ResetCurrentChallenge();
            HasPlayerUsedTrainInCurrentMission = false;
            HasPlayerUsedHelicopterInCurrentMission = false;
            // Setting up the time trial again picks a new destination and builds its own timer.
            // The trial's starting time is then reapplied, and the timer is rebuilt once more
            // below.
            if (RoadManager.TimeTrialManager.HasActiveTimeTrial)
            {
                RestetTimeTrial();
                RoadManager.m_TotalNumberOfSecondsForlevel = RoadManager.TimeTrialManager.StartingTime;
            }
            else
            {
                // Recomputed from the unchanged start and destination, so the full allowance is
                // restored.
                m_TotalNumberOfSecondsForlevel = GetTimeForCurrentLevel();    
            }
            
            SetupTimer(m_TotalNumberOfSecondsForlevel);
            ResumeGame();
            Assets.MenuItems.NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
            MenuControllerScript.ShowMenuItems = true;
            MenuControllerScript.ShowPauseMenu = true;
            MenuControllerScript.ShowTimer = true;


        }

        public static void ResetCurrentChallenge()
        {
            if (ChallengeManager != null)
            {
                ChallengeManager.ResetChallenge();
            }
        }

        /// <summary>
        /// Clears the old destination's flag and restores its colour, flags the new segment, and
        /// moves the maze's destination marker to the new segment's x and z with y fixed at 0.01.
        /// The new segment's colour is not set here. A null segment throws at the first assignment.
        /// </summary>
        public static void SetDesitnationRoadSegment(RoadSegment segment)
        {
            if (DestinationSegment != null)
            {
                DestinationSegment.IsDestinationSegment = false;
                DestinationSegment.SetColour();
            }

            segment.IsDestinationSegment = true;
            DestinationSegment = segment;
            m_MazeManager.SetDestinationPosition(new Vector3(DestinationSegment.Position.x, 0.01f, DestinationSegment.Position.z));
        }

        public static RoadSegment StartingSegment;

        /// <summary>
        /// Follows the same pattern as SetDesitnationRoadSegment for the start, but places no
        /// marker.
        /// </summary>
        public static void SetStartingRoadSegment(RoadSegment segment)
        {
            if (StartingSegment != null)
            {
                StartingSegment.IsStartingSegment = false;
                StartingSegment.SetColour();
            }
            segment.IsStartingSegment = true;
            StartingSegment = segment;
        }




        /// <summary>
        /// Set true by PlayerHasReachedDestination and reset by Initlaize, SetupTimeTrial and
        /// SetNewGame. While true, it blocks both a repeated arrival and the timer's failure path.
        /// </summary>
        public static bool IsGameComplete { get; set; }
        public static bool IsGpsEnabled { get; set; }

        /// <summary>
        /// Ends a mission. A call after completion does nothing. With an active challenge that
        /// still has collectables left, it only pulses the counter and returns, so the mission
        /// stays open until they are collected.
        /// </summary>
        public static void PlayerHasReachedDestination()
        {
            if(IsGameComplete)
            {
                return;
            }

            if(ChallengeManager.HasActiveChallenge && ChallengeManager.CollectablesRemaining > 0)
            {
                MenuControllerScript.Current.PulseCollectableText(2);
                return;
            }
            
            // Set before any other step, so that the timer's elapsed handler and any repeated
            // arrival both return early.
            IsGameComplete = true;

            if (Character.SelectedCar.IsOvertaking)
            {
                Player.Current.HasCompletedALevelOvertaking = 1;
                var achievement = new RoadRageAchievement();
                achievement.Unlock();
            }
            // Both the car the character rides in and the car highlighted for selection go back to
            // normal speed and state; these can be different cars.
            Character.SelectedCar.SetCarSpeedAndStateBackToNormal();
            SelectedCar.SetCarSpeedAndStateBackToNormal();
            Assets.PointsOfInterest.PointOfInterestManager.Current.ForceLeaveCurrent();
            Assets.Camera.MobileCamera.Current.StopCameraFollowingObject();
            MenuControllerScript.DisableUi();

            // Pausing freezes SecondsRemaining, which the score and the under-five-seconds
            // achievement read later.
            PauseTimer();
            
            Assets.MusicAndSound.MusicManager.PlayLevelCompleteSound();

            // Mission statistics count only normal missions, not time trials.
            if (!TimeTrialManager.HasActiveTimeTrial)
            {
                Player.Current.NumberOfMissionsCompleted++;
                if (EnviroSky.instance != null)
                {
                    var time = EnviroSky.instance.GameTime;

                    int hours = time.Hours;

                    // Sky time from 8:00 up to, but not including, 18:00 counts as day. For
                    // example, 17:59 counts as day and 18:00 as night.
                    if (hours >= 8 && hours < 18)
                    {
                        Player.Current.NumberOfMissionsCompletedInDay++;
                    }
                    else
                    {
                        Player.Current.NumberOfMissionsCompletedInNight++;
                    }

                    if (EnviroSky.instance.Weather.curWetness > 0)
                    {
                        Player.Current.NumberOfMissionsCompleteInRain++;
                    }

                }

                // Each listed character prefab name has its own counter; any other name counts
                // towards none of them.
                switch (Character.PrefabName)
                {
                    case "VincentPrefab":
                        Player.Current.NumberOfMissionsCompletedWithVincent++;
                        break;
                    case "LolaPrefab":
                        Player.Current.NumberOfMissionsCompletedWithLola++;
                        break;
                    case "TheBossPrefab":
                        Player.Current.NumberOfMissionsCompletedWithTheBoss++;
                        break;
                    case "EvePrefab":
                        Player.Current.NumberOfMissionsCompletedWithEve++;
                        break;
                    case "MiaPrefab":
                        Player.Current.NumberOfMissionsCompletedWithMia++;
                        break;
                    case "CarlPrefab":
                        Player.Current.NumberOfMissionsCompletedWithCarl++;
                        break;
                }
            }
          
           

            Assets.Instructions.InformationMessageManager.ClearAllMessages();

            if (Character.SelectedCar.CarType == CarType.CarPolicePrefab)
            {
                Player.Current.HasCompleteLevelInBackOfPoliceCar = 1;
            }

            // Finishing the HUD introduction level marks the tutorials as completed.
            if (Assets.Levels.SceneScripts.LevelManager.CurrentLevel.GetType() == typeof(Assets.Levels.SceneLogic.HudIntroductionLevel))
            {
                Player.Current.HasCompletedTutorials = 1;
            }

            var secondsRemaining = GameTimer.SecondsRemaining;

            // In a tutorial, the reported seconds are fixed at 10 instead of the timer's value.
            if (IsPlayingTutorial)
            {
                secondsRemaining = 10;
            }


            // Each RaiseAchievementEvent call sends a named event with a snapshot of the player's
            // counters. The three events here and the weather event from
            // FireTitleUpdate3Achievements are raised on every completion.
            var dataObject = new Dictionary<string, object>()
                                {  
                                    {"NumberOfLevelsCompleted", Player.Current.NumberOfMissionsCompleted},
                                    {"PlayerLevel", Convert.ToInt32(Player.Current.PlayerLevel)},
                                    {"SecondsRemaining", secondsRemaining},
                                    {"WasPlayerOvertaking", Player.Current.HasCompletedALevelOvertaking},
                                    {"NumberOfCarsUsedInLevel", Player.Current.NumberOfCarsEnteredInCurrentMission},
                                    {"IsPlayerInPoliceCar", Player.Current.HasCompleteLevelInBackOfPoliceCar},
                                    {"HasCompletedTurotial",Player.Current.HasCompletedTutorials},
                                    {"TotalNumberOfCarsPlayerHasGotIn",Player.Current.NumberOfCarsEntered}
                                };

            AchievementManager.Current.RaiseAchievementEvent("LevelCompleted", dataObject);

            var hitByAmbulanceData = new Dictionary<string, object>() 
                                { 
                                    {"TimesHitByambulance",Player.Current.NumberOfTimesHitByAmbulence},
                                };
            AchievementManager.Current.RaiseAchievementEvent("PlayerHitByambulance", hitByAmbulanceData);

            var closeToFinishData = new Dictionary<string, object>() 
                                { 
                                    {"WasPlayerCloseToTheFinish",Player.Current.WasPlayerCloseToFinishOnFail},
                                };
            AchievementManager.Current.RaiseAchievementEvent("LevelFailed", closeToFinishData);

            FireTitleUpdate3Achievements();
           


            ChallengeManager.RaiseAchievementEvent();
            HelipadManager.Current.RaiseAchievementEvent();

            // Achievements unlock only after the camera has snapped to the destination, and the
            // next step waits for the character to leave the car. Tutorials then show a dialog and
            // load the next level, time trials report the delivery and move straight to the next
            // mission, and normal missions show the score first.
            MobileCamera.Current.SnapCameraToDestinationWithAction(() => {
                
                AchievementManager.Current.UnlockAchievments();
            
            
                Character.GetOutOfCar(() =>
                    {
                        if (IsPlayingTutorial)
                        {
                            MenuControllerScript.ClearMenuItems();
                            MenuControllerScript.ClearHudMenuItems();
                            Dialog.Show("Congratulations",LevelManager.CurrentLevel.LevelCompleteMessage, "OK", "",(result) =>
                                {
                                    LevelManager.CurrentLevel.CleanUp();
                                    LevelManager.CurrentLevel.LoadNextLevel();
                                    MenuControllerScript.EnableUi();
                                }, false, true);

                        }
                        else if (TimeTrialManager.HasActiveTimeTrial)
                        {
                            TimeTrialManager.CharacterDelievered();
                            CheckForExpansionOpeningBeforeNewGame();
                        }
                        else
                        {
                            Dialog.ShowLevelComplete(GetScoreForCurrentLevel(), (result) =>
                                {
                                    // The timer is still paused at this point, so this reads the
                                    // time that was left on arrival.
                                    if (GameTimer.SecondsRemaining < 5)
                                    {
                                        var achievement = new InTheNickOfTimeAchievement();
                                        achievement.Unlock();
                                    }

                                    CheckForExpansionOpeningBeforeNewGame();
                                });
                        }
                    });
            });
        }

        /// <summary>
        /// Sends the day, night, midnight, storm, rain and per-character counters together as one
        /// "Weather" event.
        /// </summary>
        public static void FireTitleUpdate3Achievements()
        {
            var dataObject = new Dictionary<string, object>() 
                                { 
                                    {"NumberOfMissionsCompletedInDay",Player.Current.NumberOfMissionsCompletedInDay},
                                    {"NumberOfMissionsCompletedAtNight",Player.Current.NumberOfMissionsCompletedInNight},
                                    {"HasPlayedGameAtMidnight",Player.Current.HasPlayedTheGameAtMidnight},
                                    {"HasUsedAHelicopterInStorm",Player.Current.HasUsedHelicopterInThunderStorm},
                                    {"HasUsedBoostInStorm",Player.Current.HasUsedABoostInThunderStorm},
                                    {"NumberOfMissionsCompletedInRain",Player.Current.NumberOfMissionsCompleteInRain},
                                    {"NumberOfMissionsCompletedWithVincent",Player.Current.NumberOfMissionsCompletedWithVincent},
                                    {"NumberOfMissionsCompletedWithMia",Player.Current.NumberOfMissionsCompletedWithMia},
                                    {"NumberOfMissionsCompletedWithCarl",Player.Current.NumberOfMissionsCompletedWithCarl},
                                    {"NumberOfMissionsCompletedWithTheBoss",Player.Current.NumberOfMissionsCompletedWithTheBoss},
                                    {"NumberOfMissionsCompletedWithEve",Player.Current.NumberOfMissionsCompletedWithEve},
                                    {"NumberOfMissionsCompletedWithLola",Player.Current.NumberOfMissionsCompletedWithLola},
                                };

            AchievementManager.Current.RaiseAchievementEvent("Weather", dataObject);
        }

        /// <summary>
        /// Only the current state counts, so a paused game does not count as playing.
        /// </summary>
        public static bool IsPlayingGame
        {
            get { return (m_CurrentGameState == GameState.PlayingGame || m_CurrentGameState == GameState.PlayingTutorial); }
        } 
        
        /// <summary>
        /// Also true when the previous state is the tutorial, so a paused tutorial still counts as
        /// a tutorial for zoom, bounds and reported seconds.
        /// </summary>
        public static bool IsPlayingTutorial
        {
            get { return (m_CurrentGameState == GameState.PlayingTutorial || m_PreviousGameState == GameState.PlayingTutorial); }
        }

        public static bool IsGamePaused
        {
            get { return (m_CurrentGameState == GameState.Paused); }
        }

        public static bool IsAtStartMenu
        {
            get { return (m_CurrentGameState == GameState.StartMenu); }
        }

        public static bool IsAtCharacterSelectMenu
        {
            get { return (m_CurrentGameState == GameState.CharacterSelect); }
        }


        public static float DefaultPatienceReduction { get { return 1f; } }

        public static float PatienceReductionLevel { get; set; }



        /// <summary>
        /// PauseGame and ResumeGame must alternate. A second PauseGame in a row stores Paused as
        /// the previous state, and ResumeGame would then restore Paused. This stops every DOTween
        /// tween, the timer, the car and character animations, and the train audio.
        /// </summary>
        public static void PauseGame()
        {
            m_PreviousGameState = m_CurrentGameState;
            m_CurrentGameState = GameState.Paused;
            DOTween.PauseAll();
            PauseTimer();
            PauseAnimations();
            PauseSounds();
        }

        private static void PauseSounds()
        {
            foreach (var train in TrainStationManager.Current.Trains)
            {
                train.PauseAudioSource();
            }
        }

        private static void ResumeSounds()
        {
            foreach (var train in TrainStationManager.Current.Trains)
            {
                train.ResumeAudioSource();
            }

        }

        /// <summary>
        /// Uses Cars and Character, so it cannot run before Initlaize.
        /// </summary>
        private static void PauseAnimations()
        {
            foreach (var car in Cars)
            {
                car.PauseAnimation();
            }
            Character.PauseAnimation();
        }

        private static void ResumeAnimations()
        {
            foreach (var car in Cars)
            {
                car.ResumeAnimation();
            }
            Character.ResumeAnimation();
        }

        /// <summary>
        /// GameTimer must exist; SetupTimer creates it during Initlaize.
        /// </summary>
        public static void PauseTimer()
        {
            GameTimer.Pause();
        }

        /// <summary>
        /// This restores the state saved by PauseGame. Motion and sound restart when that state is
        /// PlayingGame or PlayingTutorial, and the timer only in PlayingGame (a tutorial never
        /// starts it), so a menu state comes back with its tweens still stopped.
        /// </summary>
        public static void ResumeGame()
        {
            m_CurrentGameState = m_PreviousGameState;

            if (IsPlayingGame)
            {
                DOTween.PlayAll();
                ResumeAnimations();
                ResumeSounds();
                if (m_CurrentGameState == GameState.PlayingGame && (Character.IsPlayerAtRoadSide || Character.IsPlayerInCar))
                {
                    
                    ResumeTimer();
                }

                Character.IfcharacterIsInHelicopterAndOnPadShowDestinationDialog();
            }
        }


        /// <summary>
        /// Called after SetupTimer so that a rebuilt timer only counts down once play is meant to
        /// continue.
        /// </summary>
        public static void ResumeTimer()
        {
            GameTimer.Begin();
        }

        public static void SetTimerTo1()
        {
            GameTimer.SetIntervalTo1();
        }

        /// <summary>
        /// Picks a destination from the existing start and sets both states to PlayingGame, so a
        /// later ResumeGame returns to play. It then sizes the timer, offers a challenge and starts
        /// the timer. The destination is chosen before the time is measured, so the allowance
        /// matches the new destination.
        /// </summary>
        public static void PlayGame()
        {
            CalculateNextDestination(StartingSegment.Position);
            m_CurrentGameState = GameState.PlayingGame;
            m_PreviousGameState = GameState.PlayingGame;
            m_TotalNumberOfSecondsForlevel = GetTimeForCurrentLevel();

            SetupTimer(m_TotalNumberOfSecondsForlevel);
            ChallengeManager.OfferChallenge();
            ResumeTimer();
        }

        /// <summary>
        /// Both states are set before SetupTimeTrial, whose ResumeGame copies the previous state
        /// back and so resumes into PlayingGame.
        /// </summary>
        public static void PlayTimeTrial()
        {
            m_CurrentGameState = GameState.PlayingGame;
            m_PreviousGameState = GameState.PlayingGame;
            SetupTimeTrial();
        }

        public static void RestetTimeTrial()
        {
            SetupTimeTrial();
        }

        
        /// <summary>
        /// Clears the completion flag, starts a new trial, picks a destination at the trial's
        /// distance, copies the trial's collectables and builds the timer from the trial's starting
        /// time. ResumeGame then starts that timer only if the character is at the roadside or in a
        /// car.
        /// </summary>
        private static void SetupTimeTrial()
        {
            IsGameComplete = false;
            TimeTrialManager.SetNewTimeTrial();
            CalculateNextDestinationForTimeTrial(StartingSegment.Position);
            Collectables = RoadManager.TimeTrialManager.Collectables.ToArray();

            RoadManager.m_TotalNumberOfSecondsForlevel = TimeTrialManager.StartingTime;

            SetupTimer(m_TotalNumberOfSecondsForlevel);
            ResumeGame();
        }


        /// <summary>
        /// Only the current state changes; IsPlayingTutorial is already true from it alone.
        /// </summary>
        public static void PlayTutorial()
        {
            m_CurrentGameState = GameState.PlayingTutorial;
        }

        public static void StartMenu()
        {
            m_CurrentGameState = GameState.StartMenu;
        }

        public static void CharacterSelect()
        {
            m_CurrentGameState = GameState.CharacterSelect;
        }

        /// <summary>
        /// The timer and the hiding of tall buildings run even while paused. The character,
        /// collectables, challenge, time trial, traffic-flow segments, cars, car picking, points of
        /// interest and ducks run only when the game is not paused. The selected car's highlight
        /// updates on every call.
        /// </summary>
        public static void UpdateManager()
        {
            MenuControllerScript.HasButtonBeenPressed = false;

            GameTimer.Update();

            for (int i = 0; i < m_MazeManager.TallBuildings.Count(); i++)
            {
                var building = m_MazeManager.TallBuildings.ElementAt(i);
                // A building is hidden while it contains the point 0.3 units along the camera's
                // forward direction, so it cannot block the view from inside.
                building.SetActive(!building.DoesModelContainPosition(MobileCamera.Current.MainCamera.transform.position + (MobileCamera.Current.MainCamera.transform.forward * 0.3f)));
            }

            if (IsGamePaused == false)
            {
                Character.Update();


                if (Character.SelectedCar != null && Character.IsPlayerInCar)
                {
                    if (Collectables != null)
                    {
                        // Collectables are checked only while the character is in a car, and each
                        // one is checked twice: once against that car and once against the
                        // character.
                        for (int i = 0; i < Collectables.Count(); i++)
                        {
                            Collectables.ElementAt(i).UpdateCollectable(Character.SelectedCar, false);
                            Collectables.ElementAt(i).UpdateCollectable(Character);
                        }
                    }

                    ChallengeManager.Update(Character.SelectedCar);
                }

                TimeTrialManager.Update();

                for (int y = 0; y < RoadSegmentsWithTrafficFlow.Count(); y++)
                {
                    var segment = RoadSegmentsWithTrafficFlow.ElementAt(y);
                    segment.Update();
                    segment.SetColour();
                }

                // Every car's flag is cleared before any car moves, so UpdateCarPosition can tell
                // which cars this pass has already moved.
                for (int i = 0; i < Cars.Count(); i++)
                {
                    Cars.ElementAt(i).HasBeenUpdated = false;
                }

                // The order of Cars does not decide which car moves first, because
                // UpdateCarPosition moves a blocking car ahead before the car behind it.
                for (int i = 0; i < Cars.Count(); i++)
                {
                    UpdateCarPosition(Cars.ElementAt(i));
                }

                if (CanUserSelectCar)
                {
                    GameObject objectUserClickedOn;
                    if (MobileCamera.Current.GetRayCastObject(out objectUserClickedOn))
                    {
                        Car userSelectedCar =
                            Cars.FirstOrDefault(c => c.CarGameObject == objectUserClickedOn);
                        if (userSelectedCar != null)
                        {
                            // Clicking the selected car again only re-marks it, which avoids the
                            // setter's deselect and its traffic-flow recompute.
                            if (userSelectedCar != SelectedCar)
                            {
                                SelectedCar = userSelectedCar;
                            }
                            else
                            {
                                SelectedCar.IsSelected = true; 
                            }
                        }
                    }
                }

                PointOfInterestManager.Current.Update();
                DuckManager.Current.Update();
              
            }

            if(SelectedCar != null)
            {
                SelectedCar.UpdateHighlight();
            }
        }

        /// <summary>
        /// Each car moves at most once per pass. The car ahead is moved first, so the blocking test
        /// uses its new position. If that car still blocks, this car stops, unless it is ending an
        /// overtake, in which case it keeps updating. The flag is set before recursing, so a ring
        /// of cars each behind another ends the recursion instead of looping.
        /// </summary>
        private static void UpdateCarPosition(Car carToMove)
        {
            if (carToMove.HasBeenUpdated)
            {
                return;
            }

            carToMove.HasBeenUpdated = true;

            var carInFront = carToMove.TryGetCarInFront(carToMove.Length);

            if (carInFront != null)
            {
                if (!carInFront.HasBeenUpdated)
                {
                    UpdateCarPosition(carInFront);
                }

                if (carToMove.IsCarInfront(carToMove.Length))
                {
                    if (carToMove.IsStoppingOvertaking)
                    {
                        carToMove.Update();
                    }
                    else
                    {
                        carToMove.SetCarAsStationary();
                    }
                    return;
                }
            }

            carToMove.Update();

        }

        
        /// <summary>
        /// Advances the mission level, which widens the next destination radius by one (level 4
        /// gives 9), and refreshes tolls. If an expansion has just opened, the camera moves to that
        /// expansion's opening view with its bounds off. After the dialog, the rotation is
        /// restored, the bounds are re-enabled, and SetNewGame's camera snap brings the view back
        /// to the character.
        /// </summary>
        public static void CheckForExpansionOpeningBeforeNewGame()
        {
            Player.Current.MissionLevel = Player.Current.MissionLevel +1;
            UpdateTollRoads();
            var newExpansion =m_Expansions.FirstOrDefault(e => e.HasJustOpened);

            if (newExpansion != null)
            {
                MobileCamera.Current.CamearBoundsEnabled = false;
                var previousRoation = MobileCamera.Current.MainCamera.transform.rotation;

                MobileCamera.Current.MainCamera.transform.position = newExpansion.OpeningCameraPosition;
                MobileCamera.Current.MainCamera.transform.rotation = newExpansion.OpeningCameraRotation;
                
                Dialog.Show("Congratulations", "A new area of the city is now open", "OK", "", (DialogResult result) => {
                        MobileCamera.Current.MainCamera.transform.rotation = previousRoation;
                        MobileCamera.Current.CamearBoundsEnabled = true;
                        SetNewGame();
                }, true, true);
            }
            else
            {
                SetNewGame();
            }
        }

        /// <summary>
        /// Cleans up the old collectables and GPS routes, then SetUpCharacter picks a new start,
        /// destination and nearest car. Time trials keep the running timer and add 30 seconds to
        /// it, to the trial and to the scoring total. Normal missions get a new timer sized from
        /// the new distance. The timer resumes only after the camera snap, and only if the game is
        /// not paused. The player's data is saved at the end.
        /// </summary>
        public static void SetNewGame()
        {
            if (Collectables != null)
            {
                for (int i = 0; i < Collectables.Count(); i++)
                {
                    Collectables.ElementAt(i).CleanUp();
                }
            }

            SetCollectables();

            foreach (var car in Cars)
            {
                car.GpsHelper.CleanUp();
            }

            IsGameComplete = false;
            SetUpCharacter(null);

            if (TimeTrialManager.HasActiveTimeTrial)
            {
                TimeTrialManager.SetCollectables();
                Collectables = TimeTrialManager.Collectables.ToArray();
                TimeTrialManager.ExtendTime(30);
                m_TotalNumberOfSecondsForlevel = m_TotalNumberOfSecondsForlevel + 30;
                GameTimer.ExtendInterval(30);
            }
            else
            {
                m_TotalNumberOfSecondsForlevel = GetTimeForCurrentLevel();
                SetupTimer(m_TotalNumberOfSecondsForlevel);
            }
            
            Assets.MenuItems.NewUI.ButtonMenu.MenuControllerScript.SupressChildren = true;
            MobileCamera.Current.SnapCameraToCharacterWithAction(() =>
            {
              
                if (!IsGamePaused)
                {
                    if (!DialogController.HasActiveDialogs())
                    {
                        Assets.MenuItems.NewUI.UiFocusHelper.ResetPreviouslySelectedGameObject();
                    }
                    
                    ResumeTimer();
                }
            });
            // From here on, UpdateManager lets the player pick a car by clicking it.
            CanUserSelectCar = true;

            if (!RoadManager.TimeTrialManager.HasActiveTimeTrial)
            {
                ChallengeManager.OfferChallenge();
                Player.Current.SetDefaultPowerUpCounts();
            }
            else
            {
               Player.Current.IncrementDefaulPowerUps();
            }
            
            Player.Current.Save();
            MenuControllerScript.EnableUi();
        }

        internal static void SetCarOnSideOfPlayer(Car car, RoadSegment roadSegment)
        {
            car.SetCarOnSideOfPlayer(Character.Direction, roadSegment);

        }

        internal static void SetCarOnOppositeSideOfPlayer(Car car, RoadSegment roadSegment)
        {
            car.SetCarOnOppositePlayerSide(Character.Direction, roadSegment);
        }

        /// <summary>
        /// Tutorials get a tighter zoom limit than normal play.
        /// </summary>
        internal static float GetMaxZoom()
        {
            if (RoadManager.IsPlayingTutorial)
            {
                return 4.5f;
            }

            return 10f;
        }

        /// <summary>
        /// The score is the share of time left times 1000 per player level (1000 at level zero),
        /// with 100 as the floor when rounding gives zero, multiplied by the power-up multiplier.
        /// Example: 60 of 240 seconds left at level 3 gives 0.25 × 3000 = 750. Convert.ToInt32 on a
        /// decimal rounds halves to even.
        /// </summary>
        public static int GetScoreForCurrentLevel()
        {
            decimal percentage = Convert.ToDecimal(GameTimer.SecondsRemaining) / Convert.ToDecimal(m_TotalNumberOfSecondsForlevel);
            
            decimal maxScorePossible = Convert.ToDecimal(Player.Current.PlayerLevel) * 1000;

            if (maxScorePossible == decimal.Zero)
            {
                maxScorePossible = 1000;
            }

            var score = Convert.ToInt32(maxScorePossible * percentage);

            if (score == 0)
            {
                score = 100;
            }

            return score * CharacterPowerUp.Current.XpMultipler;
        }

        /// <summary>
        /// Taxicab distance on x and z between start and destination; both segments must be set.
        /// Example: a start at x 10, z 5 and a destination at x 22, z -3 give 12 + 8 = 20, which
        /// GetTimeForCurrentLevel turns into 210 seconds.
        /// </summary>
        public static float DistancefromStartToFinish
        {
            get
            {
                var diffX = Math.Abs(StartingSegment.Position.x - DestinationSegment.Position.x);
                var diffZ = Math.Abs(StartingSegment.Position.z - DestinationSegment.Position.z);
                return diffX + diffZ;
            }
        }

        public static bool HasPlayerUsedHelicopterInCurrentMission { get; set; }
        public static bool HasPlayerUsedTrainInCurrentMission { get; set; }

        public static ParticleSystem CarFlames { get; set; }

        /// <summary>
        /// Registers scene objects found by name. GameObject.Find returns null for a missing or
        /// inactive object, and that null is passed on unchanged. The statues get indices 1 to 5,
        /// and both carriages get the same fixed offset vector.
        /// </summary>
        public static void AddMainPointsOfInterest()
        {
            #region Statue points of interest

            var statue1 = GameObject.Find("Statue1");
            PointOfInterestManager.Current.AddPointOfinterest(statue1, 1);

            var statue2 = GameObject.Find("Statue2");
            PointOfInterestManager.Current.AddPointOfinterest(statue2, 2);

            var statue3 = GameObject.Find("Statue3");
            PointOfInterestManager.Current.AddPointOfinterest(statue3, 3);

            var statue4 = GameObject.Find("Statue4");
            PointOfInterestManager.Current.AddPointOfinterest(statue4, 4);

            var statue5 = GameObject.Find("Statue5");
            PointOfInterestManager.Current.AddPointOfinterest(statue5, 5) ;

            #endregion

            #region Train carriages

            var trainCarriage = GameObject.Find("TrainCarriage");
                
            PointOfInterestManager.Current.AddMovingPointOfInterest<MovingPointOfInterest>(trainCarriage, new Vector3(1f, 2.5f, 8.6f));

            var trainCarriage1 = GameObject.Find("TrainCarriage (1)");
            PointOfInterestManager.Current.AddMovingPointOfInterest<MovingPointOfInterest>(trainCarriage1, new Vector3(1f, 2.5f, 8.6f));

            

            #endregion
        }

        /// <summary>
        /// Returns false after showing a message when SteamManager is not initialized, and true
        /// otherwise. It neither retries nor exits.
        /// </summary>
        public static bool IsSteamClientRunning()
        {
            if (!SteamManager.Initialized)
            {
                Dialog.Show("Steam not running", "Hitchhiker requires steam to be running while you play. Please launch steam and restart the game");
                return false;
            }

            return true;
        }

        #endregion

        public static bool ShowFPSCounter = false;
    }
}
