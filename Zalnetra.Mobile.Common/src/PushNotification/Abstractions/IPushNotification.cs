namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// The platform's push notification service: its current token, registration, and the events
    /// for a new token and for a notification the user opened. NotificationHandler receives the
    /// messages that arrive.
    /// </summary>
    public interface IPushNotification
    {
        string Token { get; }

        IPushNotificationHandler NotificationHandler { get; set; }

        event PushNotificationTokenEventHandler OnTokenRefresh;

        event PushNotificationResponseEventHandler OnNotificationOpened;

        void RegisterForPushNotifications();

        void UnregisterForPushNotifications();
    }
}
