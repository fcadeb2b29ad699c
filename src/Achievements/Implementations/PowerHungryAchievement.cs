/*
 * Power Hungry achievement, worth 30 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for using every default power-up in one mission.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class PowerHungryAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Power Hungry";
            }
        }

        public override string Description
        {
            get
            {
                return "Use all of the default power ups in a single mission";
            }
        }

        public override int Score
        {
            get
            {
                return 30;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasUsedAllDefaultPowerUpsInAMission == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
