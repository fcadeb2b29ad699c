using UnityEngine;

namespace Assets.ObserverPattern
{
    /// <summary>
    /// NotifierBase for scene scripts, which must be MonoBehaviours: it keeps its listeners in a
    /// NotifierBase of its own.
    /// </summary>
    public class NotifierBehaviour : MonoBehaviour
    {
        private NotifierBase m_Notifier;

        private NotifierBase Notifier
        {
            get { return m_Notifier ?? (m_Notifier = ScriptableObject.CreateInstance<NotifierBase>()); }
        }

        public void AddNotificationObject(INotificationObject notifier)
        {
            Notifier.AddNotificationObject(notifier);
        }

        public void NotifyListeners(string action)
        {
            Notifier.NotifyListeners(action);
        }
    }
}
