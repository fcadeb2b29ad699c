/*
 * A store item selling three turns for 3000 coins. Affordability, progress and shortfall are
 * derived from the live coin balance, and Purchase awards the turns, deducts the coins and shows
 * the confirmation. HasAlreadyPurchased always returns false, so it remains for sale after buying.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class TurnThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "Turn X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Play god and control the direction of the cars with these turns"; }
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
            // CanPurchase is not consulted here; the turns are added first, then the coins
            // removed.
            Player.Current.AwardTurns(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "Turns"; }
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 1800 coins gives 0.6, and the value goes above 1 past 3000.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 500 coins leaves 2500 short; a surplus reads as negative.
            get { return 3000 - Player.Current.CoinCount; }
        }
        public string MessagWhenBought
        {
            get { return "Start directing the cars the way you want with your new turns"; }
        }
    }
}
