/*
 * Train Spotting achievement, worth 50 points, which qualifies for automatic unlocking from the
 * player's count of missions completed with Lola.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    internal class TrainSpottingAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Train Spotting";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission with Lola";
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
            get
            {
                // Evaluated from the live counter; 0 gives false, and 1 or more gives true.
                return Player.Current.NumberOfMissionsCompletedWithLola >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
