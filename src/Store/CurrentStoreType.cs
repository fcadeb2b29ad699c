namespace Assets.Store
{
    /// <summary>
    /// Which list the shop is showing. Coins comes first, so a new shop switches to power-ups when
    /// it starts.
    /// </summary>
    public enum CurrentStoreType
    {
        Coins,
        PowerUps,
        GoldPowerUps
    }
}
