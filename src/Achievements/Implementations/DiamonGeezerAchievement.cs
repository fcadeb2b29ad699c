/*
 * Diamond Geezer achievement, worth 75 points, which qualifies for automatic unlocking from the
 * player's count of missions completed with The Boss.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class DiamonGeezerAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Diamond Geezer";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission with 'The Boss'";
            }
        }

        public override int Score
        {
            get
            {
                return 75;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Read on every access; a count of 0 gives false, and any count of 1 or more gives
                // true.
                return Player.Current.NumberOfMissionsCompletedWithTheBoss >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
