/*
 * A store item selling three train tickets for 3000 coins. Every coin figure comes from CoinCost
 * and is compared with the player's current balance on each read, and Purchase awards the tickets,
 * deducts the coins and shows the confirmation. HasAlreadyPurchased always returns false, so the
 * pack can be bought again and again.
 */
using Assets.InAppPurchases.Interfaces;

namespace Assets.Store.PowerUps
{
    public class TrainTicketThreePack : IInAppPurchase
    {
        /// <summary>
        /// Price text, the affordability check, progress, shortfall and deduction all use this
        /// constant.
        /// </summary>
        private const int CoinCost = 3000;

        public string Name
        {
            get { return "Train Ticket X3"; }
        }

        public string Price
        {
            get { return string.Format("{0} Coins", CoinCost); }
        }

        public string Description
        {
            get { return "Climb on board the city's railways with these tickets"; }
        }

        public string ImageName
        {
            get { return "Train"; }
        }

        public string MessagWhenBought
        {
            get { return "Head to the nearest train station to redeem these"; }
        }

        /// <summary>
        /// This is the fraction of CoinCost held. For example, 900 coins gives 0.3.
        /// </summary>
        public float PurchasePercent
        {
            get { return (float)Player.Current.CoinCount / CoinCost; }
        }

        public int SortOrder
        {
            get { return 1; }
        }

        public int PurchaseShortFall
        {
            // 2200 coins gives 800 short; a balance over 3000 gives a negative value.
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
            Player.Current.AwardTrainTickets(3);
            Player.Current.UseCoins(CoinCost);
            // Purchase does no affordability check itself; tickets are awarded, then coins taken,
            // then the confirmation shown.
            ShopScript.ShowPurchaseConfirmation(this);
        }

        public bool HasAlreadyPurchased()
        {
            return false;
        }

        public bool CanPurchase()
        {
            // Exactly 3000 coins is enough, since the test is greater than or equal.
            return Player.Current.CoinCount >= CoinCost;
        }
    }
}
