/*
 * Speed Deamon achievement, worth 40 points, which qualifies for automatic unlocking from the
 * player's count of missions completed with Carl.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    internal class SpeedDeamonAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Speed Deamon";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission with Carl";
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
            get
            {
                // Read on every access; 0 keeps it locked, and 1 or more qualifies.
                return Player.Current.NumberOfMissionsCompletedWithCarl >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
