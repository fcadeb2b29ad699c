/*
 * Trainee achievement, worth 30 points, tied to reaching player level 15; its progress is the
 * current level as a fraction of 15.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class TraineeAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification after the base has read it; the given
        /// amount then overwrites the progress the base set.
        /// </summary>
        public TraineeAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Progress always ends as level / 15, replacing the 1 set for a stored unlock: level 6
        /// gives 0.4, and level 30 gives 2.
        /// </summary>
        public TraineeAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float playerLevel = Player.Current.PlayerLevel;
            Progress = playerLevel / 15f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Reach level 15";
            }
        }

        public override string Name
        {
            get
            {
                return "Trainee";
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
            get { return Player.Current.PlayerLevel >= 15; }
        }

        #endregion Override of Achievement
    }
}
