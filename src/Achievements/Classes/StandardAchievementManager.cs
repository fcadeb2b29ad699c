/*
 * Builds a fixed list of 50 achievement objects the first time Achievements is read, in the order
 * they are added, and keeps that list for later reads. UnlockAchievments goes through that list
 * and calls Unlock on each entry whose CanAutomaticallyUnlock is true. ShowAchievementNotification
 * takes a pooled UI object, finds the scene canvas the first time and keeps it, then hands both to
 * the UI script. The status properties are constants, and the event and unlock-all members do
 * nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Utilities;
using Assets.Achievements.UIScripts;
using Assets.Achievements.Interfaces;
using Assets.Achievements.Implementations;

namespace Assets.Achievements.Classes
{
    /// <summary>
    /// All Acievement Data stored here for access during the level
    /// </summary>
    internal class StandardAchievementManager : ScriptableObject, Assets.Achievements.Interfaces.IAchievementManager
    {
        /// <summary>
        /// Cleared at the start of InitiliseAchievmentList and set only after the list has been
        /// assigned, so it reads true only once a full list exists.
        /// </summary>
        bool m_LoadingComplete = false;
        /// <summary>
        /// Stays null until the Achievements getter or a direct InitiliseAchievmentList call builds
        /// it.
        /// </summary>
        IEnumerable<Achievement> m_Achievements;
        /// <summary>
        /// Filled by name lookup on the first notification. Unity's overloaded == reports a
        /// destroyed object as null, so a canvas that has since been destroyed is looked up again.
        /// </summary>
        GameObject m_GameCanvas;

        public IEnumerable<Achievement> Achievements
        {
            get {
                // On the first read the list is built here, so callers never need to call
                // InitiliseAchievmentList first.
                if (m_Achievements == null)
                {
                    InitiliseAchievmentList();
                }
                return m_Achievements;
            }
        }

        public void UnlockAchievments()
        {
            // Reading Count through the Achievements getter builds the list if needed, so
            // m_Achievements is set before the loop body uses it. With 50 entries the index runs
            // from 49 down to 0.
            for (int currentAchievement = Achievements.Count() - 1; currentAchievement >= 0; currentAchievement--)
            {
                // m_Achievements holds a List here, so ElementAt uses its indexer rather than
                // walking the sequence.
                var achievement = m_Achievements.ElementAt(currentAchievement);
                if (achievement.CanAutomaticallyUnlock)
                {
                    achievement.Unlock();
                }
            }
        }

        // Show down the top of the screen notification
        public void ShowAchievementNotification(Achievement achievement)
        {
            // GetComponent returns null if the pooled object has no AchievementPrefabUIScript, and
            // the call on the next step would then throw.
            AchievementPrefabUIScript prefab = ObjectPool.GetObject("AchievementPrefab").GetComponent<AchievementPrefabUIScript>();

            if (m_GameCanvas == null)
            {
                m_GameCanvas = GameObject.Find("Canvas");
            }

            // The canvas is looked up before this call, so a non-null cached canvas is what
            // reaches the UI script on every notification after the first.
            prefab.ShowAchievement(achievement, m_GameCanvas, true);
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
        { }

        public void UnlockAllAchievements()
        { }
        #region AchievementList
        /// <summary>
        /// Each call makes new achievement objects and replaces any earlier list, so state held in
        /// the old objects is dropped. LoadingComplete reads false while the list is being filled.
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
            // The list keeps insertion order, so UnlockAchievments indexes the achievements in the
            // order they are added above.
            m_Achievements = achievements;

            m_LoadingComplete = true;
        }
        #endregion //AchievementList
    }
}
