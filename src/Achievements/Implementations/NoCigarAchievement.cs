/*
 * No Cigar achievement, worth 50 points, which never qualifies through the automatic check; its
 * state comes from the stored flag or the explicit constructor.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class NoCigarAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification; the given amount then overwrites the
        /// progress the base set from the stored flag.
        /// </summary>
        public NoCigarAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Keeps the base progress of 1 for a stored unlock, else 0.
        /// </summary>
        public NoCigarAchievement()
        {
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Fail a mission when you are close to the end";
            }
        }

        public override string Name
        {
            get
            {
                return "No Cigar";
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
            // Returns false for every player state, so only Unlock or the stored flag marks this
            // achievement.
            get { return false; }
        }

        #endregion Override of Achievement
    }
}
