namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// Same sender-and-args, void-returning shape as the other push notification handlers.
    /// </summary>
    public delegate void PushNotificationResponseEventHandler(object source, PushNotificationResponseEventArgs e);
}
