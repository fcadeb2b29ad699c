/*
 * Static queue that shows information messages one at a time. Each add method creates a message,
 * whose prefab is fetched and filled at once, and appends it to the queue. Update, called from
 * outside each frame, drops the current message once it is complete, shows the first message not
 * yet active, and keeps its button highlighted. A message stays in the list while on screen and is
 * removed only when Update finds it complete. ExecuteActionWhenMessagesShown registers a one-time
 * action that runs when the last message in the list is shown. ClearAllMessages closes every
 * queued prefab and resets all state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Instructions
{
    public static class InformationMessageManager
    {
        /// <summary>
        /// One-time action, cleared after it runs and by ClearAllMessages.
        /// </summary>
        private static System.Action m_ActionToRunWhenMessagesShown;
        private static List<InformationMessage> m_MessagesToShow;
        private static InformationMessage m_CurrentMessage;

        public static void AddMessage(string message, System.Action actionWhenHidden = null)
        {
            var informationMessage = InformationMessage.Create<InformationMessage>();
            informationMessage.SetValues(message, false, actionWhenHidden);
            AddMessageToQueue(informationMessage);
        }

        /// <summary>
        /// Useful for new features and such
        /// </summary>
        public static void AddMessageWithImage(string title, string message, Sprite sprite, System.Action actionWhenHidden = null)
        {
            // The variable is typed WhatsNewMessage, so this call resolves to its five-argument
            // SetValues.
            var informationMessage = InformationMessage.Create<WhatsNewMessage>();
            informationMessage.SetValues(title, message, sprite, false, actionWhenHidden);
            AddMessageToQueue(informationMessage);
        }

        public static void AddMessageUserCantOverride(string message)
        {
            var informationMessage = InformationMessage.Create<InformationMessage>();
            // Passing true hides the Next button and lets the message hide without waiting for its
            // 1-second show.
            informationMessage.SetValues(message, true);
            AddMessageToQueue(informationMessage);
        }

        private static void AddMessageToQueue(InformationMessage message)
        {
            if (m_MessagesToShow == null)
            {
                m_MessagesToShow = new List<InformationMessage>();
            }

            m_MessagesToShow.Add(message);
        }

        public static void Update()
        {
            if (m_MessagesToShow != null)
            {
                // For example, with queue [A, B] and A complete, A is removed and B is shown. With
                // an empty list, ShowNextMessage leaves the current message null.
                if (m_CurrentMessage == null || (m_CurrentMessage != null && m_CurrentMessage.IsComplete))
                {
                    if (m_CurrentMessage != null)
                    {
                        m_MessagesToShow.Remove(m_CurrentMessage);
                    }

                    ShowNextMessage();
                }
                if (m_CurrentMessage != null)
                {
                    m_CurrentMessage.ForceHighlight();
                }
            }
        }

        public static bool UserCanInteractWithCurrentMessage
        {
            get
            {
                // Also requires the 1-second show delay to have passed, which the script signals
                // through HasTransitionedOn.
                return m_CurrentMessage != null && !m_CurrentMessage.ActionRequiredToComplete && m_CurrentMessage.HasTransitionedOn;
            }
        }

        public static bool HasActiveOrPendingMessages
        {
            get
            {
                return m_CurrentMessage != null || HasPendingMessages;
            }
        }

        public static bool HasPendingMessages
        {
            get
            {
                // The message on screen is still counted in the list, so only the others wait.
                return (m_MessagesToShow != null && m_MessagesToShow.Any(m => m != m_CurrentMessage));
            }
        }

        public static bool CanHideCurrentMessage
        {
            get
            {
                // Unlike UserCanInteractWithCurrentMessage, this does not wait for the show delay.
                return m_CurrentMessage != null && !m_CurrentMessage.ActionRequiredToComplete;
            }
        }

        private static void ShowNextMessage()
        {
            // The completed message has already been removed and queued ones are inactive until
            // shown, so this picks the oldest waiting message.
            m_CurrentMessage = m_MessagesToShow.FirstOrDefault(m => !m.IsActive);
            if (m_CurrentMessage != null)
            {
                m_CurrentMessage.Show();
                // A count of 1 means the message just shown was the last one. With [A, B], showing
                // A leaves the action pending, and it runs when B is shown alone.
                if (m_MessagesToShow.Count == 1 && m_ActionToRunWhenMessagesShown != null)
                {
                    m_ActionToRunWhenMessagesShown.Invoke();
                    m_ActionToRunWhenMessagesShown = null;
                }
            }
        }

        public static void ClearAllMessages()
        {
            if (m_MessagesToShow != null)
            {
                foreach (var item in m_MessagesToShow)
                {
                    item.ForceClose();
                }
            }

            // The list is replaced only after each prefab has been told to close.
            m_MessagesToShow = new List<InformationMessage>();
            if (m_CurrentMessage != null)
            {
                m_CurrentMessage.Hide();
            }

            m_CurrentMessage = null;
            m_ActionToRunWhenMessagesShown = null;
        }

        public static void ExecuteActionWhenMessagesShown(System.Action action)
        {
            m_ActionToRunWhenMessagesShown = action;
        }

        public static void HideCurrentMessage()
        {
            // For a normal message the script ignores this until its 1-second timer has fired.
            if (m_CurrentMessage != null)
            {
                m_CurrentMessage.Hide();
            }
        }

        public static void HideCurrentAndClearRest()
        {
            HideCurrentMessage();
            // The current message stays referenced until Update sees it complete; after that the
            // new empty list leaves nothing to show.
            m_MessagesToShow = new List<InformationMessage>();
        }
    }
}
