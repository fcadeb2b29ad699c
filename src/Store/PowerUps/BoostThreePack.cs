/*
 * A store item selling three boosts for 3000 coins. CanPurchase, PurchasePercent and
 * PurchaseShortFall read the live coin count on each call, and Purchase adds the boosts, deducts
 * the coins and shows the confirmation. HasAlreadyPurchased always returns false, so it can be
 * bought repeatedly.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class BoostThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "Boost X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Speed up the cars with these boosts"; }
        }

        public InAppPurchases.InAppPurchaseType InAppPurchaseType
        {
            get { return InAppPurchases.InAppPurchaseType.Consumable; }
        }

        public InAppPurchases.InAppPurchaseOrigin InAppPurchaseOrigin
        {
            get { return InAppPurchases.InAppPurchaseOrigin.Internal; }
        }

        public void Purchase()
        {
            // There is no affordability check here; CanPurchase answers that separately, and the
            // boosts are awarded before the coins are taken.
            Player.Current.AwardBoosts(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "BoostArrow"; }
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 1500 coins gives 0.5, and the value goes above 1 once the player holds more than
            // 3000.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 1200 coins gives 1800; the result is negative once the player has more than 3000.
            get { return 3000 - Player.Current.CoinCount; }
        }
        public string MessagWhenBought
        {
            get { return "Its time to step on the gas and get boosting"; }
        }
    }
}
