/*
 * Defines the 70-point "City Lover" achievement for 30 completed missions, tracking progress as a
 * fraction of that target; it unlocks automatically at 30 or more.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    class CityLoverAchievement : Achievement
    {


        /// <summary>
        /// Progress ends as the current mission count divided by 30, so 12 missions gives 0.4; the
        /// count is not capped here, so 45 missions gives 1.5.
        /// </summary>
        public CityLoverAchievement()
        {
            if (HasUnlocked)
            {
                Progress = 1;
            }
            var numberOfMissionsComplete = Player.Current.NumberOfMissionsCompleted;
            Progress = numberOfMissionsComplete/30f;
        }

        /// <summary>
        /// Restores saved state: Unlock runs first when unlocked is true, and Progress is then set
        /// to the saved amount.
        /// </summary>
        public CityLoverAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked)
            {
                Unlock();
            }
            Progress = progressionsAmount;
        }

        public override string Description
        {
            get { return "Complete 30 missions"; }
        }

        public override string Name
        {
            get { return "City Lover"; }
        }

        public override int Score
        {
            get { return 70; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfMissionsCompleted >= 30; }
        }
    }
}
