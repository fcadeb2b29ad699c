/*
 * Helping Hand achievement, worth 40 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for levelling up through a challenge.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class HelpingHandAchievment : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Helping Hand";
            }
        }

        public override string Description
        {
            get
            {
                return "Level up by completing an extreme challenge";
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
                // Only a flag value of exactly 1 qualifies; 0 or any other value gives false.
                return Player.Current.HasLeveledUpWithAChallenge == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
