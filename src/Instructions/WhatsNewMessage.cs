/*
 * Message variant that adds a featured image. SetValues takes a "WhatsNewPrefab" from the pool,
 * puts the sprite on its image, and then fills the same base fields as
 * InformationMessage.SetValues, with a caller-given title in place of the fixed "Instructions".
 */
using UnityEngine;

namespace Assets.Instructions
{
    public class WhatsNewMessage : InformationMessage
    {
        public void SetValues(string title, string message, Sprite image, bool actionRequiredToComplete = false, System.Action actionWhenHidden = null)
        {
            m_MessagePrefab = Utilities.ObjectPool.GetObject("WhatsNewPrefab");

            var messageScript = m_MessagePrefab.GetComponent<WhatsNewMessageScript>();
            // The sprite is set before the text, on the pooled prefab's image component.
            messageScript.FeaturedImage.sprite = image;
            SetLocalValues(messageScript, title, message, actionRequiredToComplete, actionWhenHidden);
        }

        private void SetLocalValues(WhatsNewMessageScript messageScript, string title, string message, bool actionRequiredToComplete = false, System.Action actionWhenHidden = null)
        {
            m_ActionRequiredToComplete = actionRequiredToComplete;

            // The derived script is stored in the base field, so Show, Hide and the state
            // properties work unchanged.
            m_MessageScript = messageScript;
            m_ActionWhenHidden = actionWhenHidden;

            m_MessageScript.SetProperties(title, message, actionRequiredToComplete, m_ActionWhenHidden);
        }
    }
}
