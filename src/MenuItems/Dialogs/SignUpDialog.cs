/*
 * Sets up the dialog that offers a free e-book for joining a mailing list, with its layout loaded
 * from the SignUpPrefab.
 */
namespace Assets.MenuItems.Dialogs
{
    using System;
    using Utilities;

    /// <summary>
    /// Defines the <see cref="SignUpDialog" />
    /// </summary>
    public class SignUpDialog : Dialog
    {
        #region Methods

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="actionToExecute">The actionToExecute<see cref="Action{DialogResult}" /></param>
        public void Initialize(Action<DialogResult> actionToExecute)
        {
            // The sign-up button in SignUpDialogScript opens the sign-up page and then takes the
            // same path as the OK button.
            Initialize("Free Book",
                "Sign up to my mailing list and I will send you an E-book showcasing the development history of hitchhiker. Whats more I will be sharig hints and tips to help you through the game.",
                "Sign up", ".", "SignUpPrefab", actionToExecute, true, true);
        }

        #endregion Methods
    }
}
