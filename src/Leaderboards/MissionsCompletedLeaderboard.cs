namespace Assets.Leaderboards
{
    /// <summary>
    /// Dreamlo leaderboard for missions completed: it supplies the read and write keys, the title,
    /// and a score label built from the player's mission level.
    /// </summary>
    public class MissionsCompletedLeaderboard : DreamloLeaderboard
    {
        public override string PrivateKey
        {
            get { return "MISSIONS_COMPLETED_PRIVATE_KEY"; }
        }

        public override string PublicKey
        {
            get { return "MISSIONS_COMPLETED_PUBLIC_KEY"; }
        }

        public override string Title
        {
            get { return "Missions Completed"; }
        }

        public override string PlayersCurrentScore
        {
            // With MissionLevel 7 this returns "Your score:7".
            get { return string.Format("Your score:{0}", Player.Current.MissionLevel); }
        }
    }
}
