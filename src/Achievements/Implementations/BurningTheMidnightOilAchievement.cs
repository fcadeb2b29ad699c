/*
 * Defines the 25-point "Burning The Midnight Oil" achievement. It is eligible for automatic unlock
 * only when the current player's HasPlayedTheGameAtMidnight flag equals exactly 1.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class BurningTheMidnightOilAchievement : Achievement
    {
        public override string Name
        {
            get { return "Burning The Midnight Oil"; }
        }

        public override string Description
        {
            get { return "Play the game at midnight"; }
        }

        public override int Score
        {
            get { return 25; }
        }

        public override bool CanAutomaticallyUnlock
        {
            get { return Player.Current.HasPlayedTheGameAtMidnight == 1; }
        }
    }
}
