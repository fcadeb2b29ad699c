/*
 * Purchase manager that reports the store as disabled. It passes empty listings straight to the
 * callers' callbacks, and its update and restore do nothing.
 */
using System;
using Assets.InAppPurchases.Interfaces;

namespace Assets.InAppPurchases.EditorIAP
{
    internal class EditorInAppPurchaseManager : IInAppPurchaseManager
    {
        public bool StoreEnabled
        {
            get { return false; }
        }

        public void GetCoinInAppPurchaseLisitngs(System.Action<System.Collections.Generic.IEnumerable<IInAppPurchase>> actionWhenComplete)
        {
            // The callback runs at once, before this method returns, with an empty array.
            actionWhenComplete(new System.Collections.Generic.List<IInAppPurchase>().ToArray());
        }

        public void GetGoldPowerUpInAppPurchaseLisitngs(Action<System.Collections.Generic.IEnumerable<IInAppPurchase>> actionWhenComplete)
        {
            actionWhenComplete((new System.Collections.Generic.List<IInAppPurchase>()));
        }

        public void Update()
        {
        }

        public void RestorePurchases()
        {
        }
    }
}
