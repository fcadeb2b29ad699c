/*
 * Double Or Nothing achievement, worth 20 points, which qualifies for automatic unlocking from the
 * player's count of missions completed with Vincent.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class DoubleOrNothingAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Double Or Nothing";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission with Vincent";
            }
        }

        public override int Score
        {
            get
            {
                return 20;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Evaluated from the player's current counter on each read; 0 keeps it locked, and
                // 1 or more qualifies.
                return Player.Current.NumberOfMissionsCompletedWithVincent >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
