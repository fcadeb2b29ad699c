/*
 * Top Of The Class achievement, worth 150 points, which qualifies for automatic unlocking from an
 * integer flag the player keeps for an A grade in a time trial.
 */
using Assets.Achievements.Classes;

namespace Assets.Achievements.Implementations
{
    internal class TopOfTheClassAchievement : Achievement
    {
        #region Overrides of Achievement

        public override string Name
        {
            get
            {
                return "Top Of The Class";
            }
        }

        public override string Description
        {
            get
            {
                return "Earn a grade A rating by completing a time trial";
            }
        }

        public override int Score
        {
            get
            {
                return 150;
            }
        }

        public override bool CanAutomaticallyUnlock
        {
            get
            {
                // Only a stored value of exactly 1 qualifies; 0 or any other number gives false.
                return Player.Current.HasAchievedAGradeWithTimeTrial == 1;
            }
        }

        #endregion Overrides of Achievement
    }
}
