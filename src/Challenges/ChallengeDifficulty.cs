namespace Assets.Challenges
{
    /// <summary>
    /// Challenge difficulty; its number scales the reward.
    /// </summary>
    public enum ChallengeDifficulty
    {
        Easy = 1,
        Medium,
        Hard,
        Extreme
    }
}
