namespace Assets.MenuItems.Dialogs
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Defines the <see cref="TurotialLevelSelectDialog" />
    /// </summary>
    public class TurotialLevelSelectDialog : Dialog
    {
        #region Methods

        /// <summary>
        /// The Initialize method
        /// </summary>
        /// <param name="actionToExecute">The actionToExecute<see cref="Action{DialogResult}" /></param>
        public void Initialize(Action<DialogResult> actionToExecute)
        {
            // The OK label is empty, so the choice is made through the tutorial buttons on
            // TurotialLevelSelectDialogScript. The cancel label is ".".
            Initialize("Tutorial Select", "", "", ".", "TutorialSelectPrefab", actionToExecute, true, true);
        }

        #endregion Methods
    }
}
