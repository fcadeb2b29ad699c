using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically once a mission has been completed in the rain.
    /// </summary>
    internal class SinginInTheRainAchievment : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Singing In The Rain";
            }
        }

        public override string Description
        {
            get
            {
                return "Complete a mission in the rain";
            }
        }

        public override int Score
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Any count of 1 or more qualifies.
        /// </summary>
        public override bool CanAutomaticallyUnlock
        {
            get
            {
                return Player.Current.NumberOfMissionsCompleteInRain >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
