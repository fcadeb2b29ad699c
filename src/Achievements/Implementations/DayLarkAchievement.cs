/*
 * Day Lark achievement, worth 30 points, which qualifies for automatic unlocking from the player's
 * count of missions completed during the day.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class DayLarkAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Day Lark";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete 5 missions during the day";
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
            // Read from the player on every access, so it follows the live count: 4 gives false, 5
            // or more gives true.
            get { return Player.Current.NumberOfMissionsCompletedInDay >= 5; }
        }

        #endregion Overrides of Achievement
    }
}
