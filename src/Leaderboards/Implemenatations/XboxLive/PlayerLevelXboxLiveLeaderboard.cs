/*
 * Gives the Xbox Live board for player level its display title and its space-free internal name.
 */
namespace Assets.Leaderboards.Implemenatations.XboxLive
{
    class PlayerLevelXboxLiveLeaderboard : XboxLiveLeaderboard, Interfaces.ILeaderboard
    {
        public override string Title
        {
            get { return "Player Level"; }
        }

        public override string LeaderboadName
        {
            get { return "PlayerLevel"; }
        }
    }
}
