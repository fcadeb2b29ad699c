/*
 * Holds achievements in a List that the Achievements getter fills through a translation step and
 * then sorts by Name. That step runs again only after InitiliseAchievmentList clears the
 * translated flag. Here the translation, automatic unlock, notification and event methods have
 * empty bodies. CanGetAchievements is false and SupportsProgress is true. UnlockAllAchievements
 * reads the counters and flags in Player.Current and raises twelve named events through
 * AchievementManager.Current, one new dictionary per event. This class's own RaiseAchievementEvent
 * does nothing, so what those events do rests on the manager Current returns.
 */
using UnityEngine;
using Assets.Achievements.Implementations;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Achievements.Interfaces;

namespace Assets.Achievements.Classes
{
    /// <summary>
    /// All Acievement Data stored here for access during the level
    /// </summary>
    internal class XboxLiveAchievementManager : ScriptableObject, Assets.Achievements.Interfaces.IAchievementManager
    {
        /// <summary>
        /// Starts false and is set false again by InitiliseAchievmentList.
        /// </summary>
        bool m_LoadingComplete = false;
        /// <summary>
        /// Gates the translate-and-sort step in the getter, so that step runs once per
        /// InitiliseAchievmentList call rather than on every read.
        /// </summary>
        bool m_AchievementsTranslated = false;
        /// <summary>
        /// Kept as a concrete List so the sorted result can be stored with ToList.
        /// </summary>
        List<Achievement> m_Achievements;

        public IEnumerable<Achievement> Achievements
        {
            get
            {
                // An empty list is created first so that the translation and OrderBy below always
                // have a non-null source.
                if(m_Achievements == null)
                {
                    m_Achievements = new List<Achievement>();
                }

                if(!m_AchievementsTranslated)
                {
                    TranslateXboxAchievements();
                    // ToList stores a sorted copy, so later reads return a fixed list and do not
                    // sort again.
                    m_Achievements = m_Achievements.OrderBy(t => t.Name).ToList();
                    // Set only after the sort, so a read never returns a translated list that is
                    // still unsorted.
                    m_AchievementsTranslated = true;
                }
                return m_Achievements;
            }
        }

        void TranslateXboxAchievements()
        {
        }

        public void InitiliseAchievmentList()
        {
            m_LoadingComplete = false;
            // Clears only the flag and keeps the current list. The next Achievements read runs the
            // translation on that existing list and sorts it again.
            m_AchievementsTranslated = false;
        }
 
        public void UnlockAchievments()
        {
            
        }

        // Show down the top of the screen notification
        public void ShowAchievementNotification(Achievement achievement)
        {
            
        }

        public bool LoadingComplete
        {
            get { return m_LoadingComplete; }
        }

        public bool CanGetAchievements
        {
            // False here, unlike the Standard and Steam managers, which return true.
            get { return false; }
        }

        public string AchievementsUnavailableMessage
        {
            get { return "Unable to connect to Xbox Live, please check your connection"; }
        }

        public bool SupportsProgress
        {
            // The only manager in this group that returns true.
            get { return true; }
        }

        public void RaiseAchievementEvent(string eventName, Dictionary<string, object> objectsWithValues)
        {
        }

