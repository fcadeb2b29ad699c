/*
 * Defines the 30-point "Chasing Time" achievement. It is eligible for automatic unlock once the
 * player has completed at least one time trial.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class ChasingTimeAchievement : Achievement
    {
        public override string Name
        {
            get { return "Chasing Time"; }
        }

        public override string Description
        {
            get { return "Compete a time trial"; }
        }

        public override int Score
        {
            get { return 30; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.NumberOfTimeTrialsCompleted >= 1; }
        }
    }
}
