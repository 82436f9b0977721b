namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    /// <summary>
    /// Unknown is 0, which is also the value of an unset field of this type.
    /// </summary>
    public enum PushNotificationErrorType
    {
        Unknown,
        PermissionDenied,
        RegistrationFailed,
        UnregistrationFailed
    }

    public delegate void PushNotificationErrorEventHandler(object source, PushNotificationErrorEventArgs e);
}
