/*
 * Holy Trinity achievement, worth 40 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for using every transport type.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class HolyTrinityAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Holy Trinity";
            }
        }

        public override string Description
        {
            get
            {
                return "Use a car, train and helicopter in the same mission";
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
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasUsedAllTransportTypes == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
