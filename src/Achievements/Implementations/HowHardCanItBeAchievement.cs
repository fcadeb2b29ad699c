/*
 * How Hard Can It Be achievement, worth 100 points, which qualifies for automatic unlocking from
 * an integer flag the player keeps for completing an extreme challenge.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class HowHardCanItBeAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "How Hard Can It Be?";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete an extreme challenge";
            }
        }

        public override int Score
        {
            get
            {
                return 100;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Read on every access; only a value of exactly 1 qualifies, and any other value
                // gives false.
                return Player.Current.HasCompletedExtremeChalange == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
