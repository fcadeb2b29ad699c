using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically once a duck has been selected.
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
        /// Any count of 1 or more qualifies.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get
            {
                return Player.Current.NumberOfDucksSelected >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
