/*
 * Defines a HUD button whose Execute plays the click sound and snaps the mobile camera to the
 * character. Its icon name picks the sprite, and its notification string is queued as an event
 * when it is clicked.
 */
namespace Assets.MenuItems.HUD
{
    using Assets.Camera;
    using Assets.MusicAndSound;
    using Assets.ObserverPattern;

    public class GoToCharacterHudItem : HudMenuItem
    {
        public override string IconName
        {
            get
            {
                return "CharacterFace";
            }
        }

        public override void Execute()
        {
            MusicManager.PlayButtonClickedSound();
            MobileCamera.Current.SnapCameraToCharacter();
        }

        public override string NotificationActionString
        {
            get
            {
                return NotificationAction.NavigateToPlayerButtonPressed;
            }
        }
    }
}
