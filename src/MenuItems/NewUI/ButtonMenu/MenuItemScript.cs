/*
 * Backs one pooled menu button: it shows text, icon and hint, and manages an optional panel of
 * child buttons. ButtonClicked runs the stored click action, marking
 * MenuControllerScript.HasButtonBeenPressed, and then the notification action, each only if one
 * has been set. MenuControllerScript and AddChildButton fill in these actions when they build
 * buttons.
 */
namespace Assets.MenuItems.NewUI.ButtonMenu
{
    using System;
    using Assets.Utilities;
    using UnityEngine;
    using UnityEngine.UI;

    public class MenuItemScript : MonoBehaviour
    {
        public Image HintImage;
        public Image ButtonImage;

        public Text ButtonText;
        public Text HintText;

        public GameObject ChildrenPanel;

        public Button Button;

        /// <summary>
        /// Mirrors the children panel's active state, so ToggleChildrenVisibility can flip it.
        /// </summary>
        private bool m_ChildrenVisible;
        private Action m_ActionToExectute;
        private Action m_NotificationAction;
        private string m_Text;

        public void SetActionToExecture(Action action)
        {
            this.m_ActionToExectute = action;
        }

        public void SetNotificationAction(Action action)
        {
            this.m_NotificationAction = action;
        }

        /// <summary>
        /// The text is kept in m_Text as well as written to the label.
        /// </summary>
        public void SetButtonText(string text)
        {
            this.m_Text = text;
            this.ButtonText.text = this.m_Text;
        }

        /// <summary>
        /// The sprite is looked up by name in the object pool each time.
        /// </summary>
        public void SetButtonImage(string spriteName)
        {
            this.ButtonImage.sprite = ObjectPool.GetSprite(spriteName);
        }

        public void SetHintText(string text)
        {
            this.HintText.text = text;
        }

        public void SetHintVisibility(bool visible)
        {

        }

        /// <summary>
        /// Keeps the stored flag and the panel's active state in step.
        /// </summary>
        public void SetChildrenVisibility(bool visibile)
        {
            this.m_ChildrenVisible = visibile;
            this.ChildrenPanel.SetActive(visibile);
        }

        public void ToggleChildrenVisibility()
        {
            this.m_ChildrenVisible = !this.m_ChildrenVisible;
            this.SetChildrenVisibility(this.m_ChildrenVisible);
        }

        public void HideChildren()
        {
            this.m_ChildrenVisible = false;
            this.SetChildrenVisibility(this.m_ChildrenVisible);
        }

        /// <summary>
        /// Creates a pooled child button inside ChildrenPanel with the item's action, icon and hint
        /// but no button text. Its own children panel starts hidden. The item keeps the new object
        /// as MenuUiObject.
        /// </summary>
        public void AddChildButton(MenuItem item)
        {
            GameObject buttonObject = ObjectPool.GetObject("ChildButtonPrefab");
            MenuItemScript itemScript = buttonObject.GetComponent<MenuItemScript>();

            itemScript.SetActionToExecture(item.Execute);
            itemScript.SetButtonImage(item.IconName);
            itemScript.SetHintText(item.Hint);
            itemScript.SetHintVisibility(!string.IsNullOrEmpty(item.Hint));
            itemScript.SetChildrenVisibility(false);

            item.MenuUiObject = buttonObject;
            item.MenuUiObject.transform.SetParent(this.ChildrenPanel.transform, false);
        }

        public void ButtonClicked()
        {
            // HasButtonBeenPressed is set only when a click action exists, and before that action
            // runs.
            if (this.m_ActionToExectute != null)
            {
                MenuControllerScript.HasButtonBeenPressed = true;
                this.m_ActionToExectute.Invoke();
            }

            // The notification runs after the action, so the queued event follows whatever the
            // action changed.
            if (this.m_NotificationAction != null)
            {
                this.m_NotificationAction.Invoke();
            }
        }
    }
}
