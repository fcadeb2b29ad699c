/*
 * Defines the 30-point "Challenge Accepted" achievement. It is eligible for automatic unlock as
 * soon as the player's completed-challenge count reaches one, and any higher count also qualifies.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    public class ChallangeAcceptedAchievement : Achievement
    {
        #region Properties

        public override string Name
        {
            get { return "Challenge Accepted"; }
        }

        public override string Description
        {
            get { return "Complete your fist challenge"; }
        }

        public override int Score
        {
            get { return 30; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfChallengesCompleted >= 1; }
        }

        #endregion

    }
}
