/*
 * Walk In The Park achievement, worth 20 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for walking around the park.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    internal class WalkInTheParkAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Walk In The Park";
            }
        }

        public override string Description
        {
            get
            {
                return "Walk around the park";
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
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasWalkedAroundPark == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
