/*
 * Singing In The Rain achievement, worth 30 points, whose automatic check compares the player's
 * count of missions completed in rain against 1.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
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

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // This is an equality test, not a threshold: a count of 1 gives true, while 0 or 2
                // give false.
                return Player.Current.NumberOfMissionsCompleteInRain == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
