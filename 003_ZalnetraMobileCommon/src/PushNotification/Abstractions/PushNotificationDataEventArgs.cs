namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// Sender-and-args event signature returning void, used for payload data events.
    /// </summary>
    public delegate void PushNotificationDataEventHandler(object source, PushNotificationDataEventArgs e);
}
