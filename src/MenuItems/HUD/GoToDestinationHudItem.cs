/*
 * Defines a HUD button whose Execute plays the click sound and snaps the mobile camera to the
 * destination. Its icon name picks the sprite, and its notification string is queued as an event
 * when it is clicked.
 */
namespace Assets.MenuItems.HUD
{
    using Assets.Camera;
    using Assets.MusicAndSound;
    using Assets.ObserverPattern;

    public class GoToDestinationHudItem : HudMenuItem
    {
        public override string IconName
        {
            get
            {
                return "DestinationIcon";
            }
        }

        public override void Execute()
        {
            MusicManager.PlayButtonClickedSound();
            MobileCamera.Current.SnapCameraToDestination();
        }

        public override string NotificationActionString
        {
            get
            {
                return NotificationAction.NavigateToDestinationButtonPressed;
            }
        }
    }
}
