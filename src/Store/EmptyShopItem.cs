using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Store
{
    /// <summary>
    /// Displayed in a store when no items are available
    /// </summary>
    internal class EmptyShopItem : ScriptableObject
    {
        #region Private Variables

        /// <summary>
        /// Pooled prefab that shows an empty store; it is null until Initliize is called.
        /// </summary>
        private GameObject m_ShopItemPrefab;

        #endregion Private Variables

        /// <summary>
        /// Identifies if the shop item has been added to a shop or not
        /// </summary>
        public bool AddedToShop { get; private set; }

        /// <summary>
        /// When raised to true, the shop item will destroy itself at the next availability
        /// </summary>
        public bool ShouldDestroy { get; set; }

        /// <summary>
        /// Initlizes the shop item
        /// </summary>
        public void Initliize()
        {
            // Must be called before AddToShop, which dereferences the prefab without a null check.
            LoadGameObject();
        }

        /// <summary>
        /// Creates the game object that will be displayed on the shop
        /// </summary>
        private void LoadGameObject()
        {
            m_ShopItemPrefab = Utilities.ObjectPool.GetObject("ShopItemEmptyPrefab");
        }

        /// <summary>
        /// Adds the shop items prefab to the shop items GameObject list
        /// </summary>
        /// <param name="shopItemPanel"></param>
        public void AddToShop(GameObject shopItemPanel)
        {
            // Passing false keeps the prefab's local layout rather than its world position when it
            // joins the panel.
            m_ShopItemPrefab.transform.SetParent(shopItemPanel.transform, false);
            AddedToShop = true;
        }

        /// <summary>
        /// Destroys the shop prefab
        /// </summary>
        public void Destroy()
        {
            // Safe to call before Initliize; Destroy only acts once a prefab was loaded.
            if (m_ShopItemPrefab != null)
            {
                Object.Destroy(m_ShopItemPrefab);
            }
        }
    }
}
