namespace Assets.MenuItems.Dialogs
{
    using System;

    /// <summary>
    /// Defines the <see cref="SettingsDialog" />
    /// </summary>
    internal class SettingsDialog : Dialog
    {
        #region Methods

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="actionToExecute">The actionToExecute<see cref="Action{DialogResult}" /></param>
        public void Initialize(Action<DialogResult> actionToExecute)
        {
            // "X" is the label of the OK button, so that button acts as the close button. The
            // cancel label is empty.
            Initialize("Settings", "", "X", "", "SettingsPanelPrefab", actionToExecute, true, true);
        }

        #endregion Methods
    }
}
