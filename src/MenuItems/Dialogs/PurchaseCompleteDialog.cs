namespace Assets.MenuItems.Dialogs
{
    using System;
    using NewUI;
    using UnityEngine;
    using Utilities;

    /// <summary>
    /// Defines the <see cref="PurchaseCompleteDialog"/> class.
    /// </summary>
    internal class PurchaseCompleteDialog : Dialog
    {
        #region Fields

        /// <summary>
        /// Defines the m_Sprite.
        /// </summary>
        private Sprite m_Sprite;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The Initialize.
        /// </summary>
        /// <param name="spriteName">The spriteName<see cref="string" />.</param>
        /// <param name="subject">The subject<see cref="string" />.</param>
        /// <param name="actionToExecute">The actionToExecute<see cref="Action{DialogResult}" />.</param>
        public void Initialize(string spriteName, string subject, Action<DialogResult> actionToExecute)
        {
            // The sprite is looked up before the base Initialize so that it is already set when
            // PrefabLoaded runs and hands it to the dialog script.
            m_Sprite = ObjectPool.GetSprite(spriteName);
            // "Ok" and "Cancel" are the button labels. The two trailing flags are passed through
            // unchanged to the base dialog.
            Initialize("Congratulations", subject, "Ok", "Cancel", "PurchaseCompleteDialogPrefab", actionToExecute, false, true);
        }

        /// <summary>
        /// The PrefabLoaded.
        /// </summary>
        public override void PrefabLoaded()
        {
            // Focus starts on the OK button so controller or keyboard input has a selected control
            // as soon as the dialog appears.
            UiFocusHelper.SetSelectedGameObject(this.DialogScript.OkButton);

            // This shows the purchased item. m_Sprite is whatever ObjectPool returned for the name
            // given to Initialize.
            this.DialogScript.SetPurchaseItemImage(m_Sprite);
        }

        #endregion Methods
    }
}
