/*
 * Nothing But Time achievement, worth 150 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for finishing an extreme challenge with time to spare.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class NothingButTimeAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Nothing But Time";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete an extreme challenge with 30 seconds or more remaining";
            }
        }

        public override int Score
        {
            get
            {
                return 150;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Read on every access; only a value of exactly 1 qualifies, and any other value
                // gives false.
                return Player.Current.HasCompletedExtremeChallengeWithTimeToSpare == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
