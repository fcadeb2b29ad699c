/*
 * Show Me The Money achievement, worth 20 points, which qualifies for automatic unlocking from the
 * player's count of missions completed with Mia.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class ShowMeTheMoneyAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Show Me The Money";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission with Mia";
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
                // Evaluated from the live counter on each read; 0 gives false, and 1 or more gives
                // true.
                return Player.Current.NumberOfMissionsCompletedWithMia >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
