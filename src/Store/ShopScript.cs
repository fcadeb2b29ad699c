/*
 * Runs the shop panel. Show creates a single instance from the pool, and Start registers it as
 * Current and loads the power-ups. Switching modes flags the existing tiles for removal, shows a
 * loading tile and asks for listings. Those listings go into a static queue, and Update turns them
 * into ShopItem tiles while also destroying any tile flagged ShouldDestroy. Tiles call back
 * through Current to show descriptions, move focus to the purchase button and trigger purchases.
 * CloseShopWindow hides open dialogs, destroys the panel and may resume the game.
 */
using Assets.InAppPurchases;
using Assets.InAppPurchases.Interfaces;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.MusicAndSound;
using Assets.RoadSegments;
using Assets.Store.PowerUps;
using Assets.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Store
{
    /// <summary>
    /// Script Controller for the Shop Prefab
    /// </summary>
    public class ShopScript : MonoBehaviour
    {
        #region Public Variables

        /// <summary>
        /// Chooses which list Update adds queued purchases to, and stops a switch back into the
        /// mode already shown. If the serialized starting value is PowerUps, the
        /// SwitchToPowerUpMode call in Start does nothing.
        /// </summary>
        public CurrentStoreType CurrentStoreType;
        public GameObject ShopPanel;
        public GameObject ItemsPanel;
        public Text CurrentCoinCountText;
        public Text CurrentItemDescriptionText;
        public GameObject DescriptionPanel;
        /// <summary>
        /// The empty and loading placeholders are single instances rather than lists; each is
        /// replaced or flagged as a whole.
        /// </summary>
        private EmptyShopItem m_EmptyShopItem;
        private LoadingShopItem m_LoadingShopItem;

        public GameObject StoreButtonPanel;

        #endregion Public Variables

        #region StoreButtons

        public Button RestorePurchasesButton;
        public Button PurchaseItemButton;
        public Button CloseButton;

        #endregion StoreButtons

        #region private variables

        /// <summary>
        /// Static so CloseShopWindow can hide the purchase-complete dialog that
        /// ShowPurchaseConfirmation opened.
        /// </summary>
        public static Dialog ConfirmPurchaseDialog;
        private bool m_ResumeGameOnExit;
        private List<ShopItem> m_PowerUpShopItems;
        /// <summary>
        /// Gold power-up tiles land in this list too, because Update sends every mode other than
        /// PowerUps to AddCoinPackItemToShop.
        /// </summary>
        private List<ShopItem> m_CoinPackShopItems;
        /// <summary>
        /// Set only by SetItemAsSelected; PurchaseButtonClicked and
        /// PreviousltSelectedShopItemButton read it.
        /// </summary>
        private ShopItemScript m_CurrentShopItemScript;

        #endregion private variables

        public static ShopScript Current;
        /// <summary>
        /// Static and shared by every shop instance. QueueItemToBeAddedToStore fills it, including
        /// from listing callbacks, and Update empties it so tiles are created during the frame
        /// loop.
        /// </summary>
        static List<IInAppPurchase> m_InAppPurchasesToAddToStore;

        /// <summary>
        /// Unity Start Method
        /// </summary>
        private void Start()
        {
            CurrentCoinCountText.text = Player.Current.CoinCount.ToString();
            CurrentItemDescriptionText.text = string.Empty;
            DescriptionPanel.gameObject.SetActive(false);

            // Runs before Current is assigned, which works because the power-up path does not use
            // Current.
            SwitchToPowerUpMode();
            Current = this;

            if (StoreButtonPanel != null)
            {
                // The store buttons and the restore button appear only when the in-app store is
                // enabled.
                StoreButtonPanel.gameObject.SetActive(InAppPurchaseManager.Current.StoreEnabled);
            }

            if (RestorePurchasesButton != null)
            {
                RestorePurchasesButton.gameObject.SetActive(InAppPurchaseManager.Current.StoreEnabled);
            }
        }

        /// <summary>
        /// Unity Update Method
        /// </summary>
        private void Update()
        {
            // While the shop is open it drives InAppPurchaseManager each frame and keeps the coin
            // count current.
            InAppPurchaseManager.Current.Update();
            CurrentCoinCountText.text = Player.Current.CoinCount.ToString();

            if (m_CoinPackShopItems != null)
            {
                // Walking backwards keeps the lower indices valid after a removal. With three
                // items, removing index 2 still leaves indices 1 and 0 to check.
                for (int i = m_CoinPackShopItems.Count - 1; i >= 0; i--)
                {
                    var item = m_CoinPackShopItems.ElementAt(i);
                    if (item.ShouldDestroy)
                    {
                        item.Destroy();
                        m_CoinPackShopItems.Remove(item);
                    }
                }
            }

            if (m_PowerUpShopItems != null)
            {
                for (int i = m_PowerUpShopItems.Count - 1; i >= 0; i--)
                {
                    var item = m_PowerUpShopItems.ElementAt(i);
                    if (item.ShouldDestroy)
                    {
                        item.Destroy();
                        m_PowerUpShopItems.Remove(item);
                    }
                }
            }

            // Nulling the field after Destroy means a later frame never touches the destroyed
            // placeholder again.
            if (m_EmptyShopItem != null && m_EmptyShopItem.ShouldDestroy)
            {
                m_EmptyShopItem.Destroy();
                m_EmptyShopItem = null;
            }

            if (m_LoadingShopItem != null && m_LoadingShopItem.ShouldDestroy)
            {
                m_LoadingShopItem.Destroy();
                m_LoadingShopItem = null;
            }

            if (m_InAppPurchasesToAddToStore != null)
            {
                // The backward walk adds the last queued purchase first. For the power-up queue,
                // BoostThreePack is parented first and HelicopterTicketThreePack last.
                for (int i = m_InAppPurchasesToAddToStore.Count - 1; i >= 0; i--)
                {
                    var inAppPurchase = m_InAppPurchasesToAddToStore.ElementAt(i);
                    // The mode is read when the queue is drained, not when items were queued, so
                    // tiles go to whichever list matches the current mode.
                    if (this.CurrentStoreType == CurrentStoreType.PowerUps)
                    {
                        AddPowerUpItemToShop(inAppPurchase);
                    }
                    else
                    {
                        AddCoinPackItemToShop(inAppPurchase);
                    }
                    m_InAppPurchasesToAddToStore.Remove(inAppPurchase);
                }
                // Navigation is rebuilt only from the power-up list, and SetNavigationForButtons
                // ignores lists shorter than eight.
                SetNavigationForButtons(m_PowerUpShopItems);
            }
        }

        /// <summary>
        /// Sets the shop item controller that is currently selected
        /// </summary>
        /// <param name="shopItemScript"></param>
        public void SetItemAsSelected(ShopItemScript shopItemScript)
        {
            // Remembering the script here lets the purchase button act on this tile later.
            m_CurrentShopItemScript = shopItemScript;
            DescriptionPanel.gameObject.SetActive(true);
            CurrentItemDescriptionText.text = m_CurrentShopItemScript.GetDescriptionText();
        }


        /// <summary>
        /// Sets the current shop script
        /// </summary>
        /// <param name="shopItemScript"></param>
        public void SetCurrentShopItemScript(ShopItemScript shopItemScript)
        {
            // Navigation is a struct, so it is copied, edited and then assigned back; changing the
            // copy alone would not affect the button.
            var navigation = PurchaseItemButton.navigation;
            navigation.selectOnUp = shopItemScript.ShopButton;
            PurchaseItemButton.navigation = navigation;
            UiFocusHelper.SetSelectedGameObject(PurchaseItemButton.gameObject);
        }

        /// <summary>
        /// Handles when the purchase item button has been clicked
        /// </summary>
        public void PurchaseButtonClicked()
        {
            if (m_CurrentShopItemScript != null)
            {
                m_CurrentShopItemScript.Clicked();
            }
        }

        /// <summary>
        /// Handles when the B button has pressed
        /// </summary>
        public void HandleCancelNavigation()
        {
            // Cancel closes the shop unless focus is on the purchase button, in which case focus
            // goes back to the previously selected object.
            if (UiFocusHelper.CurrentSelectedGameObject != PurchaseItemButton.gameObject)
            {
                CloseShopWindow();
            }
            else
            {
                UiFocusHelper.ResetPreviouslySelectedGameObject();
            }
        }


        /// <summary>
        /// Shows the Shop
        /// </summary>
        public static void Show(bool resumeGameOnExit)
        {
            // The shop is created only when no object with this name is found, so calls made while
            // a shop is open do nothing.
            if (GameObject.Find("ShopPrefab(Clone)") == null)
            {
                var shopPrefab = ObjectPool.GetObject("ShopPrefab");
                shopPrefab.transform.SetParent(DialogGameObjectScript.UICanvas.transform, false);
                var script = shopPrefab.GetComponent<ShopScript>();
                script.SetShouldResumeGameOnExit(resumeGameOnExit);
                // Focus starts on the close button so a gamepad user has something selected at
                // once.
                UiFocusHelper.SetSelectedGameObject(script.CloseButton.gameObject);

                // The game is paused only if it is playing. Resuming on close depends solely on
                // resumeGameOnExit, not on whether this call paused it.
                if (RoadManager.IsPlayingGame)
                {
                    RoadManager.PauseGame();
                }
            }
        }

        /// <summary>
        /// Sets if the shop should resume game on exit
        /// </summary>
        /// <param name="resumeGameOnExit"></param>
        private void SetShouldResumeGameOnExit(bool resumeGameOnExit)
        {
            m_ResumeGameOnExit = resumeGameOnExit;
        }

        /// <summary>
        /// Closes the shop window
        /// </summary>
        public static void Close()
        {
            // Does nothing when no shop has run Start yet.
            if (Current != null)
            {
                Current.CloseShopWindow();
            }
        }

        /// <summary>
        /// Returns the previously selected item that was selected
        /// </summary>
        public UnityEngine.UI.Button PreviousltSelectedShopItemButton => m_CurrentShopItemScript.ShopButton;

        /// <summary>
        /// Shows the confirmation dialog
        /// </summary>
        /// <param name="item"></param>
        public static void ShowPurchaseConfirmation(IInAppPurchase item)
        {
            // On dismissal, focus returns to the object that was selected before the dialog
            // opened.
            ConfirmPurchaseDialog = Dialog.ShowPurchaseComplete(item.ImageName, item.MessagWhenBought,
                delegate (DialogResult result)
                {
                    UiFocusHelper.ResetPreviouslySelectedGameObject();
                });

        }

        /// <summary>
        /// Queues an item to be added on the safe thread
        /// </summary>
        /// <param name="item"></param>
        public static void QueueItemToBeAddedToStore(IInAppPurchase item)
        {
            // The queue is created lazily on first use and is never reset to null afterwards.
            if (m_InAppPurchasesToAddToStore == null)
            {
                m_InAppPurchasesToAddToStore = new List<IInAppPurchase>();
            }

            m_InAppPurchasesToAddToStore.Add(item);
        }

        /// <summary>
        /// Adds the empty shop item
        /// </summary>
        public void AddEmptyShopItem()
        {
            // The placeholder is created, pulled from the pool and parented into ItemsPanel in
            // that order; AddToShop needs the prefab that Initliize loads.
            m_EmptyShopItem = ScriptableObject.CreateInstance<EmptyShopItem>();
            m_EmptyShopItem.Initliize();
            m_EmptyShopItem.AddToShop(ItemsPanel);
        }

        /// <summary>
        /// Adds the loading shop item
        /// </summary>
        private void AddLoadingShopItem()
        {
            // Any previous loading tile is destroyed straight away, so only one shows at a time.
            if (m_LoadingShopItem != null)
            {
                m_LoadingShopItem.Destroy();
            }
            m_LoadingShopItem = ScriptableObject.CreateInstance<LoadingShopItem>();
            m_LoadingShopItem.Initliize();
            m_LoadingShopItem.AddToShop(ItemsPanel);
        }

        #region public methods

        /// <summary>
        /// Called by unity when the close button has been clicked
        /// </summary>
        public void CloseShopWindow()
        {
            MusicManager.PlayButtonClickedSound();

            if (ConfirmPurchaseDialog != null)
            {
                ConfirmPurchaseDialog.HideDialog();
            }

            // Only power-up tiles are asked to close their dialogs; coin pack tiles are not.
            for (int i = 0; i < m_PowerUpShopItems.Count; i++)
            {
                m_PowerUpShopItems[i].CloseAnyAssociatedDialogs();
            }

            Destroy(ShopPanel);
            UiFocusHelper.ResetPreviouslySelectedGameObject();

            // The game resumes only when Show was called with resumeGameOnExit set.
            if (m_ResumeGameOnExit)
            {
                RoadManager.ResumeGame();
            }
        }

        /// <summary>
        /// Switches to coin mode and shows all of the coin packs
        /// </summary>
        public void SwitchToCoinMode()
        {
            MusicManager.PlayButtonClickedSound();

            // Order matters here. ClearShopItems flags the old tiles, a fresh loading tile
            // appears, and then listings are requested. The mode is set last, but queued items are
            // only turned into tiles in Update, by which point the new mode is in place.
            if (this.CurrentStoreType != CurrentStoreType.Coins)
            {
                ClearShopItems();
                AddLoadingShopItem();
                AddCoinItems();
                this.CurrentStoreType = CurrentStoreType.Coins;
            }
        }

        /// <summary>
        /// Switches to power up mode and shows all powerups
        /// </summary>
        public void SwitchToPowerUpMode()
        {
            MusicManager.PlayButtonClickedSound();

            if (this.CurrentStoreType != CurrentStoreType.PowerUps)
            {
                ClearShopItems();
                AddLoadingShopItem();
                AddPowerUpItmes();
                this.CurrentStoreType = CurrentStoreType.PowerUps;
            }
        }

        /// <summary>
        /// Switches to Show Gold Powerups
        /// </summary>
        public void SwitchToGoldPowerUpMode()
        {
            MusicManager.PlayButtonClickedSound();
            if (this.CurrentStoreType != CurrentStoreType.GoldPowerUps)
            {
                ClearShopItems();
                AddLoadingShopItem();
                AddGoldPowerUpItems();
                this.CurrentStoreType = CurrentStoreType.GoldPowerUps;
            }
        }

        /// <summary>
        /// Clears the shop items
        /// </summary>
        public void ClearShopItems()
        {
            // Item tiles and the loading tile are only flagged, and Update destroys them on the
            // next frame. The empty placeholder is destroyed at once.
            if (m_CoinPackShopItems != null)
            {
                for (int i = m_CoinPackShopItems.Count - 1; i >= 0; i--)
                {
                    m_CoinPackShopItems.ElementAt(i).ShouldDestroy = true;
                }
            }


            if (m_PowerUpShopItems != null)
            {
                for (int i = m_PowerUpShopItems.Count - 1; i >= 0; i--)
                {
                    m_PowerUpShopItems.ElementAt(i).ShouldDestroy = true;
                }
            }


            if (m_EmptyShopItem != null)
            {
                m_EmptyShopItem.Destroy();
            }

            // After a mode switch, the listing callback calls ClearShopItems again, which flags
            // the newly added loading tile so it disappears once results arrive.
            if (m_LoadingShopItem != null)
            {
                m_LoadingShopItem.ShouldDestroy = true;
            }


            // Hiding the description stops text from a removed tile from staying on screen.
            DescriptionPanel.gameObject.SetActive(false);
        }

        #endregion public methods

        /// <summary>
        /// Hides only the panel; m_CurrentShopItemScript keeps pointing at the last tile.
        /// </summary>
        public void ClearSelectedShopItem()
        {
            DescriptionPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Populates the shot with all of the Gold PowerUp Options
        /// </summary>
        private void AddGoldPowerUpItems()
        {
            // The callback clears the shop, which removes the loading tile, and then either queues
            // each listing or shows the empty placeholder when the result is null or empty.
            InAppPurchaseManager.Current.GetGoldPowerUpInAppPurchaseLisitngs(delegate (IEnumerable<IInAppPurchase> goldItems)
            {
                ClearShopItems();

                if (goldItems != null && goldItems.Any())
                {
                    for (int i = 0; i < goldItems.Count(); i++)
                    {
                        QueueItemToBeAddedToStore(goldItems.ElementAt(i));
                    }
                }
                else
                {
                    AddEmptyShopItem();
                }
            });
        }

        /// <summary>
        /// Populates the shot with all of the PowerUp Options
        /// </summary>
        private void AddPowerUpItmes()
        {
            // This extra clear flags the loading tile that SwitchToPowerUpMode just added, so in
            // power-up mode it is gone after the next Update.
            ClearShopItems();

            // Eight fixed packs are queued, which is enough for SetNavigationForButtons to build a
            // two-row grid.
            QueueItemToBeAddedToStore(new HelicopterTicketThreePack());
            QueueItemToBeAddedToStore(new TrainTicketThreePack());
            QueueItemToBeAddedToStore(new ExtendTimeThreePack());
            QueueItemToBeAddedToStore(new OvertakeThreePack());
            QueueItemToBeAddedToStore(new TurnThreePack());
            QueueItemToBeAddedToStore(new CrossRoadThreePack());
            QueueItemToBeAddedToStore(new UTurnThreePack());
            QueueItemToBeAddedToStore(new BoostThreePack());
        }

        /// <summary>
        /// Populates the shot with all of the Coin Options
        /// </summary>
        private void AddCoinItems()
        {
            InAppPurchaseManager.Current.GetCoinInAppPurchaseLisitngs(delegate (IEnumerable<IInAppPurchase> coinPacks)
            {
                ClearShopItems();

                if (coinPacks != null && coinPacks.Any())
                {
                    for (int i = 0; i < coinPacks.Count(); i++)
                    {
                        QueueItemToBeAddedToStore(coinPacks.ElementAt(i));
                    }
                }
                else
                {
                    AddEmptyShopItem();
                }
            });
        }

        /// <summary>
        /// Add a PowerUp shop item to the store
        /// </summary>
        /// <param name="item"></param>
        public void AddPowerUpItemToShop(IInAppPurchase item)
        {
            // The list is created on first use.
            if (m_PowerUpShopItems == null)
            {
                m_PowerUpShopItems = new List<ShopItem>();
            }

            m_PowerUpShopItems.Add(CreateShopItem(item));
        }

        /// <summary>
        /// Add a coin shop item to the store
        /// </summary>
        /// <param name="item"></param>
        public void AddCoinPackItemToShop(IInAppPurchase item)
        {
            if (m_CoinPackShopItems == null)
            {
                m_CoinPackShopItems = new List<ShopItem>();
            }

            m_CoinPackShopItems.Add(CreateShopItem(item));
        }

        /// <summary>
        /// Creates a new ShopItem with the given inapp purchase
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private ShopItem CreateShopItem(IInAppPurchase item)
        {
            // Initliize must run before AddToShop, because it loads the prefab that AddToShop
            // parents into ItemsPanel.
            ShopItem shopItem = ScriptableObject.CreateInstance<ShopItem>();
            shopItem.Initliize(item);
            shopItem.AddToShop(ItemsPanel);

            return shopItem;
        }

        /// <summary>
        /// Handles when the restore purchase button is pressed
        /// </summary>
        public void RestorePurchases()
        {
            MusicManager.PlayButtonClickedSound();
            InAppPurchaseManager.Current.RestorePurchases();
        }

        private void SetNavigationForButtons(IEnumerable<ShopItem> menuItems)
        {
            // Assumes four columns, and explicit navigation is built only when there are at least
            // two full rows, which means eight or more items.
            var gridWidth = 4;

            if (menuItems == null || menuItems.Count() < gridWidth * 2)
            {
                return;
            }

            for (int i = 0; i < menuItems.Count(); i++)
            {
                var menuItem = menuItems.ElementAt(i);

                // Left and right wrap around the whole list. Index 0's left neighbour is the last
                // item, and the last item's right neighbour is index 0.
                int indexOfLeftItem = i - 1;
                if (indexOfLeftItem < 0)
                {
                    indexOfLeftItem = menuItems.Count() - 1;
                }

                var itemToLeft = menuItems.ElementAt(indexOfLeftItem);
                var itemToRight = menuItems.ElementAt((i + 1) > menuItems.Count() - 1 ? 0 : (i + 1));

                var navigation = menuItem.ShopButton.navigation;
                navigation.mode = Navigation.Mode.Explicit;

                // First-row items point to the item four places later, and all others point to the
                // item four places earlier, for both up and down. With eight items, 2 pairs with
                // 6; with ten, 9 points to 5.
                var itemAboveOrBelowButton = (i < gridWidth) ? menuItems.ElementAt(i + gridWidth).ShopButton : menuItems.ElementAt(i - gridWidth).ShopButton;

                navigation.selectOnLeft = itemToLeft.ShopButton;
                navigation.selectOnRight = itemToRight.ShopButton;
                navigation.selectOnDown = itemAboveOrBelowButton;
                navigation.selectOnUp = itemAboveOrBelowButton;
                menuItem.ShopButton.navigation = navigation;
            }

            var closeButtonNavigation = CloseButton.navigation;
            closeButtonNavigation.mode = Navigation.Mode.Explicit;
            // Pressing up from the close button goes to the last tile.
            closeButtonNavigation.selectOnUp = menuItems.Last().ShopButton;

            // This runs after the loop, so it replaces the up target the loop gave index 3: up
            // from the top-right tile now goes to the close button, and down from the close button
            // comes back to it.
            var rightMostButtonInTopRow = menuItems.ElementAt(gridWidth - 1).ShopButton;
            var navigationForGrid = rightMostButtonInTopRow.navigation;
            navigationForGrid.selectOnUp = CloseButton;
            rightMostButtonInTopRow.navigation = navigationForGrid;
            closeButtonNavigation.selectOnDown = rightMostButtonInTopRow;
            CloseButton.navigation = closeButtonNavigation;
        }
    }
}
