/*
 * A store item selling three time extensions for 3000 coins. The coin-based properties are
 * recomputed from the player's balance on each read, and Purchase awards the retries, deducts the
 * coins and shows the confirmation. HasAlreadyPurchased always returns false, so it never locks
 * after buying.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class ExtendTimeThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "Extend Time X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Give yourself a second chance with these time extensions"; }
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
            // No affordability check happens here; CanPurchase is the separate test.
            Player.Current.AwardRetrys(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "ExtendTime"; }
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 2400 coins gives 0.8.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            // This pack uses 2, while the other power-up packs here use 1.
            get { return 2; }
        }

        public int PurchaseShortFall
        {
            // 3100 coins gives -100, so a negative shortfall means the player can afford it.
            get { return 3000 - Player.Current.CoinCount; }
        }
        public string MessagWhenBought
        {
            get { return "You have given yourself a second chance"; }
        }

    }
}
