/*
 * Static access point that creates the purchase manager the first time Current is read. SetManager
 * creates only the editor implementation, whose store reports disabled.
 */
using Assets.InAppPurchases.EditorIAP;
using Assets.InAppPurchases.Interfaces;

namespace Assets.InAppPurchases
{
    public class InAppPurchaseManager
    {
        private static IInAppPurchaseManager m_Current;

        public static IInAppPurchaseManager Current
        {
            get
            {
                if (m_Current == null)
                {
                    SetManager();
                }

                return m_Current;
            }
        }

        /// <summary>
        /// Returns true whatever Current.StoreEnabled says.
        /// </summary>
        public static bool IsCoinStoreEnabled
        {
            get
            {
                return true;
            }
        }

        private static void SetManager()
        {
            m_Current = new EditorInAppPurchaseManager();
        }
    }
}
