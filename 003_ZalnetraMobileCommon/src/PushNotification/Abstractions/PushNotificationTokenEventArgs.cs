namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// Sender-and-args handler for token events; it returns void, so handlers cannot report back.
    /// </summary>
    public delegate void PushNotificationTokenEventHandler(object source, PushNotificationTokenEventArgs e);
}
