/*
 * A store item selling three overtakes for 3000 coins. Its coin properties reflect the current
 * balance each time they are read, and Purchase grants the overtakes, removes the coins and shows
 * the confirmation. HasAlreadyPurchased always returns false, so it can be bought any number of
 * times.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class OvertakeThreePack : IInAppPurchase
    {
        public string Name
        {
            get { return "Overtake X3"; }
        }

        public string Price
        {
            get { return "3000 Coins"; }
        }

        public string Description
        {
            get { return "Speed past the Sunday drivers with these overtakes"; }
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
            // Nothing here stops a purchase the player cannot afford; CanPurchase makes that check
            // on its own.
            Player.Current.AwardOvertakes(3);
            Player.Current.UseCoins(3000);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public string ImageName
        {
            get { return "OvertakeArrow"; }
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= 3000;
        }

        public float PurchasePercent
        {
            // 750 coins gives 0.25.
            get { return (float)Player.Current.CoinCount / 3000; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 2000 coins gives 1000; with more than 3000 the value is negative.
            get { return 3000 - Player.Current.CoinCount; }
        }
        public string MessagWhenBought
        {
            get { return "There's no more waiting behind slow cars with these overtakes"; }
        }
    }
}
