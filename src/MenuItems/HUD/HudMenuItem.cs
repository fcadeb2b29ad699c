/*
 * Base type for HUD buttons: subclasses supply the icon sprite name, the notification event name
 * and the click action.
 */
namespace Assets.MenuItems.HUD
{
    using Assets.Camera;
    using Assets.MusicAndSound;

    using UnityEngine;

    public abstract class HudMenuItem
    {
        public abstract string IconName { get; }

        public abstract string NotificationActionString { get; }

        /// <summary>
        /// Set by MenuControllerScript.AddButtonToHud to the pooled button object created for this
        /// item.
        /// </summary>
        public GameObject UiButton { get; set; }

        public abstract void Execute();
    }
}
