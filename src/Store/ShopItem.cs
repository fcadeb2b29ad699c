using Assets.InAppPurchases.Interfaces;
using Assets.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Store
{
    /// <summary>
    /// A shop item has an associated inapp purchase item, a script controller and a prefab
    /// </summary>
    public class ShopItem : ScriptableObject
    {
        #region Private Variables

        private IInAppPurchase m_InAppPurchase;
        private GameObject m_ShopItemPrefab;
        private ShopItemScript m_Script;

        #endregion Private Variables

        /// <summary>
        /// Identifies if the shop item has been added to a shop or not
        /// </summary>
        public bool AddedToShop { get; set; }

        /// <summary>
        /// When raised to true, the shop item will destroy itself at the next opportinuty
        /// </summary>
        public bool ShouldDestroy { get; set; }

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public ShopItem()
        {
            AddedToShop = false;
        }

        /// <summary>
        /// Initlizes the shop item using an in app purchase
        /// </summary>
        /// <param name="inAppPurchase"></param>
        public void Initliize(IInAppPurchase inAppPurchase)
        {
            // The purchase must be stored before LoadGameObject, which reads its price, name and
            // image.
            m_InAppPurchase = inAppPurchase;
            LoadGameObject();
        }

        #endregion Construction

        /// <summary>
        /// Creates the game object that will be displayed on the shop
        /// </summary>
        private void LoadGameObject()
        {
            // Every setter below targets the ShopItemScript on the pooled prefab, so the prefab
            // must carry that component.
            m_ShopItemPrefab = Utilities.ObjectPool.GetObject("ShopItemPrefab");
            m_Script = m_ShopItemPrefab.GetComponent<ShopItemScript>();
            m_Script.SetPriceText(m_InAppPurchase.Price);
            m_Script.SetTitleText(m_InAppPurchase.Name);
            // The lambda captures the field rather than a copy, so the click always runs Purchase
            // on the current m_InAppPurchase.
            m_Script.SetActionToExecute(() => m_InAppPurchase.Purchase());
            m_Script.SetInAppPurchase(m_InAppPurchase);
            m_Script.SetImage(ObjectPool.GetSprite(m_InAppPurchase.ImageName));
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
            if (m_ShopItemPrefab != null)
            {
                Object.Destroy(m_ShopItemPrefab);
            }
        }

        /// <summary>
        /// Closes any associated dialogs
        /// </summary>
        public void CloseAnyAssociatedDialogs()
        {
            // m_Script is only set by Initliize, so this call and ShopButton require the item to
            // be initialised first.
            m_Script.CloseDialogIfOpen();
        }

        /// <summary>
        /// The main shop item
        /// </summary>
        public UnityEngine.UI.Button ShopButton => m_Script.ShopButton;
    }
}
