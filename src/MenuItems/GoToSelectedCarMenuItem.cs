/*
 * Shows a Selected Car button at all times. Pressing it runs the base click behaviour and snaps
 * the mobile camera to the selected car. It also names a notification action for navigating to
 * that car.
 */
using Assets.Camera;

namespace Assets.MenuItems
{
    public class GoToSelectedCarMenuItem : MenuItem
    {
        public override string Text
        {
            get
            {
                return "Selected Car";
            }
        }

        public override void Execute()
        {
            base.Execute();
            MobileCamera.Current.SnapCameraToSelectedCar();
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
                return "SelectedCarIcon";
            }
        }

        /// <summary>
        /// Replaces the base empty string with the navigate-to-selected-car action name, which
        /// MenuItem itself never reads.
        /// </summary>
        public override string NotificationActionString
        {
            get { return Assets.ObserverPattern.NotificationAction.NavigateToSelectedCarButtonPressed; }
        }
    }

}
