using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically when the duck selection count equals 1.
    /// </summary>
    internal class WhatTheDuckAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "What The Duck";
            }
        }

        public override string Description
        {
            get
            {
                return "See what the ducks have to say";
            }
        }

        public override int Score
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// Only exactly 1 qualifies, so selecting ducks a second time before the check makes this
        /// false.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get
            {
                return Player.Current.NumberOfDucksSelected == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
