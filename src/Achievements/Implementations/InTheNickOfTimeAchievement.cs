/*
 * In The Nick Of Time achievement, worth 40 points, whose progress is only ever 0 or 1 and which
 * never qualifies through the automatic check.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class InTheNickOfTimeAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// With an unlock request HasUnlocked becomes true, so progress is 1; without one, progress
        /// follows the flag the base read, so a stored unlock still gives 1.
        /// </summary>
        public InTheNickOfTimeAchievement(bool unlocked)
        {
            if (unlocked) Unlock();
            if (HasUnlocked) Progress = 1;
            else Progress = 0;
        }

        /// <summary>
        /// Leaves progress as the base set it: 1 for a stored unlock, else 0.
        /// </summary>
        public InTheNickOfTimeAchievement()
        {
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Complete a mission with less than 5 seconds remaining";
            }
        }

        public override string Name
        {
            get
            {
                return "In The Nick Of Time";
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
            // Returns false for every player state, so this achievement is reached only through
            // Unlock or the stored flag.
            get { return false; }
        }

        #endregion Override of Achievement
    }
}