        public void UnlockAllAchievements()
        {
            // Can't unlock all on Xbox. We do credits, level completed and power ups used here, the rest is the level editor ID's

                // Beat the Game & credits watched after finishing the story
                Dictionary<string, object> objectsWithValues = new Dictionary<string, object>();
                // The value 1 is fixed here rather than read from Player.Current.
                objectsWithValues.Add("HasWatchedCredits", 1);

                // Each event goes through AchievementManager.Current, not this instance. Each
                // event also gets a new dictionary, because Dictionary.Add throws on a duplicate
                // key, and keys from the previous event would otherwise carry over.
                AchievementManager.Current.RaiseAchievementEvent("CreditsWatched", objectsWithValues);

                // Power up achievements
                objectsWithValues = new Dictionary<string, object>();
                // The counters are read from Player.Current when this method runs, so they reflect
                // the player's state at that moment.
                objectsWithValues.Add("NumberOfBoostsUsed", Player.Current.NumberOfBoostsUsed);
                objectsWithValues.Add("NumberOfOvertakesUsed", Player.Current.NumberOfOvertakesUsed);
                objectsWithValues.Add("NumberOfUTurnsUsed", Player.Current.NumberOfUTurnsUsed);

                AchievementManager.Current.RaiseAchievementEvent("UsedOnPowerUp", objectsWithValues);

                // Level finish achievements
                objectsWithValues = new Dictionary<string, object>();
                // The failed-level event carries a single entry, the player's close-to-finish flag
                // from their last failed level.
                objectsWithValues.Add("WasPlayerCloseToTheFinish", Player.Current.WasPlayerCloseToFinishOnFail);
                AchievementManager.Current.RaiseAchievementEvent("LevelFailed", objectsWithValues);
                
                objectsWithValues = new Dictionary<string, object>();
                objectsWithValues.Add("NumberOfLevelsCompleted", Player.Current.NumberOfMissionsCompleted);
                // Convert.ToInt32 makes sure the entry holds an int. If the stored value were a
                // double such as 4.5, it would round to even and give 4.
                objectsWithValues.Add("PlayerLevel", Convert.ToInt32(Player.Current.PlayerLevel));
                // SecondsRemaining is fixed at 1 rather than taken from the player.
                objectsWithValues.Add("SecondsRemaining", 1);
                objectsWithValues.Add("WasPlayerOvertaking", Player.Current.HasCompletedALevelOvertaking);
                objectsWithValues.Add("NumberOfCarsUsedInLevel", Player.Current.NumberOfCarsEnteredInCurrentMission);
                objectsWithValues.Add("IsPlayerInPoliceCar", Player.Current.HasCompleteLevelInBackOfPoliceCar);
                // The default string comparer matches keys exactly, so any reader of this entry
                // must use the same spelling as written here.
                objectsWithValues.Add("HasCompletedTurotial", Player.Current.HasCompletedTutorials);
                objectsWithValues.Add("TotalNumberOfCarsPlayerHasGotIn", Player.Current.NumberOfCarsEntered);
                AchievementManager.Current.RaiseAchievementEvent("LevelCompleted", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // The key and the event name below both use a lowercase "ambulance" spelling. A
                // reader must match it exactly.
                objectsWithValues.Add("TimesHitByambulance", Player.Current.NumberOfTimesHitByAmbulence);

                AchievementManager.Current.RaiseAchievementEvent("PlayerHitByambulance", objectsWithValues);
                objectsWithValues = new Dictionary<string, object>();
                objectsWithValues.Add("NumberOfChallangesCompleted", Player.Current.NumberOfChallengesCompleted);
                objectsWithValues.Add("HasCompletedAnExtremeChallenge", Player.Current.HasCompletedExtremeChalange);
                objectsWithValues.Add("HasLeveledUpWithAChallenge", Player.Current.HasLeveledUpWithAChallenge);
                objectsWithValues.Add("HasCompletedAChallengeWithTimeRemaining", Player.Current.HasCompletedExtremeChallengeWithTimeToSpare);
                objectsWithValues.Add("HasUsedAllOfThePowerUpsInASingleMission", Player.Current.HasUsedAllDefaultPowerUpsInAMission);
                // The event name is "ChallangeCompleted", spelled as it stands. Its five entries
                // combine the challenge count with four challenge flags.
                AchievementManager.Current.RaiseAchievementEvent("ChallangeCompleted", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                objectsWithValues.Add("HasPlayerWalkedAroundPark", Player.Current.HasWalkedAroundPark);

                AchievementManager.Current.RaiseAchievementEvent("WalkedAroundPark", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // Sends both the all-visited flag and the visited count, so a reader can use
                // either one.
                objectsWithValues.Add("HasViewedAllPointsOfInterest", Player.Current.HasVisitedAllPOI);
                objectsWithValues.Add("NumberOfPointsOfInterestViewed", Player.Current.NumberOfPOIVisited);
                AchievementManager.Current.RaiseAchievementEvent("PointOfInterest", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // Combines the train lap flag, the train count and the crossing-wait flag into one
                // event.
                objectsWithValues.Add("HasCompletedLapInTrain", Player.Current.HasCompletedLapInTrain);
                objectsWithValues.Add("NumberOfTrainsEntered", Player.Current.NumberOfTrainsEntered);
                objectsWithValues.Add("HasWaitedAtTrainCrossing", Player.Current.HasWaitedAtTrainCrossing);
                AchievementManager.Current.RaiseAchievementEvent("TrainEvent", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // Pairs the time-trial grade flag with the number of time trials completed.
                objectsWithValues.Add("HasAchievedAGrade", Player.Current.HasAchievedAGradeWithTimeTrial);
                objectsWithValues.Add("NumberOfTimeTrialsCompleted", Player.Current.NumberOfTimeTrialsCompleted);
                AchievementManager.Current.RaiseAchievementEvent("TimeTrialComplete", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // Sends the helicopter count together with the all-transport-types flag.
                objectsWithValues.Add("NumberOfHelicoptersEntered", Player.Current.NumberOfHelicoptersEntered);
                objectsWithValues.Add("HasUsedAllTransportTypes", Player.Current.HasUsedAllTransportTypes);
                AchievementManager.Current.RaiseAchievementEvent("Helicopters", objectsWithValues);

                objectsWithValues = new Dictionary<string, object>();
                // The last event carries twelve entries: day and night counts, midnight play,
                // storm and rain flags and counts, and one completion count for each of six named
                // companions.
                objectsWithValues.Add("NumberOfMissionsCompletedInDay", Player.Current.NumberOfMissionsCompletedInDay);
                objectsWithValues.Add("NumberOfMissionsCompletedAtNight", Player.Current.NumberOfMissionsCompletedInNight);
                objectsWithValues.Add("HasPlayedGameAtMidnight", Player.Current.HasPlayedTheGameAtMidnight);
                objectsWithValues.Add("HasUsedAHelicopterInStorm", Player.Current.HasUsedHelicopterInThunderStorm);
                objectsWithValues.Add("HasUsedBoostInStorm", Player.Current.HasUsedABoostInThunderStorm);
                objectsWithValues.Add("NumberOfMissionsCompletedInRain", Player.Current.NumberOfMissionsCompleteInRain);
                objectsWithValues.Add("NumberOfMissionsCompletedWithVincent", Player.Current.NumberOfMissionsCompletedWithVincent);
                objectsWithValues.Add("NumberOfMissionsCompletedWithMia", Player.Current.NumberOfMissionsCompletedWithMia);
                objectsWithValues.Add("NumberOfMissionsCompletedWithCarl", Player.Current.NumberOfMissionsCompletedWithCarl);
                objectsWithValues.Add("NumberOfMissionsCompletedWithTheBoss", Player.Current.NumberOfMissionsCompletedWithTheBoss);
                objectsWithValues.Add("NumberOfMissionsCompletedWithEve", Player.Current.NumberOfMissionsCompletedWithEve);
                objectsWithValues.Add("NumberOfMissionsCompletedWithLola", Player.Current.NumberOfMissionsCompletedWithLola);
                // Nothing is returned or checked after the events are raised, so the outcome rests
                // entirely on the handler that AchievementManager.Current supplies.
                AchievementManager.Current.RaiseAchievementEvent("Weather", objectsWithValues);
        }
    }
}
