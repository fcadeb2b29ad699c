/*
 * Freight Hopping achievement, worth 50 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for completing a lap in a train.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class FreightHoppingAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Freight Hopping";
            }
        }

        public override string Description
        {
            get
            {
                return "Exit a train at the same station you entered, after completing a lap of the track";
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
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasCompletedLapInTrain == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
