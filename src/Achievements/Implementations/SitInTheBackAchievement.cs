using Assets.Achievements.Classes;
using Assets.RoadSegments;


namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically when the road manager's character has a police car selected.
    /// </summary>
    internal class SitInTheBackAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Relies on the base constructor alone, so progress is 1 after a saved unlock and 0
        /// otherwise.
        /// </summary>
        public SitInTheBackAchievement()
        {
        }

        /// <summary>
        /// Unlock saves the flag and shows a notification, so restoring an unlocked achievement
        /// notifies again.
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

        /// <summary>
        /// Reads the road manager's current selection rather than player counters, so the result
        /// holds only while the police car stays selected.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // The null checks come first so a missing character or car gives false instead of
                // a null reference exception.
                return RoadManager.Character != null && RoadManager.Character.SelectedCar != null && RoadManager.Character.SelectedCar.CarType == CarType.CarPolicePrefab;
            }
        }

        #endregion Overrides of Achievement
    }
}
