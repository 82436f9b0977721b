/*
 * Lists notification action kinds; Default, at 0, is what default(NotificationActionType) gives.
 */
namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public enum NotificationActionType
    {
        Default,
        AuthenticationRequired,
        Foreground,
        Reply,
        Destructive
    }
}
