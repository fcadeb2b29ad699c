/*
 * Defines a HUD button whose Execute plays the click sound and snaps the mobile camera to the
 * selected car. Its icon name picks the sprite, and its notification string is queued as an event
 * when it is clicked.
 */
namespace Assets.MenuItems.HUD
{
    using Assets.Camera;
    using Assets.MusicAndSound;
    using Assets.ObserverPattern;

    public class GoToSelectedCarHudItem : HudMenuItem
    {
        public override string IconName
        {
            get
            {
                return "SelectedCarIcon";
            }
        }

        public override void Execute()
        {
            MusicManager.PlayButtonClickedSound();
            MobileCamera.Current.SnapCameraToSelectedCar();
        }

        public override string NotificationActionString
        {
            get
            {
                return NotificationAction.NavigateToSelectedCarButtonPressed;
            }
        }
    }
}
