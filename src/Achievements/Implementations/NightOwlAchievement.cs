/*
 * Night Owl achievement, worth 30 points, which qualifies for automatic unlocking from the
 * player's count of missions completed at night.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class NightOwlAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Night Owl";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete 5 missions at night";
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
            get
            {
                // Read on every access, so it follows the live count: 4 gives false, and 5 or more
                // gives true.
                return Player.Current.NumberOfMissionsCompletedInNight >= 5;
            }
        }

        #endregion Overrides of Achievement
    }
}
