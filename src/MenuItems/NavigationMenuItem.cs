/*
 * Provides the Navigate parent button, shown while no point of interest is active. Pressing it
 * toggles the visibility of its child buttons and then runs the base behaviour.
 */
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.PointsOfInterest;

namespace Assets.MenuItems
{
    public class NavigationMenuitem : MenuItem
    {
        #region Overrides 
        public override string Text
        {
            get
            { 
                return "Navigate";
            }
        }

        public override void Execute()
        {
            // Child visibility is toggled before base Execute flips IsActive and makes this the
            // selected item.
            MenuItemScript.ToggleChildrenVisibility();
            base.Execute();
        }

        public override bool ShouldShow
        {
            get { return !PointOfInterestManager.Current.IsPointOfInterestActive; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return "Location";
            }
        }

        #endregion

    }
}
