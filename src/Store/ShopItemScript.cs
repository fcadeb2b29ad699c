/*
 * Drives one shop tile. The owning ShopItem fills in its title, price, image, purchase action and
 * in-app purchase through the setters, and from then on Update moves the cost slider each frame to
 * match the purchase's progress. Clicks go through ShopScript.Current: ItemButtonClicked selects
 * the tile and moves focus to the shop's purchase button. That button calls Clicked, which either
 * runs the purchase, asking for confirmation first for internal purchases, or explains the coin
 * shortfall. The last dialog shown is kept so CloseDialogIfOpen can hide it when the shop closes.
 */
using Assets.InAppPurchases.Interfaces;
using Assets.MenuItems.Dialogs;
using Assets.MusicAndSound;
using Assets.Utilities;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Store
{
    /// <summary>
    /// Controller for a single shop store item
    /// </summary>
    public class ShopItemScript : MonoBehaviour
    {
        #region public Variables

        public Text TitleText;
        public Text PriceText;
        public Image ItemImage;
        public Slider CostSlider;
        public Button ShopButton;

        #endregion public Variables

        #region private variables

        /// <summary>
        /// Set by SetInAppPurchase while ShopItem wires up the pooled prefab; Update,
        /// GetDescriptionText and Clicked all read it.
        /// </summary>
        private IInAppPurchase m_InAppPurchase;
        /// <summary>
        /// Invoked only after CanPurchase succeeds; if it is null, a purchase click plays the sound
        /// and shows nothing further.
        /// </summary>
        private Action m_ActionToExecute;

        /// <summary>
        /// Holds only the most recent dialog, since every Dialog.Show call in Clicked overwrites
        /// it.
        /// </summary>
        private Dialog m_Dialog;

        #endregion private variables

        #region private methods

        /// <summary>
        /// Unity Update Method
        /// </summary>
        private void Update()
        {
            if (CostSlider != null)
            {
                // The slider value is copied straight from PurchasePercent every frame; its range
                // comes from the slider's own settings.
                CostSlider.value = m_InAppPurchase.PurchasePercent;
            }
        }

        /// <summary>
        /// Sets the title text
        /// </summary>
        /// <param name="text"></param>
        public void SetTitleText(string text)
        {
            TitleText.text = text;
        }

        /// <summary>
        /// Sets the price text
        /// </summary>
        /// <param name="text"></param>
        public void SetPriceText(string text)
        {
            PriceText.text = text;
        }

        /// <summary>
        /// Sets the image to diaplay associated with the script
        /// </summary>
        /// <param name="image"></param>
        public void SetImage(Sprite image)
        {
            ItemImage.sprite = image;
        }

        /// <summary>
        /// Sets the method so execute when item is clicked
        /// </summary>
        /// <param name="action"></param>
        public void SetActionToExecute(Action action)
        {
            m_ActionToExecute = action;
        }

        /// <summary>
        /// Sets the associated in app puchase
        /// </summary>
        /// <param name="inAppPurchase"></param>
        public void SetInAppPurchase(IInAppPurchase inAppPurchase)
        {
            m_InAppPurchase = inAppPurchase;
        }

        #endregion private methods

        /// <summary>
        /// Closes the open dialog
        /// </summary>
        public void CloseDialogIfOpen()
        {
            if (m_Dialog != null)
            {
                m_Dialog.HideDialog();
            }
        }

        /// <summary>
        /// Sets the item as the selected item shop script
        /// </summary>
        public void SetItemAsSelected()
        {
            // With a gamepad, the description is updated here when focus lands on the tile.
            // Without one, ItemButtonClicked updates it instead, so each input style updates it
            // once.
            if (InputMapper.IsGamePadConnected)
            {
                ShopScript.Current.SetItemAsSelected(this);
            }
        }

        /// <summary>
        /// Shop Script clicked
        /// </summary>
        public void ItemButtonClicked()
        {
            MusicManager.PlayButtonClickedSound();


            // Mouse or touch input has no separate selection step, so the click itself selects the
            // item.
            if (!InputMapper.IsGamePadConnected)
            {
                ShopScript.Current.SetItemAsSelected(this);
            }

            // Points the purchase button's up-navigation back at this tile and focuses the
            // purchase button, so the player confirms from there.
            ShopScript.Current.SetCurrentShopItemScript(this);

        }

        /// <summary>
        /// Returns the description text assoicated with this item
        /// </summary>
        /// <returns></returns>
        public string GetDescriptionText()
        {
            return m_InAppPurchase.Description;
        }

        /// <summary>
        /// Called when clicked in the Unity Editor
        /// </summary>
        public void Clicked()
        {
            MusicManager.PlayButtonClickedSound();

            // Three outcomes: an internal purchase asks for confirmation, any other origin buys at
            // once, and an unaffordable item shows a shortfall message.
            if (m_InAppPurchase.CanPurchase())
            {
                if (m_InAppPurchase.InAppPurchaseOrigin == Assets.InAppPurchases.InAppPurchaseOrigin.Internal)
                {
                    // The action, the deselect and the save run only when the player accepts;
                    // pressing No leaves everything unchanged.
                    m_Dialog = Dialog.Show("Confirm Purchase",
                        "Would you like to buy",
                        "Yes",
                        "No",
                        delegate (DialogResult result)
                        {
                            if (result == DialogResult.Accepted)
                            {
                                if (m_ActionToExecute != null)
                                {
                                    m_ActionToExecute();
                                    ShopScript.Current.ClearSelectedShopItem();
                                    // Saving straight after the action makes sure the purchase's
                                    // change to the player is written.
                                    Player.Current.Save();
                                }
                            }
                        },
                        true,
                        true);
                }
                else
                {
                    // Purchases that are not internal skip the confirmation dialog here and run
                    // the action immediately.
                    if (m_ActionToExecute != null)
                    {
                        m_ActionToExecute();
                        ShopScript.Current.ClearSelectedShopItem();
                        Player.Current.Save();
                    }
                }
            }
            else
            {
                // With the store enabled, pressing OK switches the shop to coin packs; otherwise
                // the message points to missions and the callback does nothing.
                if (Assets.InAppPurchases.InAppPurchaseManager.Current.StoreEnabled)
                {
                    // For example, a PurchaseShortFall of 150 gives "You need another 150 coins to
                    // purchase this item...".
                    var text = string.Format("You need another {0} coins to purchase this item. Check out the coin store to stock up", m_InAppPurchase.PurchaseShortFall);

                    m_Dialog = Dialog.Show("Not Enough Coins",
                    text,
                    "OK",
                    "",
                    delegate (DialogResult result)
                    {
                        if (result == DialogResult.Accepted)
                        {
                            ShopScript.Current.SwitchToCoinMode();
                        }
                    },
                    true,
                    true);
                }
                else
                {
                    var text = string.Format("You need another {0} coins to purchase this item. Complete missions to earn more coins", m_InAppPurchase.PurchaseShortFall);
                    m_Dialog = Dialog.Show("Not Enough Coins",
                    text,
                    "OK",
                    "",
                    delegate (DialogResult result)
                    {

                    },
                    true,
                    true);
                }
            }
        }
    }
}
