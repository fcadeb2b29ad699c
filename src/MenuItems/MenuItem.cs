/*
 * Base for the game's menu buttons. A subclass supplies the label, icon, visibility rule and
 * highlight rule, while this class keeps the tree of parent and child items and the UI pieces
 * behind them, fetched on first use. MenuUiObject must be set before MenuItemScript, MenuButton,
 * Position, the highlight members or child display are read, because all of them reach it. The
 * base Execute plays a click, flips IsActive and makes this item the controller's selected item.
 */
using System.Collections.Generic;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.RoadSegments;
using Assets.MusicAndSound;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems
{
    public abstract class MenuItem
    {
        #region Fields

        /// <summary>
        /// Both fields are cached after their first lookup. A Unity object that has been destroyed
        /// compares equal to null, so in that case the lookup runs again.
        /// </summary>
        private MenuItemScript m_MenuItemScript;
        private Button m_MenuButton;

        #endregion

        #region Properties
        
        public List<MenuItem> Children { get; private set; }
        public MenuItem Parent { get; private set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Children show only while this item is active. Each base Execute call flips IsActive, so
        /// successive presses of a parent alternate this value.
        /// </summary>
        public bool ShouldShowChildren { get { return HasChildren && IsActive; } }

        public void HideChildren()
        {
            if (HasChildren)
            {
                MenuItemScript.HideChildren();
            }
        }

        public bool HasChildren { get { return Children.Count > 0; } }
        public bool IsShowing { get; set; }
        public bool IsChild { get; private set; }

         

        /// <summary>
        /// Marks the child and links it to this parent before storing it. When initilizeNeeded is
        /// set, the child's button is also created through this item's MenuItemScript, which needs
        /// MenuUiObject to be set. Adding the same item twice lists it twice.
        /// </summary>
        public void AddChild(MenuItem menuItem, bool initilizeNeeded = false)
        {
            menuItem.IsChild = true;
            menuItem.Parent = this;

            if (initilizeNeeded)
            {
                MenuItemScript.AddChildButton(menuItem);
            }

            Children.Add(menuItem);
        }

        /// <summary>
        /// Highlighted here means the button holds UI focus. It has nothing to do with
        /// ShouldHighlight or the colour set in SetHighlightColour.
        /// </summary>
        public bool IsHighlighted { get { return UiFocusHelper.IsObjectCurrentlySelected(MenuButton.gameObject); } }
        /// <summary>
        /// A button can be inactive or disabled yet still hold focus, and this property detects
        /// that case.
        /// </summary>
        public bool IsHiddenAndHighlighted { get { return !MenuButton.IsActive() && IsHighlighted; } }
        public abstract string Text { get; }
        public abstract bool ShouldShow { get; }
        public abstract bool ShouldHighlight { get; }
        public abstract string IconName { get; }

        public Rect Position
        {
            // The rect is in the RectTransform's local space, so it gives size and pivot-relative
            // bounds rather than a screen position.
            get { return ((RectTransform)MenuUiObject.transform).rect; }
        }

        public GameObject MenuUiObject { get; set; }

        public MenuItemScript MenuItemScript
        {
            get
            {
                if (m_MenuItemScript == null)
                {
                    m_MenuItemScript = MenuUiObject.GetComponent<MenuItemScript>();
                }

                return m_MenuItemScript;
            }
        }
        public Button MenuButton
        {
            get
            {
                if (m_MenuButton == null)
                {
                    m_MenuButton = MenuItemScript.Button;
                }

                return m_MenuButton;
            }
        }

        #endregion
        
        #region Constructors 

        /// <summary>
        /// Children starts empty, so HasChildren stays false until AddChild runs.
        /// </summary>
        protected MenuItem()
        {
            Children = new List<MenuItem>();
        }

        #endregion

        #region Methods 

        public virtual string Hint { get { return string.Empty; } }

        public virtual void Execute()
        {
            MusicManager.PlayButtonClickedSound();
            // This toggles rather than sets, so IsActive alternates with each press of the same
            // item.
            IsActive = !IsActive;
            MenuControllerScript.Current.SelectedMenuItem = this;
        }
        
        public void SetHighlightColour()
        {
            // All the subclasses defined alongside this class return false, so their buttons take
            // the grey colour.
            if (ShouldHighlight)
            {
                MenuButton.image.color = Color.green;
            }
            else
            {
                // A translucent grey, given in 0 to 255 channel values.
                MenuButton.image.color = new Color32(71,71,71, 168);
            }
        }

        /// <summary>
        /// Empty by default; the camera navigation buttons override it with a notification action
        /// name.
        /// </summary>
        public virtual string NotificationActionString { get { return string.Empty; } }
        #endregion
    }
}
