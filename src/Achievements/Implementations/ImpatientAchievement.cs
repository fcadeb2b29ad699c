/*
 * Impatient achievement, worth 30 points, tied to 10 overtakes; it can be built with explicit
 * unlock and progress values or from the stored flag alone.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class ImpatientAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has loaded it; the given
        /// amount then overwrites the progress the base set.
        /// </summary>
        public ImpatientAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Keeps the progress the base constructor set from the stored flag: 1 if unlocked, else 0.
        /// </summary>
        public ImpatientAchievement()
        {
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Use 10 overtakes";
            }
        }

        public override string Name
        {
            get
            {
                return "Impatient";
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
            // Reads the player's overtake count on every access; 9 gives false, and 10 or more
            // gives true.
            get { return Player.Current.NumberOfOvertakesUsed >= 10; }
        }

        #endregion Override of Achievement
    }
}
