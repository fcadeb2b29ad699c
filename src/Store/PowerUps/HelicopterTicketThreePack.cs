/*
 * A store item selling three helicopter tickets for 5000 coins. The price text, affordability
 * check, progress, shortfall and deduction all come from CoinCost, and Purchase awards the
 * tickets, takes the coins and shows the confirmation. HasAlreadyPurchased always returns false,
 * so it stays buyable.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    class HelicopterTicketThreePack : IInAppPurchase
    {
        /// <summary>
        /// Changing this one value moves the price text and every coin check together.
        /// </summary>
        private const int CoinCost = 5000;

        public string Name
        {
            get { return "Helicopter Ticket X3"; }
        }

        public string Price
        {
            get { return string.Format("{0} Coins", CoinCost); }
        }

        public string Description
        {
            get { return "Take to the skies with these helicopter tickets"; }
        }

        public string ImageName
        {
            get { return "Helicopter"; }
        }

        public string MessagWhenBought
        {
            get { return "Head to the nearest heliport to redeem these"; }
        }

        public float PurchasePercent
        {
            // 2000 coins gives 0.4; more than 5000 gives a value above 1.
            get { return (float)Player.Current.CoinCount / CoinCost; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 4000 coins leaves 1000 short; any surplus is negative.
            get { return CoinCost - Player.Current.CoinCount; }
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
            // The tickets are awarded before the coins are taken, and affordability is left to
            // CanPurchase.
            Player.Current.AwardHelicopterTickets(3);
            Player.Current.UseCoins(CoinCost);
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public bool CanPurchase()
        {
            return Player.Current.CoinCount >= CoinCost;
        }
    }
}
