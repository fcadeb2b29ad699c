/*
 * Rocket Man achievement, worth 50 points, tied to 50 boosts; its progress is the boost count as a
 * fraction of 50.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class RocketManAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Progress always ends as boosts / 50, replacing the 1 set for a stored unlock: 10 boosts
        /// give 0.2, and 100 give 2.
        /// </summary>
        public RocketManAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float numberOfBoostsUsed = Player.Current.NumberOfBoostsUsed;
            Progress = numberOfBoostsUsed / 50f;
        }

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then overwrites the progress the base set.
        /// </summary>
        public RocketManAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Use 50 boosts";
            }
        }

        public override string Name
        {
            get
            {
                return "Rocket Man";
            }
        }

        public override int Score
        {
            get
            {
                return 50;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfBoostsUsed >= 50; }
        }

        #endregion Override of Achievement
    }
}
