/*
 * Defines the 50-point "All Seeing" achievement. It becomes eligible for automatic unlock only
 * when the current player's HasVisitedAllPOI flag equals exactly 1; any other value leaves it
 * locked.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class AllSeeingAchievment : Achievement
    {
        public override string Name
        {
            get { return "All Seeing"; }
        }

        public override string Description
        {
            get { return "Access all points of interest"; }
        }

        public override int Score
        {
            get { return 50; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.HasVisitedAllPOI == 1; }
        }
    }
}
