/*
 * Declares the text fields, origin, two numeric purchase values, and the purchase check and
 * purchase call that every shop item supplies.
 */
namespace Assets.InAppPurchases.Interfaces
{
    /// <summary>
    /// An item the shop lists and sells.
    /// </summary>
    public interface IInAppPurchase
    {
        string Name { get; }

        string Price { get; }

        string Description { get; }

        string ImageName { get; }

        string MessagWhenBought { get; }

        /// <summary>
        /// Internal is the only origin the enum declares.
        /// </summary>
        InAppPurchaseOrigin InAppPurchaseOrigin { get; }

        float PurchasePercent { get; }

        int PurchaseShortFall { get; }

        bool CanPurchase();

        void Purchase();
    }
}
