namespace Assets.Leaderboards
{
    /// <summary>
    /// One row of a dreamlo leaderboard, as read from its pipe-separated list.
    /// </summary>
    public struct Score
    {
        public string playerName;
        public int score;
        public int seconds;
        public string shortText;
        public string dateString;
    }
}
