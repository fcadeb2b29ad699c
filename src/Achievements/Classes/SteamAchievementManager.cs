/*
 * Keeps the same 50 achievements as a Name-sorted query and sets each one's local unlocked state
 * from what Steam reports for its BackendName. Automatic unlocks are reported to Steam through
 * ShowAchievementNotification, which marks the achievement and then stores the stats. That path
 * does not call Unlock on the local object. RaiseAchievementEvent ignores its arguments and asks
 * AchievementManager.Current to run its automatic unlocks. UnlockAllAchievements instead calls
 * each object's own Unlock.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Achievements.Interfaces;
using Assets.Achievements.Implementations;
using Steamworks;

namespace Assets.Achievements.Classes
{
    /// <summary>
    /// All Acievement Data stored here for access during the level
    /// </summary>
    public class SteamAchievementManager : ScriptableObject, Assets.Achievements.Interfaces.IAchievementManager
    {
        /// <summary>
        /// Reads false while InitiliseAchievmentList builds and syncs the list, and turns true only
        /// after the Steam sync has finished.
        /// </summary>
        bool m_LoadingComplete = false;
        /// <summary>
        /// After building, this holds a deferred OrderBy query and not a list. Each enumeration
        /// sorts the same achievement objects again, so their state carries over between reads.
        /// </summary>
        IEnumerable<Achievement> m_Achievements;
        GameObject m_GameCanvas;

        public IEnumerable<Achievement> Achievements
        {
            get 
            {
                // On the first read the list is built here, which also runs the Steam sync.
                if (m_Achievements == null)
                {
                    InitiliseAchievmentList();
                }
                return m_Achievements;
            }
        }

        public void UnlockAchievments()
        {
            // Count goes through the getter so the query exists. Both Count and each ElementAt
            // enumerate the sorted query, so the index follows Name order.
            for (int currentAchievement = Achievements.Count() - 1; currentAchievement >= 0; currentAchievement--)
            {
                var achievement = m_Achievements.ElementAt(currentAchievement);
                if (achievement.CanAutomaticallyUnlock)
                {
                    // Reports the achievement to Steam by its BackendName rather than calling
                    // Unlock on the local object.
                    ShowAchievementNotification(achievement);
                } 
            }
        }

        // Show down the top of the screen notification
        public void ShowAchievementNotification(Achievement achievement)
        {
            // SetAchievement marks the achievement by its Steam API name, and StoreStats then
            // sends the changed stats to Steam. The order matters, because a change made after the
            // store is not sent by it.
            SteamUserStats.SetAchievement(achievement.BackendName);
            SteamUserStats.StoreStats();
        }

        public bool LoadingComplete
        {
            get { return m_LoadingComplete; }
        }

        public bool CanGetAchievements
        {
            get { return true; }
        }

        public string AchievementsUnavailableMessage
        {
            get { return "Unable to load achievements"; }
        }

        public bool SupportsProgress
        {
            get { return false; }
        }

        public void RaiseAchievementEvent(string eventName, Dictionary<string, object> objectsWithValues) 
        {
            // Both eventName and the dictionary are ignored. Every event leads to the automatic
            // unlock pass of whichever manager AchievementManager.Current returns.
            AchievementManager.Current.UnlockAchievments();
        }

        public void UnlockAllAchievements()
        {
            // Reading through Achievements builds the list first when nothing has read it yet.
            foreach (Achievement achievement in Achievements)
            {
                // Uses each achievement's own Unlock, not the Steam SetAchievement path that
                // UnlockAchievments takes.
                achievement.Unlock();
            }
        }

        #region AchievementList
        /// <summary>
        /// Creates new achievement objects on each call, replacing earlier ones, and then reads
        /// their state back from Steam.
        /// </summary>
        public void InitiliseAchievmentList()
        {
            m_LoadingComplete = false;
            List<Achievement> achievements = new List<Achievement>();
            achievements.Add(new AppreciationAchievement());
            achievements.Add(new CityLoverAchievement());
            achievements.Add(new ExperiencedAchievement());
            achievements.Add(new IronicAchievement());
            achievements.Add(new HitchhikerAchievement());
            achievements.Add(new ImpatientAchievement());
            achievements.Add(new InTheNickOfTimeAchievement());
            achievements.Add(new NoCigarAchievement());
            achievements.Add(new NotThatWayAchievement());
            achievements.Add(new PerfectionAchievement());
            achievements.Add(new ResourcefulAchievement());
            achievements.Add(new RocketManAchievement());
            achievements.Add(new RoadRageAchievement());
            achievements.Add(new RookieAchievement());
            achievements.Add(new TourGuideAchievement());
            achievements.Add(new TraineeAchievement());
            achievements.Add(new TrainingWheelsAchievement());
            achievements.Add(new WellTraveledAchievement());
            achievements.Add(new SitInTheBackAchievement());
            achievements.Add(new ChallangeAcceptedAchievement());
            achievements.Add(new ChallangeMasterAchievement());
            achievements.Add(new HowHardCanItBeAchievement());
            achievements.Add(new HelpingHandAchievment());
            achievements.Add(new NothingButTimeAchievement());
            achievements.Add(new BridgeOverTroubledWaterAchievement());
            achievements.Add(new PowerHungryAchievement());
            achievements.Add(new FullSteamAheadAchievement());
            achievements.Add(new ICanSeeMyHouseFromHereAchievement());
            achievements.Add(new HolyTrinityAchievement());
            achievements.Add(new SightseeingAchievement());
            achievements.Add(new OldButNewAchievement());
            achievements.Add(new FreightHoppingAchievement());
            achievements.Add(new AllSeeingAchievment());
            achievements.Add(new ChasingTimeAchievement());
            achievements.Add(new TopOfTheClassAchievement());
            achievements.Add(new SafetyFirstAchievement());
            achievements.Add(new WhatTheDuckAchievement());
            achievements.Add(new WalkInTheParkAchievement());
            achievements.Add(new DayLarkAchievement());
            achievements.Add(new NightOwlAchievement());
            achievements.Add(new BurningTheMidnightOilAchievement());
            achievements.Add(new NoFearAchievement());
            achievements.Add(new BackToTheFutureAchievement());
            achievements.Add(new SinginInTheRainAchievment());
            achievements.Add(new DoubleOrNothingAchievement());
            achievements.Add(new ShowMeTheMoneyAchievement());
            achievements.Add(new SpeedDeamonAchievement());
            achievements.Add(new TrainSpottingAchievement());
            achievements.Add(new DiamonGeezerAchievement());
            achievements.Add(new PatienceOfASaintAchievement());

            // OrderBy is deferred, so the sort runs again each time m_Achievements is enumerated,
            // including by SyncAchievementsFromSteam just below.
            m_Achievements = achievements.OrderBy(a => a.Name);

            // Must run after m_Achievements is assigned, because it enumerates that field, and
            // before LoadingComplete turns true.
            SyncAchievementsFromSteam();

            m_LoadingComplete = true;
        }

        void SyncAchievementsFromSteam()
        {
            foreach (Achievement achievment in m_Achievements)
            {
                bool unlocked = false;
                // Only the out value decides the branch below. It starts false, so an achievement
                // Steam does not report as unlocked takes the locked branch.
                SteamUserStats.GetAchievement(achievment.BackendName, out unlocked);
                if (unlocked)
                {
                    achievment.Unlock();
                }
                else
                {
                    // Sets the flag directly instead of going through Unlock, so the local state
                    // matches Steam for locked achievements.
                    achievment.HasUnlocked = false;
                }
            }
        }
        #endregion //AchievementList
    }
}
