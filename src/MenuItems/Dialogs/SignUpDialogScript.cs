namespace Assets.MenuItems.Dialogs
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Defines the <see cref="SignUpDialogScript" />
    /// </summary>
    public class SignUpDialogScript : DialogScript
    {
        #region Methods

        /// <summary>
        /// The SignUpButtonClicked
        /// </summary>
        public void SignUpButtonClicked()
        {
            // The browser opens first. The dialog is then closed through the same path as a normal
            // OK press.
            Application.OpenURL("http://newsletter.example/newsletter-signup/");
            // The dialog closes as if OK had been pressed, so the caller's action receives the
            // accepted result.
            OkButtonClicked();
        }

        #endregion Methods
    }
}
