/*
 * Shows a Destination button at all times. Pressing it runs the base click behaviour and snaps the
 * mobile camera to the destination. It also names a notification action for navigating to the
 * destination.
 */
using Assets.Camera;

namespace Assets.MenuItems
{
    public class GoToDestinationMenuItem : MenuItem
    {
        #region Overrides

        public override string Text
        {
            get
            { 
                return "Destination";
            }
        }

        public override void Execute()
        {
            base.Execute();
            MobileCamera.Current.SnapCameraToDestination();
        }

        public override bool ShouldShow
        {
            get { return true; }
        }
        public override bool ShouldHighlight
        {
            get { return false; }
        }
        public override string IconName
        {
            get
            {
                return "DestinationIcon";
            }
        }
        /// <summary>
        /// Replaces the base empty string with the navigate-to-destination action name. MenuItem
        /// itself never reads it, so only outside code uses it.
        /// </summary>
        public override string NotificationActionString
        {
            get { return Assets.ObserverPattern.NotificationAction.NavigateToDestinationButtonPressed; }
        }
        #endregion
    }

}
