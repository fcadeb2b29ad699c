/*
 * Defines the 50-point "Bridge Over Troubled Water" achievement. Its automatic-unlock check uses
 * the player's level rather than a location flag: level 14 does not qualify, while level 15 or
 * anything higher does.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class BridgeOverTroubledWaterAchievement : Achievement
    {
        #region Properties

        public override string Name
        {
            get { return "Bridge Over Troubled Water"; }
        }

        public override string Description
        {
            get { return "Access the south city expansion"; }
        }

        public override int Score
        {
            get { return 50; }
        }

        public override bool CanAutomaticallyUnlock
        {
            // Unlocks at player level 15 or higher, where the south city (CentralParkExpansion)
            // opens.
            get { return Player.Current.PlayerLevel >= 15; }
        }

        #endregion
    }
}
