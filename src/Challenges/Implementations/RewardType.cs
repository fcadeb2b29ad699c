namespace Assets.Challanges.Implementations
{
    /// <summary>
    /// What a challenge reward gives.
    /// </summary>
    public enum RewardType
    {
        Coin,
        Xp
    }
}
