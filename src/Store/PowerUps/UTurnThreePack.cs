/*
 * A store item selling three U turns for 3000 coins. The coin-dependent properties read the
 * player's current balance every time, and Purchase grants the turn-arounds, deducts the coins and
 * shows the confirmation. HasAlreadyPurchased always returns false, so buying it never disables
 * it.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class UTurnThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "U Turn X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Get things back on the right track with these U turns"; }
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
            // This awards turn-arounds, and the coins are taken afterwards without a balance
            // check; CanPurchase does that check separately.
            Player.Current.AwardTurnArounds(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "TurnAroundArrow"; }
        }

        public bool CanPurchase()
        {
            // A balance of exactly 3000 passes.
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 3000 coins gives 1.0, and 4500 gives 1.5.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 2999 coins leaves 1 short.
            get { return 3000 - Player.Current.CoinCount; }
        }
        public string MessagWhenBought
        {
            get { return "You can use turns to get the car on your side of the road or get a car back on the right track if it takes a wrong turn"; }
        }
    }
}
