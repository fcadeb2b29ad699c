/*
 * ScriptableObject base that keeps a list of INotificationObject listeners and passes an action
 * string to each one in turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.ObserverPattern
{
    public class NotifierBase : ScriptableObject
    {
        private List<INotificationObject> m_ObjectsToNotify;

        private List<INotificationObject> ObjectsToNotify
        {
            get { return m_ObjectsToNotify ?? (m_ObjectsToNotify = new List<INotificationObject>()); }
        }

        public void AddNotificationObject(INotificationObject notifier)
        {
            // Contains uses Equals, so a listener added twice is kept once and called once.
            if (!ObjectsToNotify.Contains(notifier))
            {
                ObjectsToNotify.Add(notifier);
            }
        }

        public void NotifyListeners(string action)
        {
            // Count is read on each pass, so listeners added during a notification are also called
            // in it.
            for (int i = 0; i < ObjectsToNotify.Count; i++)
            {
                ObjectsToNotify[i].Notify(action);
            }
        }

        public void ClearNofierList()
        {
            m_ObjectsToNotify = new List<INotificationObject>();
        }
    }
}
