using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically once the first mission is completed.
    /// </summary>
    internal class RookieAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification, so restoring an unlocked achievement
        /// notifies again; progress is taken as given.
        /// </summary>
        public RookieAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Relies on the base constructor alone, so progress is 1 after a saved unlock and 0
        /// otherwise.
        /// </summary>
        public RookieAchievement()
        {
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Complete the first mission";
            }
        }

        public override string Name
        {
            get
            {
                return "Rookie";
            }
        }

        public override int Score
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// No completed mission keeps it locked; one or more unlocks it. The mission level starts
        /// at 1, so it cannot tell.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfMissionsCompleted >= 1; }
        }

        #endregion Override of Achievement
    }
}
