/*
 * Full Steam Ahead achievement, worth 25 points, which qualifies for automatic unlocking once the
 * player's count of trains entered is at least 1.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    public class FullSteamAheadAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Full Steam Ahead";
            }
        }

        public override string Description
        {
            get
            {
                return "Ride on a train";
            }
        }

        public override int Score
        {
            get
            {
                return 25;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Read from the player on every access; 0 gives false, and 1 or more gives true.
                return Player.Current.NumberOfTrainsEntered >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
