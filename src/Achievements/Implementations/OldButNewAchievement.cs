using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically on reaching player level 20, where OldTownExpansion opens; the check
    /// uses the level only, not any visit.
    /// </summary>
    internal class OldButNewAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Old But New";
            }
        }

        public override string Description
        {
            get
            {
                return "Access the old town expansion";
            }
        }

        public override int Score
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Reads the current player's level on each access; any level of 20 or more qualifies.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get
            {
                return Player.Current.PlayerLevel >= 20;
            }
        }

        #endregion Overrides of Achievement
    }
}
