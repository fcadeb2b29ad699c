/*
 * Perfection achievement, worth 20 points, whose automatic check combines the road manager's
 * game-complete state with the player's per-mission car count. It can also be built with explicit
 * unlock and progress values.
 */
using Assets.Achievements.Classes;
using Assets.RoadSegments;

namespace Assets.Achievements.Implementations
{
    /// <summary>
    /// Unlocks automatically when a mission is complete and exactly one car has been entered in it.
    /// </summary>
    internal class PerfectionAchievement : Achievement
    {
        #region Constructor

        /// <summary>
        /// Unlock saves the flag and shows a notification; the given amount then overwrites the
        /// progress the base set from the stored flag.
        /// </summary>
        public PerfectionAchievement(bool unlocked, float progressionsAmount)
        {
            if (unlocked) Unlock();
            Progress = progressionsAmount;
        }

        /// <summary>
        /// Keeps the base progress: 1 for a stored unlock, else 0.
        /// </summary>
        public PerfectionAchievement()
        {
        }

        #endregion Constructor

        #region Override of Achievement

        public override string Description
        {
            get
            {
                return "Complete a mission without getting out of a car";
            }
        }

        public override string Name
        {
            get
            {
                return "Perfection";
            }
        }

        public override int Score
        {
            get
            {
                return 20;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Because && short-circuits, the car count is not read while the game is
                // incomplete; with the game complete, 1 car gives true, and 0 or 2 give false.
                return RoadManager.IsGameComplete && Player.Current.NumberOfCarsEnteredInCurrentMission == 1;
            }
        }

        #endregion Override of Achievement
    }
}
