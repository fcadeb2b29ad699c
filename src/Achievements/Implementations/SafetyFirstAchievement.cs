/*
 * Safety First achievement, worth 20 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for waiting at a train crossing.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    internal class SafetyFirstAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Safety First";
            }
        }

        public override string Description
        {
            get
            {
                return "Wait at a train crossing while in a car";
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
                return Player.Current.HasWaitedAtTrainCrossing == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
