/*
 * Resourceful achievement, worth 100 points, whose automatic check uses the number of cars entered
 * in the current mission. It can also be built with explicit unlock and progress values.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class ResourcefulAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Leaves the progress the base set from the stored flag: 1 if unlocked, else 0.
        /// </summary>
        public ResourcefulAchievement()
        {
        }

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then replaces the base progress.
        /// </summary>
        public ResourcefulAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Get in 3 vehicles in a single mission";
            }
        }

        public override string Name
        {
            get
            {
                return "Resourceful";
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
            // Read on every access; 2 cars in the current mission give false, and 3 or more give
            // true.
            get { return Player.Current.NumberOfCarsEnteredInCurrentMission >= 3; }
        }

        #endregion Override of Achievement
    }
}
