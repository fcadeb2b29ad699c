/*
 * I Can See My House From Here achievement, worth 25 points, which qualifies for automatic
 * unlocking once the player has entered at least one helicopter.
 */
using Assets.Achievements.Classes;


namespace Assets.Achievements.Implementations
{
    public class ICanSeeMyHouseFromHereAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "I Can See My House From Here";
            }
        }

        public override string Description
        {
            get
            {
                return "Ride in a helicopter";
            }
        }

        public override int Score
        {
            get
            {
                return 25;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Evaluated from the live helicopter count; 0 gives false, and 1 or more gives
                // true.
                return Player.Current.NumberOfHelicoptersEntered >= 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
