/*
 * Decides when to offer an optional challenge, holds the single active challenge, and exposes its
 * progress and reward to the rest of the game. OfferChallenge either asks the player through a
 * dialog or ends any current challenge. Acceptance enables gold power-ups and builds a Challenge
 * on the usable road segments. While a challenge is active, Update passes the car to each
 * collectable, CompleteChallenge records player statistics and raises an achievement event, and
 * ResetChallenge disables the gold power-ups and cleans up. A null m_CurrentChallenge means no
 * challenge.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Achievements.Classes;
using Assets.Challenges.Implementations;
using Assets.Challenges.Interfaces;
using Assets.Collectables;
using Assets.MenuItems.Dialogs;
using Assets.RoadSegments;

namespace Assets.Challenges
{
    public class ChallengeManager
    {
        /// <summary>
        /// Challenges are offered only on mission levels divisible by 3, e.g. 3, 6 and 9, and also
        /// on level 0.
        /// </summary>
        private const int ChallengeFrequency = 3;
        private IChallenge m_CurrentChallenge;

        public void OfferChallenge()
        {
            if(Player.Current.MissionLevel % ChallengeFrequency ==0)
            {
                var difficulty = GetRandomDifficulty();
                Dialog.Show("Challenge",
                    "Would you like to accept this "+ difficulty + " challenge?",
                    "Yes",
                    "No",
                    result =>
                    {
                        // Only acceptance creates a challenge. Declining clears any earlier one.
                        if (result == DialogResult.Accepted)
                        {
                            Player.Current.EnableAllGoldPowerUps();
                            m_CurrentChallenge = new Challenge(difficulty, RoadManager.UseableRoadSegments);
                        }
                        else
                        {
                            ResetChallenge();
                        }
                    }, true, true);
                
            }
            else
            {
                
                // A level with no offer ends any challenge carried over from before.
                ResetChallenge();
                
            }
        }
        
        public int CollectablesRemaining
        {
            get {
                // Recomputed from IsCollected on every read. With no active challenge it returns
                // 0, like the other accessors below.
                return HasActiveChallenge ? m_CurrentChallenge.CollectableItems.Count(c => c.IsCollected == false) : 0;
            }
        }
        
        public int NumberOfCollectableItemsCollected
        {
            get
            {
                return HasActiveChallenge ? m_CurrentChallenge.CollectableItems.Count(c => c.IsCollected) : 0;
            }
        }
        
        public IEnumerable<CollectableItem> RemainingCollectableItems
        {
            get
            {
                return HasActiveChallenge ? m_CurrentChallenge.CollectableItems.Where(c => c.IsCollected == false) : new List<CollectableItem>();
            }
        }
        
        public bool HasActiveChallenge
        {
            get { return m_CurrentChallenge != null; }
        }
        
        public string CurrentChallengeDescription
        {
            get { return HasActiveChallenge ? m_CurrentChallenge.Reward.Description : string.Empty; }
        }

        public string CurrentChallengeImage
        {
            get { return HasActiveChallenge ? m_CurrentChallenge.Reward.Image : string.Empty; }
        }

        public string CurrentChallengeDifficulty
        {
            get { return HasActiveChallenge ? m_CurrentChallenge.Difficulty.ToString() : string.Empty; }
        }

        public IChallenge CurrentChallange
        {
            get { return m_CurrentChallenge; }
        }
        
        /// <summary>
        /// Reads m_CurrentChallenge without the HasActiveChallenge guard, so call it only while a
        /// challenge is active.
        /// </summary>
        public Assets.Challanges.Implementations.RewardType RewardType
        {
            get { return m_CurrentChallenge.RewardType; }
        }

        
        /// <summary>
        /// Records statistics only. The reward amount is not given to the player here; it is only
        /// used to test whether it would finish the current level. Does nothing without an active
        /// challenge.
        /// </summary>
        public void CompleteChallenge(float scoreFromLevel)
        {
            if (HasActiveChallenge)
            {
                Player.Current.NumberOfChallengesCompleted++;

                if (m_CurrentChallenge.Difficulty == ChallengeDifficulty.Extreme)
                {
                    Player.Current.HasCompletedExtremeChalange = 1;
                    // Thirty or more seconds left on the game timer also counts as finishing with
                    // time to spare.
                    if (RoadManager.GameTimer.SecondsRemaining >= 30)
                    {
                        Player.Current.HasCompletedExtremeChallengeWithTimeToSpare = 1;
                    }
                }

                if (m_CurrentChallenge.RewardType == Assets.Challanges.Implementations.RewardType.Xp)
                {
                    // Example: 40000 XP plus 5000 from the level plus a 15000 reward is 60000. If
                    // the current level ends at 55000 the flag is set; if it ends at exactly 60000
                    // it is not.
                    if ((Player.Current.PlayerXP + scoreFromLevel + m_CurrentChallenge.Reward.AmountToAward) > Player.Current.GetScroreForEndOfCurrnetLevel())
                    {
                        Player.Current.HasLeveledUpWithAChallenge = 1;
                    }
                }
                RaiseAchievementEvent();

            }
        }

        public void RaiseAchievementEvent()
        {
            // These key strings, spelling included, are exactly what achievement listeners
            // receive, so renaming a key changes what they see.
            var achievementData = new Dictionary<string, object>()
            {
                {"NumberOfChallangesCompleted", Player.Current.NumberOfChallengesCompleted},
                {"HasCompletedAnExtremeChallenge", Player.Current.HasCompletedExtremeChalange},
                {"HasLeveledUpWithAChallenge", Player.Current.HasLeveledUpWithAChallenge},
                {"HasCompletedAChallengeWithTimeRemaining", Player.Current.HasCompletedExtremeChallengeWithTimeToSpare},
                {"HasUsedAllOfThePowerUpsInASingleMission", Player.Current.HasPlayerUsedAllDefaultPowerUps}
                
            };

            AchievementManager.Current.RaiseAchievementEvent("ChallangeCompleted", achievementData);
        }
        
        public void Update(Car car)
        {
            if (HasActiveChallenge)
            {
                foreach (var challengeItem in m_CurrentChallenge.CollectableItems)
                {
                    // Every collectable receives the car, whether or not it has already been
                    // collected.
                    challengeItem.UpdateCollectable(car,true);
                }
            }
        }

        public void ResetChallenge()
        {
            if (HasActiveChallenge)
            {
                // Undoes the EnableAllGoldPowerUps call made on acceptance, then removes the
                // collectables. Does nothing when no challenge is active.
                Player.Current.DisableAllGoldPowerUps();
                m_CurrentChallenge.Cleanup();
                m_CurrentChallenge = null;
            }
        }

        private ChallengeDifficulty GetRandomDifficulty()
        {
            var allDifficulties = new List<ChallengeDifficulty>
            {
                ChallengeDifficulty.Easy
            };

            // Longer routes allow harder challenges. A distance of 25 gives Easy, Medium or Hard;
            // a distance of 10 or less leaves only Easy.
            var distanceToFinish = RoadManager.DistancefromStartToFinish;
            if (distanceToFinish > 10.0f)
            {
                allDifficulties.Add(ChallengeDifficulty.Medium);
            }
            if (distanceToFinish > 20.0f)
            {
                allDifficulties.Add(ChallengeDifficulty.Hard);
            }

            if (distanceToFinish > 30.0f)
            {
                allDifficulties.Add(ChallengeDifficulty.Extreme);
            }

            return allDifficulties.ElementAt(RoadManager.Random.Next(0, allDifficulties.Count));
        }

    }
}
