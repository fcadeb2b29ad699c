namespace Assets.ObserverPattern
{
    /// <summary>
    /// A listener that a notifier tells about actions by name (see NotificationAction).
    /// </summary>
    public interface INotificationObject
    {
        void Notify(string action);
    }
}
