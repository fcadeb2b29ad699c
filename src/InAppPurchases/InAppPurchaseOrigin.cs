namespace Assets.InAppPurchases
{
    /// <summary>
    /// Where a purchase is made: Internal ones are paid with coins in the game.
    /// </summary>
    public enum InAppPurchaseOrigin
    {
        Internal
    }
}
