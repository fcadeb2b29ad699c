/*
 * Sit In The Back achievement, worth 40 points, whose automatic check reads an integer flag from
 * the player. It can also be built with explicit unlock and progress values.
 */
using Assets.Achievements.Classes;
using Assets.RoadSegments;


namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically when a mission has been completed in a police car.
    /// </summary>
    internal class SitInTheBackAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Keeps the progress the base set from the stored flag: 1 if unlocked, else 0.
        /// </summary>
        public SitInTheBackAchievement()
        {
        }

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then replaces the progress the base set.
        /// </summary>
        public SitInTheBackAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        #endregion Constructor

        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Sit In The Back";
            }
        }

        public override string Description
        {
            get
            {
                return "Reach the destination in a police car";
            }
        }

        public override int Score
        {
            get
            {
                return 40;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasCompleteLevelInBackOfPoliceCar == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
