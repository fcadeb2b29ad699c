namespace Assets.InAppPurchases
{
    /// <summary>
    /// Kind of purchase.
    /// </summary>
    public enum InAppPurchaseType
    {
        Consumable
    }
}
