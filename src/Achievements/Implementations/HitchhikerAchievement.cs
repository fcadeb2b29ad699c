/*
 * Hitchhiker achievement, worth 200 points, tied to 50 completed missions; its progress is the
 * completed-mission count as a fraction of 50.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class HitchhikerAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock runs after the base has read the stored flag, saving the flag and showing a
        /// notification; the given amount then replaces the progress set by the base.
        /// </summary>
        public HitchhikerAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Progress always ends as missions / 50, replacing the 1 set for a stored unlock: 15
        /// missions give 0.3, and 60 give 1.2.
        /// </summary>
        public HitchhikerAchievement()
        {
            if (HasUnlocked) Progress = 1;
            float numberOfMissions = Player.Current.NumberOfMissionsCompleted;
            Progress = numberOfMissions / 50f;
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Complete 50 missions";
            }
        }

        public override string Name
        {
            get
            {
                return "Hitchhiker";
            }
        }

        public override int Score
        {
            get
            {
                return 200;
            }
        }
        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfMissionsCompleted >= 50; }
        }

        #endregion Override of Achievement
    }
}
