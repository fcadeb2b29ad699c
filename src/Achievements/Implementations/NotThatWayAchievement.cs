/*
 * Not That Way achievement, worth 30 points, tied to 50 u-turns; its progress is the u-turn count
 * as a fraction of 50.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class NotThatWayAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then replaces the progress the base set.
        /// </summary>
        public NotThatWayAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Progress always ends as u-turns / 50, replacing the 1 set for a stored unlock: 20
        /// u-turns give 0.4, and 75 give 1.5.
        /// </summary>
        public NotThatWayAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float numberOfUTurnsUsed = Player.Current.NumberOfUTurnsUsed;
            Progress = numberOfUTurnsUsed / 50f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Use 50 u-turns";
            }
        }

        public override string Name
        {
            get
            {
                return "Not That Way!";
            }
        }

        public override int Score
        {
            get
            {
                return 30;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfUTurnsUsed >= 50; }
        }

        #endregion Override of Achievement
    }
}
