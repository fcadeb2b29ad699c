/*
 * Defines the 20-point "Appreciation" achievement. It never unlocks automatically, so something
 * outside it has to unlock it, for example the two-argument constructor that restores saved state.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    class AppreciationAchievement : Achievement
    {
        public AppreciationAchievement()
        {
            
        }

        /// <summary>
        /// Restores saved state: Unlock is called first when unlocked is true, and Progress is then
        /// set to the saved amount.
        /// </summary>
        public AppreciationAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked)
            {
                Unlock();
            }
            Progress = progressionsAmount;
        }

        public override string Description
        {
            get { return "Read the credits"; }
        }

        public override string Name
        {
            get { return "Appreciation"; }
        }

        public override int Score
        {               
            get { return 20; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return false; }
        }
    }
}
