/*
 * Shows a Character button at all times. Pressing it runs the base click behaviour and snaps the
 * mobile camera to the character. It also names a notification action for navigating to the
 * player.
 */
using Assets.Camera;

namespace Assets.MenuItems
{
    public class GoToCharacterMenuItem : MenuItem
    {
        #region Overrides
         
        public override string Text
        {
            get
            { 
                return "Character";
            }
        }

        public override void Execute()
        {
            base.Execute();
            MobileCamera.Current.SnapCameraToCharacter();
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
                return "CharacterFace";
            } 
        }
        /// <summary>
        /// Replaces the base empty string with the navigate-to-player action name. MenuItem itself
        /// never reads this value, so only outside code uses it.
        /// </summary>
        public override string NotificationActionString
        {
            get { return Assets.ObserverPattern.NotificationAction.NavigateToPlayerButtonPressed; }
        }
        #endregion
    }

}
