/*
 * Sightseeing achievement, worth 20 points, which qualifies for automatic unlocking once the
 * player's count of points of interest visited is at least 1.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    public class SightseeingAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Sightseeing";
            }
        }

        public override string Description
        {
            get
            {
                return "Access a point of interest";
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
                // Read on every access; 0 gives false, and any visit count of 1 or more gives
                // true.
                return Player.Current.NumberOfPOIVisited >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
