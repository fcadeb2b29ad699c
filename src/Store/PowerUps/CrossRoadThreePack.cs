/*
 * A store item selling three road crosses for 3000 coins. The affordability, progress and
 * shortfall properties read the live coin count, and Purchase awards the crosses, deducts the
 * coins and shows the confirmation. HasAlreadyPurchased always returns false, so the pack can be
 * bought again.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class CrossRoadThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "Cross Road X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Get your player in the right place with these road crosses"; }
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
            // Purchase does not check CanPurchase; the crosses are awarded first, then the coins
            // are taken.
            Player.Current.AwardRoadCrosses(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "CrossRoad"; }
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 600 coins gives 0.2; holding more than 3000 gives a value above 1.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 2500 coins leaves 500 short; a surplus shows as a negative number.
            get { return 3000 - Player.Current.CoinCount; }
        }

        public string MessagWhenBought
        {
            get { return "You can now find out if the grass is greener on the other side"; }
        }

    }
}
