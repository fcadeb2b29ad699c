/*
 * Experienced achievement, worth 60 points, tied to reaching player level 20; its progress is the
 * current level as a fraction of 20.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class ExperiencedAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// The base constructor has already loaded the stored flag; Unlock then saves the flag and
        /// shows a notification, and the given amount replaces whatever progress the base set.
        /// </summary>
        public ExperiencedAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Progress always ends as level / 20, replacing the 1 set for a stored unlock: level 10
        /// gives 0.5, level 24 gives 1.2.
        /// </summary>
        public ExperiencedAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float playerLevel = Player.Current.PlayerLevel;
            Progress = playerLevel / 20f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Reach level 20";
            }
        }

        public override string Name
        {
            get
            {
                return "Experienced";
            }
        }

        public override int Score
        {
            get
            {
                return 60;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.PlayerLevel >= 20; }
        }

        #endregion Override of Achievement
    }
}
