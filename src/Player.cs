/*
 * Holds one player's progress, power-up stock, coins and settings in a single lazily created
 * instance, and moves them between memory, local key-value storage and a cloud dictionary.
 * Gameplay code asks the Has...Remaining checks and calls the PlayerUsed... methods, which spend
 * default stock before purchased stock unless the tutorial or a gold power-up makes that kind
 * free. Save writes through SetInt and SetFloat, which prefix keys with the signed-in user id and,
 * under such a user, refuse to lower a stored value unless told to; Load reads the same keys back.
 * ValuesToSave and SetRecordsfromCloud form the cloud round trip, and the latter flags settings so
 * UpdateSettingsIfNeeded reapplies them later. The side of the road is staged with SetSideOfRoad
 * and only takes effect in EnforceSideOfRoad.
 */
using Assets.Characters;
using Assets.Levels.SceneScripts;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets
{
    public class Player
    {
        #region Private Members

        /// <summary>
        /// Label text returned in place of a count whenever a power-up kind is unlimited, so the UI
        /// shows the infinity sign instead of a number.
        /// </summary>
        private const string Infinity = "∞";
        /// <summary>
        /// The shared instance behind Current; it stays null until Current is first read and is not
        /// replaced anywhere in this class afterward.
        /// </summary>
        private static Player m_CurrentPlayer;
        /// <summary>
        /// Source of the player name and id. Every member that touches it assumes
        /// SetPlayerNameProvider has already run, which Current makes sure of before calling Load.
        /// </summary>
        private IPlayerNameProvider m_PlayerNameProvider;

        /// <summary>
        /// Id of the user whose keys are in use. When null or empty, storage keys are the bare
        /// property names; otherwise GetInt, GetFloat, SetInt and SetFloat all use "id-Name", so
        /// each user keeps a separate set of values on the same device.
        /// </summary>
        private string m_CurrentXboxUser;
        /// <summary>
        /// Raised by SetRecordsfromCloud and cleared by UpdateSettingsIfNeeded once quality, sound
        /// and toll roads have been reapplied.
        /// </summary>
        private bool m_ShouldEnforceSettings;
        /// <summary>
        /// The stored volume level. GameVolume only returns it while sound is enabled, whereas
        /// ValuesToSave and SaveSettings read this field directly.
        /// </summary>
        private float m_GameVoulme;

        /// <summary>
        /// These public int fields are counters or 0/1 flags, and Save, ValuesToSave and
        /// LoadLocalValues persist them under keys spelled exactly like the field names, so
        /// renaming a field without its key string separates it from the saved value.
        /// </summary>
        public int NumberOfTimesHitByAmbulence;
        public int HasCompleteLevelInBackOfPoliceCar;
        public int HasCompletedALevelOvertaking;
        public int HasCompletedTutorials;
        public int WasPlayerCloseToFinishOnFail;

        public int NumberOfCarsEntered;
        public int NumberOfMissionsCompleted;
        public int NumberOfMissionsFailed;
        public int NumberOfBoostsUsed;
        public int NumberOfUTurnsUsed;
        public int NumberOfRoadCrossedUsed;
        public int NumberOfTurnsUsed;
        public int NumberOfOvertakesUsed;
        public int NumberOfRetrysUsed;
        public int NumberOfTrainTicketsUsed;
        public int NumberOfHelicopterTicketsUsed;

        public int HasVisitedPOI1;
        public int HasVisitedPOI2;
        public int HasVisitedPOI3;
        public int HasVisitedPOI4;
        public int HasVisitedPOI5;
        public int NumberOfPOIVisited;

        public int NumberOfDucksSelected;

        public int NumberOfMissionsCompletedInDay;
        public int NumberOfMissionsCompletedInNight;
        public int NumberOfMissionsCompleteInRain;
        public int HasPlayedTheGameAtMidnight;

        public int HasUsedABoostInThunderStorm;
        public int HasUsedHelicopterInThunderStorm;

        public int NumberOfMissionsCompletedWithVincent;
        public int NumberOfMissionsCompletedWithMia;
        public int NumberOfMissionsCompletedWithCarl;
        public int NumberOfMissionsCompletedWithLola;
        public int NumberOfMissionsCompletedWithTheBoss;
        public int NumberOfMissionsCompletedWithEve;

        public int NumberOfHelicoptersEntered;
        public int NumberOfTrainsEntered;
        public int HasCompletedLapInTrain;
        public int HasWaitedAtTrainCrossing;
        public int HasWalkedAroundPark;
        public int HasAchievedAGradeWithTimeTrial;
        public int NumberOfTimeTrialsCompleted;
        public int HasUsedAllTransportTypes;

        /// <summary>
        /// A gold flag makes its power-up kind unlimited: the matching label shows the infinity
        /// sign, the Has...Remaining check passes and the PlayerUsed... method spends nothing.
        /// These flags are written by SaveGoldPowerUps, not by Save.
        /// </summary>
        public bool HasGoldBoots;
        public bool HasGoldCrossRoad;
        public bool HasGoldOvertakes;
        public bool HasGoldUTurns;
        public bool HasGoldTurns;
        public bool HasGoldTrainTickets;
        public bool HasGoldHelicopterTickets;

        /// <summary>
        /// Staged side of the road written by SetSideOfRoad; the public SideOfRoad property only
        /// takes this value when EnforceSideOfRoad runs.
        /// </summary>
        private SideOfRoad m_SideOfRoad;

        #endregion Private Members

        #region Propertys

        /// <summary>
        /// The side currently in force. LoadLocalValues sets it together with m_SideOfRoad, while
        /// SetRecordsfromCloud assigns only this property.
        /// </summary>
        public SideOfRoad SideOfRoad { get; private set; }

        /// <summary>
        /// Builds the one instance on first read. The name provider is set before Load because Load
        /// calls into it, and FirstTimeSetup runs after Load because it tests HasPlayedBefore,
        /// which Load reads from storage. FirstTimeSetup also writes through m_CurrentPlayer, so
        /// the field is assigned before it runs.
        /// </summary>
        public static Player Current
        {
            get
            {
                if (m_CurrentPlayer == null)
                {
                    m_CurrentPlayer = new Player();
                    m_CurrentPlayer.SetPlayerNameProvider();
                    m_CurrentPlayer.Load();

                    m_CurrentPlayer.FirstTimeSetup();
                }

                return m_CurrentPlayer;
            }
        }

        /// <summary>
        /// Both name properties pass straight through to the provider and fail if it has not been
        /// set, which cannot happen when the instance comes from Current.
        /// </summary>
        public string PlayerName
        {
            get { return m_PlayerNameProvider.PlayerName; }
        }

        public bool CanEditPlayerName
        {
            get { return m_PlayerNameProvider.CanEditName; }
        }

        /// <summary>
        /// Chooses which set of stored keys is in use. The first branch runs once per device, since
        /// HasSyncedProgressWithXboxLive is stored under a bare key; the second only reloads when
        /// the reported user id differs from the one already in use.
        /// </summary>
        public void SignPlayerIn()
        {
            //if this is the first time logging into xbox live
            //we need to check for saved xbox progress
            //we will do this by getting the player id
            //load all the data for the player without the prefex
            //then turn on the flag
            //then load the with of the prefex

            if (!HasSyncedProgressWithXboxLive)
            {
                // Clearing the id makes Load read the unprefixed keys, that is, the progress kept
                // on this device with no user signed in.
                m_CurrentXboxUser = null;
                Load();

                // Set after Load, because Load has just overwritten this flag from storage. From
                // here on the id is set, so the next Save writes the device values under "id-Name"
                // keys; as SetInt and SetFloat keep the larger of stored and new for most keys,
                // device progress merges into the user's stored progress instead of replacing a
                // higher value.
                HasSyncedProgressWithXboxLive = true;
                m_CurrentXboxUser = m_PlayerNameProvider.PlayerGuid;

                m_PlayerNameProvider.LoadPlayerData();
            }
            else
            {
                // On a fresh launch the id starts null, so the first sign-in after an earlier sync
                // always reloads under the user's prefix. Later sign-ins by the same user keep
                // unsaved in-memory values; a new id, say A replaced by B, switches all keys to
                // "B-..." and Load replaces every loaded value.
                if (m_CurrentXboxUser != m_PlayerNameProvider.PlayerGuid)
                {
                    m_CurrentXboxUser = m_PlayerNameProvider.PlayerGuid;
                    Load();
                }
            }
        }

        /// <summary>
        /// Applies settings that SetRecordsfromCloud brought in, once per cloud load; with nothing
        /// pending the call does nothing.
        /// </summary>
        public void UpdateSettingsIfNeeded()
        {
            if (m_ShouldEnforceSettings)
            {
                EnforceSettings();
                RoadManager.UpdateTollRoads();

                //so we dont keep enforcing settings if we do a few updates within a second
                m_ShouldEnforceSettings = false;
            }
        }

        public bool HasReviewedGame { get; set; }

        public int NumberOfTimesAskedForReview { get; set; }

        public string PlayerGuid
        {
            get { return m_PlayerNameProvider.PlayerGuid; }
        }

        #endregion Propertys

        #region Misc Methods

        /// <summary>
        /// Creates the provider only when none is set, so repeated calls keep the existing instance
        /// and whatever it already loaded.
        /// </summary>
        public void SetPlayerNameProvider()
        {
            if (m_PlayerNameProvider == null)
                m_PlayerNameProvider = new SteamPlayerNameProvider();
        }

        /// <summary>
        /// The provider holds the name; nothing in this class stores it, and SaveSettings asks the
        /// provider to save.
        /// </summary>
        public void SetPlayerName(string playerName)
        {
            m_PlayerNameProvider.SetPlayerName(playerName);
        }

        /// <summary>
        /// Reads as 0 while sound is disabled without touching the stored level, so turning sound
        /// back on returns the earlier volume. The setter always writes the stored level, whatever
        /// the sound state.
        /// </summary>
        public float GameVolume
        {
            get
            {
                if (RoadManager.SoundEnabled)
                    return m_GameVoulme;
                else
                {
                    return 0f;
                }
            }
            set { m_GameVoulme = value; }
        }

        /// <summary>
        /// Set to 2 by FirstTimeSetup and by LoadLocalValues for a profile that has never saved;
        /// EnforceSettings passes the quality on through LevelManager.
        /// </summary>
        public int QualityLevel { get; set; }

        public int NumberOfChallengesCompleted { get; set; }
        public int HasCompletedExtremeChalange { get; set; }
        public int HasLeveledUpWithAChallenge { get; set; }
        public int HasCompletedExtremeChallengeWithTimeToSpare { get; set; }
        public int HasUsedAllDefaultPowerUpsInAMission { get; set; }

        public bool HasPlayedBefore { get; set; }
        public bool HasSyncedProgressWithXboxLive { get; private set; }

        public int NumberOfPurchasedRetrys { get; set; }
        public int NumberOfDefaultRetrys { get; set; }
        /// <summary>
        /// Each Remaining property is the default stock plus the purchased stock, for example 1
        /// default retry and 4 purchased give 5; the PlayerUsed... methods spend the default part
        /// first.
        /// </summary>
        public int NumberOfRetrysRemaining { get { return NumberOfDefaultRetrys + NumberOfPurchasedRetrys; } }

        public int NumberOfPurcasedBoosts { get; set; }
        public int NumberOfDefaultBoosts { get; set; }
        public int NumberOfBoostRemaining { get { return NumberOfDefaultBoosts + NumberOfPurcasedBoosts; } }

        public int NumberOfPurchasedTurnArounds { get; set; }
        public int NumberOfDefaultTurnArounds { get; set; }
        public int NumberOfTurnAroundsRemaining { get { return NumberOfDefaultTurnArounds + NumberOfPurchasedTurnArounds; } }

        public int NumberOfPurchasedOvertakes { get; set; }
        public int NumberOfDefaultOvertakes { get; set; }
        public int NumberOfOvertakesRemaining { get { return NumberOfDefaultOvertakes + NumberOfPurchasedOvertakes; } }

        public int NumberOfPurchasedTurns { get; set; }
        public int NumberOfDefaultTurns { get; set; }
        public int NumberOfTurnsRemaining { get { return NumberOfDefaultTurns + NumberOfPurchasedTurns; } }

        public int NumberOfPurchasedRoadCrosses { get; set; }
        public int NumberOfDefaultRoadCrosses { get; set; }
        public int NumberOfRoadCrossesRemaining { get { return NumberOfDefaultRoadCrosses + NumberOfPurchasedRoadCrosses; } }

        public int NumberOfPurchasedTrainTickets { get; set; }
        public int NumberOfDefaultTrainTickets { get; set; }
        public int NumberOfTrainTicketsRemaining { get { return NumberOfDefaultTrainTickets + NumberOfPurchasedTrainTickets; } }

        public int NumberOfPurchasedHelicopterTickets { get; set; }
        public int NumberOfDefaultHelicopterTickets { get; set; }
        public int NumberOfHelicopterTicketsRemaining { get { return NumberOfDefaultHelicopterTickets + NumberOfPurchasedHelicopterTickets; } }

        /// <summary>
        /// Returns 1 only when all five flags equal exactly 1; any other value, including 2, counts
        /// as not visited. Being computed, it is not part of any save.
        /// </summary>
        public int HasVisitedAllPOI { get { return HasVisitedPOI1 == 1 && HasVisitedPOI2 == 1 && HasVisitedPOI3 == 1 && HasVisitedPOI4 == 1 && HasVisitedPOI5 == 1 ? 1 : 0; } }
        /// <summary>
        /// Private setter: the balance changes only through AwardCoins, UseCoins, the setup methods
        /// and loading from storage or the cloud.
        /// </summary>
        public int CoinCount { get; private set; }
        public float PlayerXP { get; set; }
        /// <summary>
        /// A float even though this class only moves it in whole steps; the score methods compare
        /// it against an integer loop counter.
        /// </summary>
        public float PlayerLevel { get; private set; }
        public int MissionLevel { get; set; }

        #endregion Misc Methods

        #region Gameplay Methods

        /// <summary>
        /// Adds exactly one level; PlayerXP is not touched here.
        /// </summary>
        public void IncreasePlayerLevel()
        {
            PlayerLevel = PlayerLevel + 1;
        }

        /// <summary>
        /// Sums i times 2000 for each whole i below PlayerLevel: level 1 gives 0, level 2 gives
        /// 2000, level 3 gives 0 + 2000 + 4000 = 6000. A fractional level such as 2.5 also runs i =
        /// 0, 1, 2 and gives 6000.
        /// </summary>
        public int GetScoreForStartOfCurrentLevel()
        {
            int score = 0;
            for (int i = 0; i < PlayerLevel; i++)
            {
                score += i * 2000;
            }
            return score;
        }

        /// <summary>
        /// The same sum carried one level further, so it equals the start score of the next level:
        /// level 1 gives 2000, level 3 gives 0 + 2000 + 4000 + 6000 = 12000. For whole levels the
        /// gap between start and end is PlayerLevel times 2000.
        /// </summary>
        public int GetScroreForEndOfCurrnetLevel()
        {
            int score = 0;
            for (int i = 0; i < (PlayerLevel + 1); i++)
            {
                score += i * 2000;
            }
            return score;
        }

        /// <summary>
        /// Cars are refreshed only when the staged side differs from the one in force, but the
        /// character's road segment is cleared and the character set up again on every call.
        /// </summary>
        public void EnforceSideOfRoad()
        {
            if (SideOfRoad != m_SideOfRoad)
            {
                SideOfRoad = m_SideOfRoad;
                RoadManager.RefreshCars();
            }
            RoadManager.Character.ClearCurrentRoadSegment();
            RoadManager.SetUpCharacter(null);
        }

        //we need to make sure the player can achieve these goals
        //however if the save data was incorrectly modified they wont get the achivments on steam
        public void SetAllAchievementGoals()
        {
            // These values change only in memory; a later Save writes them, and under a signed-in
            // user the keep-the-larger rule in SetInt and SetFloat lets them replace only lower
            // stored values.
            NumberOfMissionsCompleted = 100;
            PlayerLevel = 50f;
            HasCompletedALevelOvertaking = 1;

            NumberOfCarsEnteredInCurrentMission = 3;

            HasCompleteLevelInBackOfPoliceCar = 1;
            HasCompletedTutorials = 1;

            NumberOfCarsEntered = 100;
            NumberOfTimesHitByAmbulence = 1;
            WasPlayerCloseToFinishOnFail = 1;

            NumberOfBoostsUsed = 50;
            NumberOfOvertakesUsed = 50;
            NumberOfUTurnsUsed = 50;

            //challenges
            NumberOfChallengesCompleted = 20;
            HasCompletedExtremeChalange = 1;
            HasLeveledUpWithAChallenge = 1;
            HasCompletedExtremeChallengeWithTimeToSpare = 1;
            HasUsedAllDefaultPowerUpsInAMission = 1;

            HasWalkedAroundPark = 1;
            HasVisitedPOI1 = 1;
            HasVisitedPOI2 = 1;
            HasVisitedPOI3 = 1;
            HasVisitedPOI4 = 1;
            HasVisitedPOI5 = 1;
            NumberOfPOIVisited = 1;
            NumberOfDucksSelected = 1;

            HasCompletedLapInTrain = 1;
            NumberOfTrainsEntered = 1;
            NumberOfHelicoptersEntered = 1;
            HasWaitedAtTrainCrossing = 1;
            HasUsedAllTransportTypes = 1;

            HasAchievedAGradeWithTimeTrial = 1;
            NumberOfTimeTrialsCompleted = 1;

            NumberOfMissionsCompletedInDay = 5;
            NumberOfMissionsCompletedInNight = 5;

            NumberOfMissionsCompleteInRain = 1;
            HasPlayedTheGameAtMidnight = 1;
            HasUsedABoostInThunderStorm = 1;
            HasUsedHelicopterInThunderStorm = 1;

            NumberOfMissionsCompletedWithVincent = 1;
            NumberOfMissionsCompletedWithMia = 1;
            NumberOfMissionsCompletedWithCarl = 1;
            NumberOfMissionsCompletedWithLola = 1;
            NumberOfMissionsCompletedWithTheBoss = 1;
            NumberOfMissionsCompletedWithEve = 1;
        }

        #endregion Gameplay Methods

        #region First Time setup

        /// <summary>
        /// Coins are only raised to a floor of 6000, never lowered: 2500 becomes 6000 and 8000
        /// stays 8000. Usage counters, purchased stock and gold flags are zeroed and
        /// HasPlayedBefore is cleared, while achievement flags, challenge counts and default stocks
        /// other than retries keep their values.
        /// </summary>
        private void ResetPlayer()
        {
            // Only stages the side; SideOfRoad itself changes when EnforceSideOfRoad runs.
            SetSideOfRoad(SideOfRoad.Right);
            GameVolume = 1f;

            if (m_CurrentPlayer.CoinCount < 6000)
                m_CurrentPlayer.CoinCount = 6000;

            m_CurrentPlayer.NumberOfDefaultRetrys = 3;

            PlayerXP = 0;
            PlayerLevel = 1f;
            MissionLevel = 1;

            NumberOfCarsEntered = 0;
            NumberOfMissionsCompleted = 0;
            NumberOfMissionsFailed = 0;
            NumberOfBoostsUsed = 0;
            NumberOfUTurnsUsed = 0;
            NumberOfRoadCrossedUsed = 0;
            NumberOfTurnsUsed = 0;
            NumberOfOvertakesUsed = 0;
            NumberOfRetrysUsed = 0;
            NumberOfTrainTicketsUsed = 0;
            NumberOfHelicopterTicketsUsed = 0;

            NumberOfPurcasedBoosts = 0;
            NumberOfPurchasedRetrys = 0;
            NumberOfPurchasedOvertakes = 0;
            NumberOfPurchasedRetrys = 0;
            NumberOfPurchasedRoadCrosses = 0;
            NumberOfPurchasedTurnArounds = 0;
            NumberOfPurchasedTurns = 0;
            NumberOfPurchasedTrainTickets = 0;
            NumberOfPurchasedHelicopterTickets = 0;

            HasGoldBoots = false;
            HasGoldCrossRoad = false;
            HasGoldOvertakes = false;
            HasGoldTurns = false;
            HasGoldUTurns = false;
            HasGoldTrainTickets = false;
            HasGoldHelicopterTickets = false;

            HasPlayedBefore = false;
        }

        /// <summary>
        /// Runs only when HasPlayedBefore is false after loading, which holds until a Save or a
        /// cloud merge sets it. It gives 6000 coins, 3 default retries, level 1, mission level 1,
        /// quality 2 and volume 1, and stages the right side. Example: LoadLocalValues reads side 0
        /// and puts Left in force; this stages Right, and the next EnforceSideOfRoad switches to
        /// Right and refreshes cars.
        /// </summary>
        private void FirstTimeSetup()
        {
            if (!HasPlayedBefore)
            {
                SetSideOfRoad(SideOfRoad.Right);
                GameVolume = 1f;

                m_CurrentPlayer.CoinCount = 6000;
                m_CurrentPlayer.NumberOfDefaultRetrys = 3;

                m_CurrentPlayer.NumberOfTimesHitByAmbulence = 0;
                m_CurrentPlayer.HasCompletedTutorials = 0;
                m_CurrentPlayer.HasCompleteLevelInBackOfPoliceCar = 0;
                m_CurrentPlayer.HasCompletedALevelOvertaking = 0;

                MissionLevel = 1;
                PlayerLevel = 1f;
                QualityLevel = 2;
            }
        }

        #endregion First Time setup

        #region PowerUps

        /// <summary>
        /// Overwrites rather than adds: boosts 3, overtakes 1, turn-arounds 3, turns 3, road
        /// crosses 3, train and helicopter tickets 1 each. Purchased stock and default retries are
        /// left alone, and the cars-entered count for the current mission goes back to 0.
        /// </summary>
        public void SetDefaultPowerUpCounts()
        {
            NumberOfDefaultBoosts = 3;
            NumberOfDefaultOvertakes = 1;
            NumberOfDefaultTurnArounds = 3;
            NumberOfDefaultTurns = 3;
            NumberOfDefaultRoadCrosses = 3;
            NumberOfDefaultTrainTickets = 1;
            NumberOfDefaultHelicopterTickets = 1;
            NumberOfCarsEnteredInCurrentMission = 0;
        }

        /// <summary>
        /// Adds to the current defaults instead of resetting them: boosts 3 become 5, overtakes 1
        /// become 2, and turn-arounds, turns and road crosses each gain 2. Train and helicopter
        /// tickets and retries keep their values, and the mission's cars-entered count returns to
        /// 0.
        /// </summary>
        public void IncrementDefaulPowerUps()
        {
            NumberOfDefaultBoosts += 2;
            NumberOfDefaultOvertakes += 1;
            NumberOfDefaultTurnArounds += 2;
            NumberOfDefaultTurns += 2;
            NumberOfDefaultRoadCrosses += 2;
            NumberOfCarsEnteredInCurrentMission = 0;
        }

        /// <summary>
        /// Only ever reset to 0 by the two default power-up methods or set to 3 by
        /// SetAllAchievementGoals in this class; it is not saved or loaded.
        /// </summary>
        public int NumberOfCarsEnteredInCurrentMission { get; set; }

        /// <summary>
        /// Stages only; no refresh happens until EnforceSideOfRoad compares this against the side
        /// in force.
        /// </summary>
        public void SetSideOfRoad(SideOfRoad sideOfRoad)
        {
            m_SideOfRoad = sideOfRoad;
        }

        /// <summary>
        /// Sets all seven gold flags, then raises the menu's refresh flag; nothing is stored until
        /// SaveGoldPowerUps is called.
        /// </summary>
        public void EnableAllGoldPowerUps()
        {
            AwardGoldBoosts();
            AwardGoldCrossRoad();
            AwardGoldOvertake();
            AwardGoldTurns();
            AwardGoldUTurns();
            AwardGoldTrainTickets();
            AwardGoldHelicopterTickets();
            MenuControllerScript.RefreshMenuImages = true;
        }

        /// <summary>
        /// Clears the same seven flags directly and raises the same refresh flag, again leaving
        /// storage unchanged until SaveGoldPowerUps.
        /// </summary>
        public void DisableAllGoldPowerUps()
        {
            HasGoldBoots = false;
            HasGoldCrossRoad = false;
            HasGoldOvertakes = false;
            HasGoldTurns = false;
            HasGoldUTurns = false;
            HasGoldTrainTickets = false;
            HasGoldHelicopterTickets = false;
            MenuControllerScript.RefreshMenuImages = true;
        }

        public void AwardGoldBoosts()
        {
            HasGoldBoots = true;
        }

        public void AwardGoldCrossRoad()
        {
            HasGoldCrossRoad = true;
        }

        public void AwardGoldOvertake()
        {
            HasGoldOvertakes = true;
        }

        public void AwardGoldTurns()
        {
            HasGoldTurns = true;
        }

        public void AwardGoldUTurns()
        {
            HasGoldUTurns = true;
        }

        public void AwardGoldTrainTickets()
        {
            HasGoldTrainTickets = true;
        }

        public void AwardGoldHelicopterTickets()
        {
            HasGoldHelicopterTickets = true;
        }

        /// <summary>
        /// Adds coins to the current players balance
        /// </summary>
        /// <param name="amount">number of coins to add</param>
        public void AwardCoins(int amount)
        {
            // No bound or overflow check; a negative amount lowers the balance.
            CoinCount += amount;
        }

        /// <summary>
        /// Adjust the current players coins
        /// </summary>
        /// <param name="amount">number of coins to take</param>
        public void UseCoins(int amount)
        {
            // No lower bound: a balance of 100 minus 150 leaves -50, so any check that the player
            // can afford something has to happen before this call.
            CoinCount -= amount;
        }

        public void AwardRetrys(int number)
        {
            // Each Award method with a count adds only to purchased stock; defaults are untouched,
            // and a negative number lowers the stock without clamping.
            NumberOfPurchasedRetrys = NumberOfPurchasedRetrys + number;
        }

        public void AwardRoadCrosses(int number)
        {
            NumberOfPurchasedRoadCrosses = NumberOfPurchasedRoadCrosses + number;
        }

        public void AwardTurnArounds(int number)
        {
            NumberOfPurchasedTurnArounds = NumberOfPurchasedTurnArounds + number;
        }

        public void AwardBoosts(int number)
        {
            NumberOfPurcasedBoosts = NumberOfPurcasedBoosts + number;
        }

        public void AwardOvertakes(int number)
        {
            NumberOfPurchasedOvertakes = NumberOfPurchasedOvertakes + number;
        }

        public void AwardTurns(int number)
        {
            NumberOfPurchasedTurns = NumberOfPurchasedTurns + number;
        }

        public void AwardTrainTickets(int number)
        {
            NumberOfPurchasedTrainTickets = NumberOfPurchasedTrainTickets + number;
        }

        public void AwardHelicopterTickets(int number)
        {
            NumberOfPurchasedHelicopterTickets = NumberOfPurchasedHelicopterTickets + number;
        }

        /// <summary>
        /// Shows the infinity sign in the tutorial or when either this player's gold flag or the
        /// current character's gold power-up is set; otherwise it shows default plus purchased,
        /// such as "4".
        /// </summary>
        public string NumberOfOvertakesRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldOvertakes || CharacterPowerUp.Current.HasGoldOvertakes)
                    return Infinity;
                else
                    return NumberOfOvertakesRemaining.ToString();
            }
        }

        public string NumberOfBoostsRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldBoots || CharacterPowerUp.Current.HasGoldBoosts)
                    return Infinity;
                else
                    return NumberOfBoostRemaining.ToString();
            }
        }

        /// <summary>
        /// Turns look only at this player's gold flag; CharacterPowerUp is not consulted here, in
        /// HasTurnsRemaining or in PlayerUsedATurn.
        /// </summary>
        public string NumberOfTurnsRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldTurns)
                    return Infinity;
                else
                    return NumberOfTurnsRemaining.ToString();
            }
        }

        public string NumberOfTurnAroundsRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldUTurns || CharacterPowerUp.Current.HasGoldUTurns)
                    return Infinity;
                else
                    return NumberOfTurnAroundsRemaining.ToString();
            }
        }

        public string NumberOfRoadCrossesReminaingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldCrossRoad || CharacterPowerUp.Current.HasGoldRoadCrosses)
                    return Infinity;
                else
                    return NumberOfRoadCrossesRemaining.ToString();
            }
        }

        public string NumberOfTrainTicketsRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldTrainTickets || CharacterPowerUp.Current.HasGoldTrainTickets)
                    return Infinity;
                else
                    return NumberOfTrainTicketsRemaining.ToString();
            }
        }

        public string NumberOfHelicopterTicketsRemainingLabel
        {
            get
            {
                if (RoadManager.IsPlayingTutorial || HasGoldHelicopterTickets || CharacterPowerUp.Current.HasGoldHelicopterTickets)
                    return Infinity;
                else
                    return NumberOfHelicopterTicketsRemaining.ToString();
            }
        }

        /// <summary>
        /// Reading this property has a side effect: when the five default stocks tested here are
        /// all 0 it sets HasUsedAllDefaultPowerUpsInAMission to 1. Train and helicopter tickets and
        /// retries are not part of the test, and the getter never sets the flag back to 0.
        /// </summary>
        public bool HasPlayerUsedAllDefaultPowerUps
        {
            get
            {
                bool hasUsedAllDefaultPowerups = NumberOfDefaultBoosts == 0 && NumberOfDefaultTurnArounds == 0 && NumberOfDefaultTurns == 0 && NumberOfDefaultOvertakes == 0 && NumberOfDefaultRoadCrosses == 0;
                if (hasUsedAllDefaultPowerups)
                    HasUsedAllDefaultPowerUpsInAMission = 1;

                return hasUsedAllDefaultPowerups;
            }
        }

        /// <summary>
        /// True if the kind is free, through the tutorial or either gold source, or if any default
        /// or purchased stock is left.
        /// </summary>
        public bool HasRoadCrossesRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldCrossRoad || CharacterPowerUp.Current.HasGoldRoadCrosses || NumberOfRoadCrossesRemaining > 0; }
        }

        /// <summary>
        /// Free uses change nothing, not even the used counter. Otherwise one default is spent
        /// first, then one purchased; with both at 0 the purchased count drops to -1 and is clamped
        /// back to 0, yet NumberOfRoadCrossedUsed still rises by one.
        /// </summary>
        public void PlayerUsedAWalkAcrossTheRoad()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldCrossRoad && !CharacterPowerUp.Current.HasGoldRoadCrosses)
            {
                if (NumberOfDefaultRoadCrosses > 0)
                    --NumberOfDefaultRoadCrosses;
                else
                {
                    --NumberOfPurchasedRoadCrosses;
                    if (NumberOfPurchasedRoadCrosses < 0)
                        NumberOfPurchasedRoadCrosses = 0;

                }

                ++NumberOfRoadCrossedUsed;
            }
        }

        public bool HasTurnAroundsRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldUTurns || CharacterPowerUp.Current.HasGoldUTurns || NumberOfTurnAroundsRemaining > 0; }
        }

        /// <summary>
        /// Same order as road crosses: defaults 2 and purchased 5 become defaults 1 and purchased
        /// 5; defaults 0 and purchased 5 become purchased 4. NumberOfUTurnsUsed counts every paid
        /// use.
        /// </summary>
        public void PlayerUsedATurnAround()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldUTurns && !CharacterPowerUp.Current.HasGoldUTurns)
            {
                if (NumberOfDefaultTurnArounds > 0)
                    --NumberOfDefaultTurnArounds;
                else
                {
                    --NumberOfPurchasedTurnArounds;
                    if (NumberOfPurchasedTurnArounds < 0)
                        NumberOfPurchasedTurnArounds = 0;
                }

                ++NumberOfUTurnsUsed;
            }
        }

        public bool HasOvertakesRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldOvertakes || CharacterPowerUp.Current.HasGoldOvertakes || NumberOfOvertakesRemaining > 0; }
        }

        /// <summary>
        /// Free when the tutorial runs or either gold overtake flag is set; otherwise defaults go
        /// first and purchased stock is clamped at 0 before NumberOfOvertakesUsed is raised.
        /// </summary>
        public void PlayerUsedAOvertake()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldOvertakes && !CharacterPowerUp.Current.HasGoldOvertakes)
            {
                if (NumberOfDefaultOvertakes > 0)
                    --NumberOfDefaultOvertakes;
                else
                {
                    --NumberOfPurchasedOvertakes;
                    if (NumberOfPurchasedOvertakes < 0)
                        NumberOfPurchasedOvertakes = 0;
                }

                ++NumberOfOvertakesUsed;
            }
        }

        public bool HasTurnsRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldTurns || NumberOfTurnsRemaining > 0; }
        }

        /// <summary>
        /// Only the tutorial and this player's own gold flag make turns free; the spend order and
        /// the clamp at 0 match the other kinds.
        /// </summary>
        public void PlayerUsedATurn()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldTurns)
            {
                if (NumberOfDefaultTurns > 0)
                    --NumberOfDefaultTurns;
                else
                {
                    --NumberOfPurchasedTurns;
                    if (NumberOfPurchasedTurns < 0)
                        NumberOfPurchasedTurns = 0;
                }

                ++NumberOfTurnsUsed;
            }
        }

        public bool HasTrainTicketsRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldTrainTickets || CharacterPowerUp.Current.HasGoldTrainTickets || NumberOfTrainTicketsRemaining > 0; }
        }

        /// <summary>
        /// Train tickets follow the same default-then-purchased order; since defaults start at 1
        /// and IncrementDefaulPowerUps does not add to them, purchased tickets cover any use after
        /// the first.
        /// </summary>
        public void PlayerUsedATrainTicket()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldTrainTickets && !CharacterPowerUp.Current.HasGoldTrainTickets)
            {
                if (NumberOfDefaultTrainTickets > 0)
                    --NumberOfDefaultTrainTickets;
                else
                {
                    --NumberOfPurchasedTrainTickets;
                    if (NumberOfPurchasedTrainTickets < 0)
                        NumberOfPurchasedTrainTickets = 0;
                }

                ++NumberOfTrainTicketsUsed;
            }
        }

        public bool HasHelicopterTicketsRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldHelicopterTickets || CharacterPowerUp.Current.HasGoldHelicopterTickets || NumberOfHelicopterTicketsRemaining > 0; }
        }

        /// <summary>
        /// Helicopter tickets behave like train tickets: one default from SetDefaultPowerUpCounts,
        /// then purchased stock, with NumberOfHelicopterTicketsUsed raised on each paid use.
        /// </summary>
        public void PlayerUsedAHelicopterTicket()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldHelicopterTickets && !CharacterPowerUp.Current.HasGoldHelicopterTickets)
            {
                if (NumberOfDefaultHelicopterTickets > 0)
                    --NumberOfDefaultHelicopterTickets;
                else
                {
                    --NumberOfPurchasedHelicopterTickets;
                    if (NumberOfPurchasedHelicopterTickets < 0)
                        NumberOfPurchasedHelicopterTickets = 0;
                }

                ++NumberOfHelicopterTicketsUsed;
            }
        }

        public bool HasBoostRemaining
        {
            get { return RoadManager.IsPlayingTutorial || HasGoldBoots || CharacterPowerUp.Current.HasGoldBoosts || NumberOfBoostRemaining > 0; }
        }

        /// <summary>
        /// Boosts follow the same rules, with the gold flag spelled HasGoldBoots here and
        /// HasGoldBoosts on the character.
        /// </summary>
        public void PlayerUsedABoost()
        {
            if (!RoadManager.IsPlayingTutorial && !HasGoldBoots && !CharacterPowerUp.Current.HasGoldBoosts)
            {
                if (NumberOfDefaultBoosts > 0)
                    --NumberOfDefaultBoosts;
                else
                {
                    --NumberOfPurcasedBoosts;
                    if (NumberOfPurcasedBoosts < 0)
                        NumberOfPurcasedBoosts = 0;
                }

                ++NumberOfBoostsUsed;
            }
        }

        /// <summary>
        /// Retries use the same default-then-purchased order, but only the tutorial makes them
        /// free; there is no gold flag for them.
        /// </summary>
        public void PlayerUsedATimeExstension()
        {
            if (!RoadManager.IsPlayingTutorial)
            {
                if (NumberOfDefaultRetrys > 0)
                {
                    --NumberOfDefaultRetrys;
                }
                else
                {
                    --NumberOfPurchasedRetrys;
                    if (NumberOfPurchasedRetrys < 0)
                        NumberOfPurchasedRetrys = 0;
                }


                ++NumberOfRetrysUsed;
            }
        }

        #endregion PowerUps

        #region Saving and Loading

        /// <summary>
        /// Marks the player as having played so the next Load skips first-time defaults. Values
        /// that drop during play, such as purchased stock, default retries, coins and settings, use
        /// setRegardless true; the rest use false, so under a signed-in user a higher stored value
        /// survives. Example: stored coins 500, now 300, gets written; stored
        /// NumberOfMissionsCompleted 12 with 10 in memory stays 12.
        /// </summary>
        public void Save()
        {
            HasPlayedBefore = true;

            SetInt("NumberOfPurcasedBoosts", NumberOfPurcasedBoosts, true);
            SetInt("NumberOfPurchasedOvertakes", NumberOfPurchasedOvertakes, true);
            SetInt("NumberOfPurchasedRoadCrosses", NumberOfPurchasedRoadCrosses, true);
            SetInt("NumberOfPurchasedTurnArounds", NumberOfPurchasedTurnArounds, true);
            SetInt("NumberOfPurchasedTurns", NumberOfPurchasedTurns, true);
            SetInt("NumberOfPurchasedRetrys", NumberOfPurchasedRetrys, true);
            SetInt("NumberOfDefaultRetrys", NumberOfDefaultRetrys, true);
            SetInt("NumberOfPurchasedTrainTickets", NumberOfPurchasedTrainTickets, true);
            SetInt("NumberOfPurchasedHelicopterTickets", NumberOfPurchasedHelicopterTickets, true);

            //there is an option for the player to reset progress regardless of cloud saving
            //so we will write this row regardless
            SetInt("HasPlayedBefore", 1, false);

            // Written with the bare key through PlayerPrefsManager instead of SetInt, so this flag
            // is shared by every user on the device, and Load reads it the same way.
            PlayerPrefsManager.SetInt("HasSyncedProgressWithXboxLive", HasSyncedProgressWithXboxLive ? 1 : 0);

            // Level, XP and the progress counters below use setRegardless false: under a signed-in
            // user they are written only when not lower than the stored value.
            SetFloat("PlayerLevel", PlayerLevel, false);
            SetFloat("PlayerXP", PlayerXP, false);
            SetInt("MissionLevel", MissionLevel, false);

            SetInt("NumberOfTimesHitByAmbulence", NumberOfTimesHitByAmbulence, false);
            SetInt("WasPlayerCloseToFinishOnFail", WasPlayerCloseToFinishOnFail, false);
            SetInt("HasCompleteLevelInBackOfPoliceCar", HasCompleteLevelInBackOfPoliceCar, false);
            SetInt("HasCompletedTutorials", HasCompletedTutorials, false);
            SetInt("HasCompletedALevelOvertaking", HasCompletedALevelOvertaking, false);

            SetInt("NumberOfCarsEntered", NumberOfCarsEntered, false);
            SetInt("NumberOfMissionsCompleted", NumberOfMissionsCompleted, false);
            SetInt("NumberOfMissionsFailed", NumberOfMissionsFailed, false);
            SetInt("NumberOfBoostsUsed", NumberOfBoostsUsed, false);
            SetInt("NumberOfUTurnsUsed", NumberOfUTurnsUsed, false);
            SetInt("NumberOfRoadCrossedUsed", NumberOfRoadCrossedUsed, false);
            SetInt("NumberOfTurnsUsed", NumberOfTurnsUsed, false);
            SetInt("NumberOfTrainTicketsUsed", NumberOfTrainTicketsUsed, false);
            SetInt("NumberOfHelicopterTicketsUsed", NumberOfHelicopterTicketsUsed, false);
            SetInt("NumberOfOvertakesUsed", NumberOfOvertakesUsed, false);
            SetInt("NumberOfRetrysUsed", NumberOfRetrysUsed, false);

            SetInt("CoinCount", CoinCount, true);
            SetInt("NumberOfChallengesCompleted", NumberOfChallengesCompleted, false);
            SetInt("HasCompletedExtremeChalange", HasCompletedExtremeChalange, false);
            SetInt("HasLeveledUpWithAChallenge", HasLeveledUpWithAChallenge, false);
            SetInt("HasCompletedExtremeChallengeWithTimeToSpare", HasCompletedExtremeChallengeWithTimeToSpare, false);
            SetInt("HasUsedAllDefaultPowerUpsInAMission", HasUsedAllDefaultPowerUpsInAMission, false);

            SetInt("HasVisitedPOI1", HasVisitedPOI1, false);
            SetInt("HasVisitedPOI2", HasVisitedPOI2, false);
            SetInt("HasVisitedPOI3", HasVisitedPOI3, false);
            SetInt("HasVisitedPOI4", HasVisitedPOI4, false);
            SetInt("HasVisitedPOI5", HasVisitedPOI5, false);
            SetInt("NumberOfPOIVisited", NumberOfPOIVisited, false);
            SetInt("NumberOfDucksSelected", NumberOfDucksSelected, false);
            SetInt("NumberOfHelicoptersEntered", NumberOfHelicoptersEntered, false);
            SetInt("NumberOfTrainsEntered", NumberOfTrainsEntered, false);
            SetInt("HasCompletedLapInTrain", HasCompletedLapInTrain, false);
            SetInt("HasWaitedAtTrainCrossing", HasWaitedAtTrainCrossing, false);
            SetInt("HasUsedAllTransportTypes", HasUsedAllTransportTypes, false);
            SetInt("HasAchievedAGradeWithTimeTrial", HasAchievedAGradeWithTimeTrial, false);
            SetInt("NumberOfTimeTrialsCompleted", NumberOfTimeTrialsCompleted, false);
            SetInt("HasWalkedAroundPark", HasWalkedAroundPark, false);

            SetInt("NumberOfMissionsCompletedInDay", NumberOfMissionsCompletedInDay, false);
            SetInt("NumberOfMissionsCompletedInNight", NumberOfMissionsCompletedInNight, false);
            SetInt("NumberOfMissionsCompleteInRain", NumberOfMissionsCompleteInRain, false);
            SetInt("HasPlayedTheGameAtMidnight", HasPlayedTheGameAtMidnight, false);

            SetInt("HasUsedABoostInThunderStorm", HasUsedABoostInThunderStorm, false);
            SetInt("HasUsedHelicopterInThunderStorm", HasUsedHelicopterInThunderStorm, false);

            SetInt("NumberOfMissionsCompletedWithVincent", NumberOfMissionsCompletedWithVincent, false);
            SetInt("NumberOfMissionsCompletedWithMia", NumberOfMissionsCompletedWithMia, false);
            SetInt("NumberOfMissionsCompletedWithCarl", NumberOfMissionsCompletedWithCarl, false);
            SetInt("NumberOfMissionsCompletedWithLola", NumberOfMissionsCompletedWithLola, false);
            SetInt("NumberOfMissionsCompletedWithTheBoss", NumberOfMissionsCompletedWithTheBoss, false);
            SetInt("NumberOfMissionsCompletedWithEve", NumberOfMissionsCompletedWithEve, false);

            // Writes side, volume and quality, lets the provider save, then calls
            // PlayerPrefsManager.Save for everything written above.
            SaveSettings();
        }

        /// <summary>
        /// Builds the cloud snapshot under the same key names SetRecordsfromCloud switches on.
        /// Dictionary.Add throws on a repeated key, so each key may appear only once. Volume uses
        /// the stored level rather than the getter, SideOfRoad goes in as its int value and
        /// HasPlayedBefore as 0 or 1; gold flags are not part of the snapshot.
        /// </summary>
        public Dictionary<string, object> ValuesToSave()
        {
            var dataToSave = new System.Collections.Generic.Dictionary<string, object>();

            dataToSave.Add("PlayerLevel", PlayerLevel);
            dataToSave.Add("PlayerXP", PlayerXP);
            dataToSave.Add("MissionLevel", MissionLevel);
            dataToSave.Add("CoinCount", CoinCount);
            dataToSave.Add("SideOfRoad", (int)SideOfRoad);
            dataToSave.Add("GameVolume", m_GameVoulme);
            dataToSave.Add("QualityLevel", QualityLevel);
            dataToSave.Add("HasPlayedBefore", HasPlayedBefore ? 1 : 0);

            dataToSave.Add("NumberOfCarsEntered", NumberOfCarsEntered);
            dataToSave.Add("NumberOfMissionsCompleted", NumberOfMissionsCompleted);
            dataToSave.Add("NumberOfMissionsFailed", NumberOfMissionsFailed);
            dataToSave.Add("NumberOfBoostsUsed", NumberOfBoostsUsed);
            dataToSave.Add("NumberOfUTurnsUsed", NumberOfUTurnsUsed);
            dataToSave.Add("NumberOfRoadCrossedUsed", NumberOfRoadCrossedUsed);
            dataToSave.Add("NumberOfTurnsUsed", NumberOfTurnsUsed);
            dataToSave.Add("NumberOfTrainTicketsUsed", NumberOfTrainTicketsUsed);
            dataToSave.Add("NumberOfHelicopterTicketsUsed", NumberOfHelicopterTicketsUsed);

            dataToSave.Add("NumberOfOvertakesUsed", NumberOfOvertakesUsed);
            dataToSave.Add("NumberOfRetrysUsed", NumberOfRetrysUsed);

            dataToSave.Add("NumberOfTimesHitByAmbulence", NumberOfTimesHitByAmbulence);
            dataToSave.Add("WasPlayerCloseToFinishOnFail", WasPlayerCloseToFinishOnFail);
            dataToSave.Add("HasCompleteLevelInBackOfPoliceCar", HasCompleteLevelInBackOfPoliceCar);
            dataToSave.Add("HasCompletedALevelOvertaking", HasCompletedALevelOvertaking);
            dataToSave.Add("HasCompletedTutorials", HasCompletedTutorials);

            dataToSave.Add("NumberOfPurcasedBoosts", NumberOfPurcasedBoosts);
            dataToSave.Add("NumberOfDefaultRetrys", NumberOfDefaultRetrys);
            dataToSave.Add("NumberOfPurchasedOvertakes", NumberOfPurchasedOvertakes);
            dataToSave.Add("NumberOfPurchasedRoadCrosses", NumberOfPurchasedRoadCrosses);
            dataToSave.Add("NumberOfPurchasedTurnArounds", NumberOfPurchasedTurnArounds);
            dataToSave.Add("NumberOfPurchasedTurns", NumberOfPurchasedTurns);
            dataToSave.Add("NumberOfPurchasedRetrys", NumberOfPurchasedRetrys);
            dataToSave.Add("NumberOfPurchasedTrainTickets", NumberOfPurchasedTrainTickets);
            dataToSave.Add("NumberOfPurchasedHelicopterTickets", NumberOfPurchasedHelicopterTickets);

            dataToSave.Add("NumberOfChallengesCompleted", NumberOfChallengesCompleted);
            dataToSave.Add("HasCompletedExtremeChalange", HasCompletedExtremeChalange);
            dataToSave.Add("HasLeveledUpWithAChallenge", HasLeveledUpWithAChallenge);
            dataToSave.Add("HasCompletedExtremeChallengeWithTimeToSpare", HasCompletedExtremeChallengeWithTimeToSpare);
            dataToSave.Add("HasUsedAllDefaultPowerUpsInAMission", HasUsedAllDefaultPowerUpsInAMission);

            dataToSave.Add("HasVisitedPOI1", HasVisitedPOI1);
            dataToSave.Add("HasVisitedPOI2", HasVisitedPOI2);
            dataToSave.Add("HasVisitedPOI3", HasVisitedPOI3);
            dataToSave.Add("HasVisitedPOI4", HasVisitedPOI4);
            dataToSave.Add("HasVisitedPOI5", HasVisitedPOI5);
            dataToSave.Add("NumberOfPOIVisited", NumberOfPOIVisited);
            dataToSave.Add("NumberOfDucksSelected", NumberOfDucksSelected);
            dataToSave.Add("NumberOfHelicoptersEntered", NumberOfHelicoptersEntered);
            dataToSave.Add("NumberOfTrainsEntered", NumberOfTrainsEntered);
            dataToSave.Add("HasCompletedLapInTrain", HasCompletedLapInTrain);
            dataToSave.Add("HasWaitedAtTrainCrossing", HasWaitedAtTrainCrossing);
            dataToSave.Add("HasUsedAllTransportTypes", HasUsedAllTransportTypes);
            dataToSave.Add("HasAchievedAGradeWithTimeTrial", HasAchievedAGradeWithTimeTrial);
            dataToSave.Add("NumberOfTimeTrialsCompleted", NumberOfTimeTrialsCompleted);
            dataToSave.Add("HasWalkedAroundPark", HasWalkedAroundPark);

            dataToSave.Add("NumberOfMissionsCompletedInDay", NumberOfMissionsCompletedInDay);
            dataToSave.Add("NumberOfMissionsCompletedInNight", NumberOfMissionsCompletedInNight);
            dataToSave.Add("NumberOfMissionsCompleteInRain", NumberOfMissionsCompleteInRain);
            dataToSave.Add("HasPlayedTheGameAtMidnight", HasPlayedTheGameAtMidnight);

            dataToSave.Add("HasUsedABoostInThunderStorm", HasUsedABoostInThunderStorm);
            dataToSave.Add("HasUsedHelicopterInThunderStorm", HasUsedHelicopterInThunderStorm);

            dataToSave.Add("NumberOfMissionsCompletedWithVincent", NumberOfMissionsCompletedWithVincent);
            dataToSave.Add("NumberOfMissionsCompletedWithMia", NumberOfMissionsCompletedWithMia);
            dataToSave.Add("NumberOfMissionsCompletedWithCarl", NumberOfMissionsCompletedWithCarl);
            dataToSave.Add("NumberOfMissionsCompletedWithLola", NumberOfMissionsCompletedWithLola);
            dataToSave.Add("NumberOfMissionsCompletedWithTheBoss", NumberOfMissionsCompletedWithTheBoss);
            dataToSave.Add("NumberOfMissionsCompletedWithEve", NumberOfMissionsCompletedWithEve);

            return dataToSave;
        }

        /// <summary>
        /// Merges a cloud snapshot into memory while iterating over an array copy of its entries.
        /// Raising m_ShouldEnforceSettings lets UpdateSettingsIfNeeded reapply quality and sound
        /// afterward; keys with no case fall out of the switch and are ignored.
        /// </summary>
        public void SetRecordsfromCloud(Dictionary<string, object> recordsfromCloud)
        {
            var values = recordsfromCloud.ToArray();
            m_ShouldEnforceSettings = true;

            foreach (var item in values)
            {
                // Any entry, even one with an unknown key, marks the player as having played; an
                // empty dictionary leaves HasPlayedBefore as it was.
                HasPlayedBefore = true;

                // Both conversions run for every entry before the switch, so each value has to
                // convert to both int and float; one that cannot, such as a non-numeric string,
                // makes Convert throw and stops the merge part way with earlier entries already
                // applied.
                int intValue = Convert.ToInt32(item.Value);
                float floatValue = Convert.ToSingle(item.Value);

                switch (item.Key)
                {
                    // Progress values keep the larger of cloud and local: cloud 4 against local 3
                    // gives 4, cloud 2 against local 3 stays 3. The test uses the float, the
                    // assignment the int from Convert.ToInt32, which rounds a fractional value to
                    // the nearest whole number with halves going to the even one.
                    case "PlayerLevel":
                        if (floatValue > PlayerLevel)
                            PlayerLevel = intValue;
                        continue;

                    case "PlayerXP":
                        if (floatValue > PlayerXP)
                            PlayerXP = intValue;
                        continue;

                    case "GameVolume":
                        // Volume and quality are overwritten rather than merged; MusicManager is
                        // told about the new volume at once, while quality waits for
                        // UpdateSettingsIfNeeded.
                        GameVolume = floatValue;
                        MusicManager.ChangeVolumeLevel();
                        continue;

                    case "QualityLevel":
                        QualityLevel = intValue;
                        continue;

                    case "MissionLevel":
                        if (intValue > MissionLevel)
                            MissionLevel = intValue;
                        continue;

                    case "CoinCount":
                        // Coins and purchased stock take the cloud value even when it is lower:
                        // 900 local coins and 400 in the cloud give 400.
                        CoinCount = intValue;
                        continue;

                    case "SideOfRoad":
                        // 0 means Left and any other number Right, the same mapping
                        // LoadLocalValues uses.
                        SideOfRoad = intValue == 0 ? SideOfRoad.Left : SideOfRoad.Right;
                        continue;

                    case "NumberOfCarsEntered":
                        // Usage counters keep the larger value, so progress made on either side is
                        // not lost when the other is behind.
                        if (intValue > NumberOfCarsEntered)
                            NumberOfCarsEntered = intValue;
                        continue;

                    case "NumberOfMissionsCompleted":
                        if (intValue > NumberOfMissionsCompleted)
                            NumberOfMissionsCompleted = intValue;
                        continue;

                    case "NumberOfMissionsFailed":
                        if (intValue > NumberOfMissionsFailed)
                            NumberOfMissionsFailed = intValue;
                        continue;

                    case "NumberOfBoostsUsed":
                        if (intValue > NumberOfBoostsUsed)
                            NumberOfBoostsUsed = intValue;
                        continue;

                    case "NumberOfUTurnsUsed":
                        if (intValue > NumberOfUTurnsUsed)
                            NumberOfUTurnsUsed = intValue;
                        continue;

                    case "NumberOfRoadCrossedUsed":
                        if (intValue > NumberOfRoadCrossedUsed)
                            NumberOfRoadCrossedUsed = intValue;
                        continue;

                    case "NumberOfOvertakesUsed":
                        if (intValue > NumberOfOvertakesUsed)
                            NumberOfOvertakesUsed = intValue;
                        continue;

                    case "NumberOfRetrysUsed":
                        if (intValue > NumberOfRetrysUsed)
                            NumberOfRetrysUsed = intValue;
                        continue;

                    case "NumberOfPurcasedBoosts":
                        NumberOfPurcasedBoosts = intValue;
                        continue;

                    case "NumberOfPurchasedOvertakes":
                        NumberOfPurchasedOvertakes = intValue;
                        continue;

                    case "NumberOfPurchasedRetrys":
                        NumberOfPurchasedRetrys = intValue;
                        continue;

                    case "NumberOfPurchasedRoadCrosses":
                        NumberOfPurchasedRoadCrosses = intValue;
                        continue;

                    case "NumberOfPurchasedTurnArounds":
                        NumberOfPurchasedTurnArounds = intValue;
                        continue;

                    case "NumberOfPurchasedTurns":
                        NumberOfPurchasedTurns = intValue;
                        continue;

                    case "NumberOfPurchasedTrainTickets":
                        NumberOfPurchasedTrainTickets = intValue;
                        continue;

                    case "NumberOfPurchasedHelicopterTickets":
                        NumberOfPurchasedHelicopterTickets = intValue;
                        continue;

                    case "HasPlayedBefore":
                        bool hasPlayed = intValue == 1;
                        if (!HasPlayedBefore)
                            HasPlayedBefore = hasPlayed;
                        continue;

                    case "NumberOfTimesHitByAmbulence":
                        // Achievement flags and the counters from here on are copied as they are,
                        // so a cloud 0 replaces a local 1.
                        NumberOfTimesHitByAmbulence = intValue;
                        continue;

                    case "WasPlayerCloseToFinishOnFail":
                        WasPlayerCloseToFinishOnFail = intValue;
                        continue;

                    case "HasCompleteLevelInBackOfPoliceCar":
                        HasCompleteLevelInBackOfPoliceCar = intValue;
                        continue;

                    case "HasCompletedTutorials":
                        HasCompletedTutorials = intValue;
                        continue;

                    case "HasCompletedALevelOvertaking":
                        HasCompletedALevelOvertaking = intValue;
                        continue;

                    case "NumberOfDefaultRetrys":
                        NumberOfDefaultRetrys = intValue;
                        continue;

                    case "NumberOfChallengesCompleted":
                        NumberOfChallengesCompleted = intValue;
                        continue;

                    case "HasCompletedExtremeChalange":
                        HasCompletedExtremeChalange = intValue;
                        continue;

                    case "HasCompletedExtremeChallengeWithTimeToSpare":
                        HasCompletedExtremeChallengeWithTimeToSpare = intValue;
                        continue;

                    case "HasUsedAllDefaultPowerUpsInAMission":
                        HasUsedAllDefaultPowerUpsInAMission = intValue;
                        continue;

                    case "HasLeveledUpWithAChallenge":
                        HasLeveledUpWithAChallenge = intValue;
                        continue;

                    case "HasVisitedPOI1":
                        HasVisitedPOI1 = intValue;
                        continue;

                    case "HasVisitedPOI2":
                        HasVisitedPOI2 = intValue;
                        continue;

                    case "HasVisitedPOI3":
                        HasVisitedPOI3 = intValue;
                        continue;

                    case "HasVisitedPOI4":
                        HasVisitedPOI4 = intValue;
                        continue;

                    case "HasVisitedPOI5":
                        HasVisitedPOI5 = intValue;
                        continue;

                    case "NumberOfPOIVisited":
                        NumberOfPOIVisited = intValue;
                        continue;

                    case "NumberOfDucksSelected":
                        NumberOfDucksSelected = intValue;
                        continue;

                    case "NumberOfMissionsCompletedInDay":
                        NumberOfMissionsCompletedInDay = intValue;
                        continue;

                    case "NumberOfMissionsCompleteInRain":
                        NumberOfMissionsCompleteInRain = intValue;
                        continue;

                    case "NumberOfMissionsCompletedInNight":
                        NumberOfMissionsCompletedInNight = intValue;
                        continue;

                    case "HasPlayedTheGameAtMidnight":
                        HasPlayedTheGameAtMidnight = intValue;
                        continue;

                    case "HasUsedABoostInThunderStorm":
                        HasUsedABoostInThunderStorm = intValue;
                        continue;

                    case "HasUsedHelicopterInThunderStorm":
                        HasUsedHelicopterInThunderStorm = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithVincent":
                        NumberOfMissionsCompletedWithVincent = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithMia":
                        NumberOfMissionsCompletedWithMia = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithCarl":
                        NumberOfMissionsCompletedWithCarl = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithLola":
                        NumberOfMissionsCompletedWithLola = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithTheBoss":
                        NumberOfMissionsCompletedWithTheBoss = intValue;
                        continue;

                    case "NumberOfMissionsCompletedWithEve":
                        NumberOfMissionsCompletedWithEve = intValue;
                        continue;

                    case "HasCompletedLapInTrain":
                        HasCompletedLapInTrain = intValue;
                        continue;

                    case "HasWaitedAtTrainCrossing":
                        HasWaitedAtTrainCrossing = intValue;
                        continue;

                    case "HasUsedAllTransportTypes":
                        HasUsedAllTransportTypes = intValue;
                        continue;

                    case "HasWalkedAroundPark":
                        HasWalkedAroundPark = intValue;
                        continue;

                    case "NumberOfTimeTrialsCompleted":
                        NumberOfTimeTrialsCompleted = intValue;
                        continue;

                    case "HasAchievedAGradeWithTimeTrial":
                        HasAchievedAGradeWithTimeTrial = intValue;
                        continue;

                    case "NumberOfTrainsEntered":
                        // Train and helicopter entry counts are back to keep-the-larger merging.
                        if (intValue > NumberOfTrainsEntered)
                            NumberOfTrainsEntered = intValue;
                        continue;

                    case "NumberOfHelicoptersEntered":
                        if (intValue > NumberOfHelicoptersEntered)
                            NumberOfHelicoptersEntered = intValue;
                        continue;
                }
            }
        }

        /// <summary>
        /// Reapplies quality through LevelManager and passes RoadManager's current sound flag back
        /// to RoadManager.EnableSound; no stored value changes here.
        /// </summary>
        public void EnforceSettings()
        {
            LevelManager.SetQuality();

            RoadManager.EnableSound(RoadManager.SoundEnabled);
        }

        /// <summary>
        /// Every setting uses setRegardless true, so a lower side, volume or quality still replaces
        /// the stored one under a signed-in user.
        /// </summary>
        public void SaveSettings()
        {
            SetInt("SideOfRoad", (int)SideOfRoad, true);
            // The stored level, not the 0 the getter gives while sound is off.
            SetFloat("GameVolume", m_GameVoulme, true);
            SetInt("QualityLevel", QualityLevel, true);

            // The provider saves its own data; PlayerPrefsManager.Save follows so it covers
            // whatever the provider wrote.
            m_PlayerNameProvider.Save();

            PlayerPrefsManager.Save();
        }

        /// <summary>
        /// Gold flags use setRegardless false: under a signed-in user a stored 1 is not replaced by
        /// 0. Save does not call this, so gold changes are stored only when this method runs.
        /// </summary>
        public void SaveGoldPowerUps()
        {
            SetInt("HasGoldBoots", HasGoldBoots ? 1 : 0, false);
            SetInt("HasGoldCrossRoad", HasGoldCrossRoad ? 1 : 0, false);
            SetInt("HasGoldOvertakes", HasGoldOvertakes ? 1 : 0, false);
            SetInt("HasGoldTurns", HasGoldTurns ? 1 : 0, false);
            SetInt("HasGoldUTurns", HasGoldUTurns ? 1 : 0, false);
            SetInt("HasGoldTrainTickets", HasGoldTrainTickets ? 1 : 0, false);
            SetInt("HasGoldHelicopterTickets", HasGoldHelicopterTickets ? 1 : 0, false);
        }

        /// <summary>
        /// The name loads first, then the shared synced flag from its bare key, then the player's
        /// values under the current prefix, then the provider's data, and finally MusicManager is
        /// updated with the loaded volume.
        /// </summary>
        public void Load()
        {
            m_PlayerNameProvider.LoadPlayerName();
            HasSyncedProgressWithXboxLive = PlayerPrefsManager.GetInt("HasSyncedProgressWithXboxLive") == 1;

            LoadLocalValues();
            m_PlayerNameProvider.LoadPlayerData();
            MusicManager.ChangeVolumeLevel();
        }

        private void LoadLocalValues()
        {
            NumberOfPurcasedBoosts = GetInt("NumberOfPurcasedBoosts");
            NumberOfPurchasedOvertakes = GetInt("NumberOfPurchasedOvertakes");
            NumberOfPurchasedRoadCrosses = GetInt("NumberOfPurchasedRoadCrosses");
            NumberOfPurchasedTurnArounds = GetInt("NumberOfPurchasedTurnArounds");
            NumberOfPurchasedTurns = GetInt("NumberOfPurchasedTurns");
            NumberOfPurchasedRetrys = GetInt("NumberOfPurchasedRetrys");
            NumberOfPurchasedTrainTickets = GetInt("NumberOfPurchasedTrainTickets");
            NumberOfPurchasedHelicopterTickets = GetInt("NumberOfPurchasedHelicopterTickets");

            NumberOfCarsEntered = GetInt("NumberOfCarsEntered");
            NumberOfMissionsCompleted = GetInt("NumberOfMissionsCompleted");
            NumberOfMissionsFailed = GetInt("NumberOfMissionsFailed");
            NumberOfBoostsUsed = GetInt("NumberOfBoostsUsed");
            NumberOfUTurnsUsed = GetInt("NumberOfUTurnsUsed");
            NumberOfRoadCrossedUsed = GetInt("NumberOfRoadCrossedUsed");
            NumberOfTurnsUsed = GetInt("NumberOfTurnsUsed");
            NumberOfTrainTicketsUsed = GetInt("NumberOfTrainTicketsUsed");
            NumberOfHelicopterTicketsUsed = GetInt("NumberOfHelicopterTicketsUsed");
            NumberOfOvertakesUsed = GetInt("NumberOfOvertakesUsed");
            NumberOfRetrysUsed = GetInt("NumberOfRetrysUsed");
            NumberOfDefaultRetrys = GetInt("NumberOfDefaultRetrys");

            HasCompleteLevelInBackOfPoliceCar = GetInt("HasCompleteLevelInBackOfPoliceCar");
            NumberOfTimesHitByAmbulence = GetInt("NumberOfTimesHitByAmbulence");
            WasPlayerCloseToFinishOnFail = GetInt("WasPlayerCloseToFinishOnFail");
            HasCompletedALevelOvertaking = GetInt("HasCompletedALevelOvertaking");
            HasCompletedTutorials = GetInt("HasCompletedTutorials");

            NumberOfChallengesCompleted = GetInt("NumberOfChallengesCompleted");
            HasCompletedExtremeChalange = GetInt("HasCompletedExtremeChalange");
            HasCompletedExtremeChallengeWithTimeToSpare = GetInt("HasCompletedExtremeChallengeWithTimeToSpare");
            HasUsedAllDefaultPowerUpsInAMission = GetInt("HasUsedAllDefaultPowerUpsInAMission");
            HasLeveledUpWithAChallenge = GetInt("HasLeveledUpWithAChallenge");

            HasVisitedPOI1 = GetInt("HasVisitedPOI1");
            HasVisitedPOI2 = GetInt("HasVisitedPOI2");
            HasVisitedPOI3 = GetInt("HasVisitedPOI3");
            HasVisitedPOI4 = GetInt("HasVisitedPOI4");
            HasVisitedPOI5 = GetInt("HasVisitedPOI5");
            NumberOfPOIVisited = GetInt("NumberOfPOIVisited");
            NumberOfDucksSelected = GetInt("NumberOfDucksSelected");

            NumberOfMissionsCompletedInDay = GetInt("NumberOfMissionsCompletedInDay");
            NumberOfMissionsCompletedInNight = GetInt("NumberOfMissionsCompletedInNight");
            NumberOfMissionsCompleteInRain = GetInt("NumberOfMissionsCompleteInRain");
            HasPlayedTheGameAtMidnight = GetInt("HasPlayedTheGameAtMidnight");

            HasUsedABoostInThunderStorm = GetInt("HasUsedABoostInThunderStorm");
            HasUsedHelicopterInThunderStorm = GetInt("HasUsedHelicopterInThunderStorm");

            NumberOfMissionsCompletedWithVincent = GetInt("NumberOfMissionsCompletedWithVincent");
            NumberOfMissionsCompletedWithMia = GetInt("NumberOfMissionsCompletedWithMia");
            NumberOfMissionsCompletedWithCarl = GetInt("NumberOfMissionsCompletedWithCarl");
            NumberOfMissionsCompletedWithLola = GetInt("NumberOfMissionsCompletedWithLola");
            NumberOfMissionsCompletedWithTheBoss = GetInt("NumberOfMissionsCompletedWithTheBoss");
            NumberOfMissionsCompletedWithEve = GetInt("NumberOfMissionsCompletedWithEve");
            NumberOfHelicoptersEntered = GetInt("NumberOfHelicoptersEntered");

            NumberOfTrainsEntered = GetInt("NumberOfTrainsEntered");
            HasCompletedLapInTrain = GetInt("HasCompletedLapInTrain");
            HasWaitedAtTrainCrossing = GetInt("HasWaitedAtTrainCrossing");
            HasUsedAllTransportTypes = GetInt("HasUsedAllTransportTypes");

            HasWalkedAroundPark = GetInt("HasWalkedAroundPark");
            HasAchievedAGradeWithTimeTrial = GetInt("HasAchievedAGradeWithTimeTrial");
            NumberOfTimeTrialsCompleted = GetInt("NumberOfTimeTrialsCompleted");

            // Read before QualityLevel so a profile that has never saved gets quality 2 instead of
            // a stored 0.
            HasPlayedBefore = GetInt("HasPlayedBefore") == 1;

            // The fallback passed is the current GameVolume, which is 0 while sound is off or
            // before any level is set; FirstTimeSetup later sets 1 for a player who has never
            // saved.
            GameVolume = GetFloat("GameVolume", GameVolume);
            CoinCount = GetInt("CoinCount");

            if (!HasPlayedBefore)
                QualityLevel = 2;
            else
                QualityLevel = GetInt("QualityLevel");

            // Review fields are read here but not written by Save.
            NumberOfTimesAskedForReview = GetInt("NumberOfTimesAskedForReview");
            HasReviewedGame = GetInt("HasReviewedGame") == 1;

            // A read of 0 becomes 1, so the score thresholds start from level 1 and missions from
            // mission level 1.
            PlayerLevel = GetFloat("PlayerLevel");
            if (PlayerLevel == 0)
                PlayerLevel = 1f;

            MissionLevel = GetInt("MissionLevel");
            if (MissionLevel == 0)
                MissionLevel = 1;

            PlayerXP = GetFloat("PlayerXP");

            // Stored 0 means Left and anything else Right; m_SideOfRoad is set to match, so
            // EnforceSideOfRoad makes no car refresh unless a different side is staged later.
            int sideoofRoad = GetInt("SideOfRoad");
            SideOfRoad = sideoofRoad == 0 ? SideOfRoad.Left : SideOfRoad.Right;
            m_SideOfRoad = SideOfRoad;
        }

        /// <summary>
        /// With a user id the key is "id-Name", for example "abc" and "CoinCount" give
        /// "abc-CoinCount"; otherwise the bare name is read.
        /// </summary>
        private int GetInt(string propertyName)
        {
            if (!string.IsNullOrEmpty(m_CurrentXboxUser))
                return PlayerPrefsManager.GetInt(string.Format("{0}-{1}", m_CurrentXboxUser, propertyName));
            else
                return PlayerPrefsManager.GetInt(propertyName);
        }

        /// <summary>
        /// The default goes to PlayerPrefsManager for whichever key is chosen; callers other than
        /// the volume load pass none, so it is 0.
        /// </summary>
        private float GetFloat(string propertyName, float defaultValue = 0f)
        {
            if (!string.IsNullOrEmpty(m_CurrentXboxUser))
                return PlayerPrefsManager.GetFloat(string.Format("{0}-{1}", m_CurrentXboxUser, propertyName), defaultValue);
            else
                return PlayerPrefsManager.GetFloat(propertyName, defaultValue);
        }

        /// <summary>
        /// Under a user id the stored value is read first and replaced only if the new one is at
        /// least as large or setRegardless is true: stored 10 and new 7 with false stays 10, new 12
        /// gives 12, new 7 with true gives 7. With no user id every write goes through.
        /// </summary>
        private void SetInt(string propertyName, int value, bool setRegardless)
        {
            if (!string.IsNullOrEmpty(m_CurrentXboxUser))
            {
                string fullPropertyNamme = string.Format("{0}-{1}", m_CurrentXboxUser, propertyName);
                int currentProperyValue = PlayerPrefsManager.GetInt(fullPropertyNamme);
                if (value >= currentProperyValue || setRegardless)
                {
                    PlayerPrefsManager.SetInt(fullPropertyNamme, value);
                }
            }
            else
            {
                PlayerPrefsManager.SetInt(propertyName, value);
            }
        }

        /// <summary>
        /// The same keep-the-larger rule for floats: a stored PlayerLevel of 5 stays 5 when 3 is
        /// saved without setRegardless.
        /// </summary>
        private void SetFloat(string propertyName, float value, bool setRegardless)
        {
            if (!string.IsNullOrEmpty(m_CurrentXboxUser))
            {
                string fullPropertyNamme = string.Format("{0}-{1}", m_CurrentXboxUser, propertyName);
                float currentProperyValue = PlayerPrefsManager.GetFloat(fullPropertyNamme);
                if (value >= currentProperyValue || setRegardless)
                {
                    PlayerPrefsManager.SetFloat(fullPropertyNamme, value);
                }
            }
            else
            {
                PlayerPrefsManager.SetFloat(propertyName, value);
            }
        }

        #endregion Saving and Loading
    }
}
