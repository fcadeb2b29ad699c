namespace Assets.Leaderboards
{
    /// <summary>
    /// Dreamlo leaderboard for player level: it supplies the read and write keys, the title, and a
    /// score label built from the player's level.
    /// </summary>
    public class PlayerLevelLeaderboard : DreamloLeaderboard
    {
        public override string PrivateKey
        {
            get { return "PLAYER_LEVEL_PRIVATE_KEY"; }
        }

        public override string PublicKey
        {
            get { return "PLAYER_LEVEL_PUBLIC_KEY"; }
        }

        public override string Title
        {
            get { return "Player Level";}
        }

        public override string PlayersCurrentScore
        {
            // With PlayerLevel 12 this returns "Your score:12".
            get { return string.Format("Your score:{0}",Player.Current.PlayerLevel); }
        }
    }
}
