/*
 * Well Travelled achievement, worth 70 points, tied to entering 100 cars; its progress is the
 * total car count as a fraction of 100.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class WellTraveledAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then replaces the progress the base set.
        /// </summary>
        public WellTraveledAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Progress always ends as cars / 100, replacing the 1 set for a stored unlock: 25 cars
        /// give 0.25, and 150 give 1.5.
        /// </summary>
        public WellTraveledAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float numberOfCarsEntered = Player.Current.NumberOfCarsEntered;
            Progress = numberOfCarsEntered / 100f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Get in 100 vehicles";
            }
        }

        public override string Name
        {
            get
            {
                return "Well Travelled";
            }
        }

        public override int Score
        {
            get
            {
                return 70;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfCarsEntered >= 100; }
        }

        #endregion Override of Achievement
    }
}
