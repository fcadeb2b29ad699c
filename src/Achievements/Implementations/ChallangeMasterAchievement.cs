/*
 * Defines the 100-point "Challenge Master" achievement. It is eligible for automatic unlock once
 * at least 10 challenges are completed: a count of 9 does not qualify and 10 does.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class ChallangeMasterAchievement : Achievement
    {
        #region Properties

        public override string Name
        {
            get { return "Challenge Master"; }
        }

        public override string Description
        {
            get { return "Complete 10 challenges"; }
        }

        public override int Score
        {
            get { return 100; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfChallengesCompleted >= 10; }
        }

        #endregion

    }
}
