using System;
using System.Collections.Generic;

namespace Assets.InAppPurchases.Interfaces
{
    /// <summary>
    /// The store backend: lists the items it sells and restores earlier purchases.
    /// </summary>
    public interface IInAppPurchaseManager
    {
        bool StoreEnabled { get; }

        void GetCoinInAppPurchaseLisitngs(Action<IEnumerable<IInAppPurchase>> actionWhenComplete);

        void GetGoldPowerUpInAppPurchaseLisitngs(Action<IEnumerable<IInAppPurchase>> actionWhenComplete);

        void Update();

        void RestorePurchases();
    }
}
