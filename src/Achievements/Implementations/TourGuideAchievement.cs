using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Tracks progress toward 10 completed missions as a fraction, and unlocks automatically once 10
    /// are completed.
    /// </summary>
    internal class TourGuideAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification, so restoring an unlocked achievement
        /// notifies again.
        /// </summary>
        public TourGuideAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// The mission count always overwrites the unlocked value of 1. Example: 4 missions give
        /// 4 / 10 = 0.4; 12 give 1.2, since nothing caps it.
        /// </summary>
        public TourGuideAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float missionsCompleted = Player.Current.NumberOfMissionsCompleted;
            Progress = missionsCompleted / 10f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Complete 10 missions";
            }
        }

        public override string Name
        {
            get
            {
                return "Tour Guide";
            }
        }

        public override int Score
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Uses the same 10 as the progress divisor; keep both in step.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfMissionsCompleted >= 10; }
        }

        #endregion Override of Achievement
    }
}
