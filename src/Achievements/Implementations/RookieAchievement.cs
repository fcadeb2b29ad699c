using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically once the mission level reaches 1.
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
        /// Mission level 0 keeps it locked; any level of 1 or more unlocks it.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.MissionLevel >= 1; }
        }

        #endregion Override of Achievement
    }
}
