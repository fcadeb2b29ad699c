/*
 * Gives the Xbox Live board for time trials completed its display title and its space-free
 * internal name.
 */
namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    class TimeTiralsCompletedXboxLiveLeaderboard : XboxLiveLeaderboard, Interfaces.ILeaderboard
    {
        public override string Title
        {
            get { return "Time Trials Completed"; }
        }

        public override string LeaderboadName
        {
            get { return "TimeTrialsCompleted"; }
        }
    }
}
