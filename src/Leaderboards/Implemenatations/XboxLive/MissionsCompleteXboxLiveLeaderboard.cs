/*
 * Gives the Xbox Live board for missions completed its display title and its space-free internal
 * name.
 */
using Assets.Leaderboards.Interfaces;

namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    class MissionsCompleteXboxLiveLeaderboard : XboxLiveLeaderboard, Interfaces.ILeaderboard
    {
        public override string Title
        {
            get { return "Missions Completed"; }
        }

        public override string LeaderboadName
        {
            get { return "MissionsCompleted"; }
        }
    }
}
