/*
 * Defines the 40-point "Back To The Future" achievement. It is eligible for automatic unlock only
 * when the current player's HasUsedABoostInThunderStorm flag equals exactly 1.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class BackToTheFutureAchievement : Achievement
    {
        public override string Name
        {
            get { return "Back To The Future"; }
        }

        public override string Description
        {
            get { return "Use a boost during a thunder storm"; }
        }

        public override int Score
        {
            get { return 40; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.HasUsedABoostInThunderStorm == 1; }
        }
    }
}
