/*
 * Scriptable object that wraps one pooled message prefab. SetValues takes the prefab from the
 * object pool, caches its script, and passes on the text, whether an action is required, and the
 * hide callback. Show places the prefab under the UI canvas and starts its show animation. The
 * state properties read straight from the script, so SetValues must run before any of them.
 */
using Assets.Utilities;
using UnityEngine;

namespace Assets.Instructions
{
    public class InformationMessage : ScriptableObject
    {
        protected bool m_ActionRequiredToComplete;

        protected GameObject m_MessagePrefab;
        protected InformationMessageScript m_MessageScript;

        protected System.Action m_ActionWhenHidden;

        /// <summary>
        /// Generic so that derived messages such as WhatsNewMessage use the same entry point. T is
        /// bound only to ScriptableObject.
        /// </summary>
        public static T Create<T>() where T : ScriptableObject
        {
            return CreateInstance<T>();
        }

        public void SetValues(string message, bool actionRequiredToComplete = false, System.Action actionWhenHidden = null)
        {
            m_ActionRequiredToComplete = actionRequiredToComplete;

            // A prefab is fetched and configured as soon as values are set, even if the message
            // waits in the queue.
            m_MessagePrefab = ObjectPool.GetObject("TutorialMessagePrefab");
            m_MessageScript = m_MessagePrefab.GetComponent<InformationMessageScript>();
            m_ActionWhenHidden = actionWhenHidden;

            // The title is always "Instructions"; WhatsNewMessage passes its own.
            m_MessageScript.SetProperties("Instructions", message, actionRequiredToComplete, m_ActionWhenHidden);
        }

        public bool HasTransitionedOn
        {
            get
            {
                return m_MessageScript.HasTransitionedOn;
            }
        }

        public GameObject PrefabGameObject
        {
            get
            {
                return m_MessagePrefab;
            }
        }

        public bool ActionRequiredToComplete
        {
            get
            {
                return m_ActionRequiredToComplete;
            }
        }

        public void Show()
        {
            // Passing false keeps the prefab's local layout instead of its world position under
            // the canvas.
            m_MessagePrefab.transform.SetParent(MenuItems.Dialogs.DialogGameObjectScript.UICanvas.transform, false);
            m_MessageScript.ShowMessage();
        }

        public void Hide()
        {
            m_MessageScript.HideMessage();
        }

        public void ForceClose()
        {
            m_MessageScript.CloseDialog();
        }

        public void ForceHighlight()
        {
            // Only a message that is showing and not yet finished takes focus.
            if (this.IsActive && !this.IsComplete)
            {
                m_MessageScript.ForceButtonHighlight();
            }
        }

        public bool IsActive
        {
            get
            {
                return m_MessageScript.IsActive;
            }
        }

        public bool IsComplete
        {
            get
            {
                return m_MessageScript.IsComplete;
            }
        }
    }
}
