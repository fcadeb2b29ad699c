/*
 * Gives the Xbox Live board for challenges completed its display title and its space-free internal
 * name.
 */
namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    class ChallengesCompletedXboxLiveLeaderboard : XboxLiveLeaderboard, Interfaces.ILeaderboard
    {
        public override string Title
        {
            get { return "Challenges Completed"; }
        }

        public override string LeaderboadName
        {
            get { return "ChallengesCompleted"; }
        }
    }
}
