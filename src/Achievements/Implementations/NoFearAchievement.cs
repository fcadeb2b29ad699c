/*
 * No Fear achievement, worth 40 points, which qualifies for automatic unlocking from an integer
 * flag the player keeps for using a helicopter in a thunderstorm.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    internal class NoFearAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "No Fear";
            }
        }

        public override string Description
        {
            get
            {
                return "Ride in a Helicopter during a thunderstorm";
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
                return Player.Current.HasUsedHelicopterInThunderStorm == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
