/*
 * Lists notification category kinds, numbered 0 to 2 in the order declared.
 */
namespace Zalnetra.Mobile.Common.PushNotification.Abstractions
{
    public enum NotificationCategoryType
    {
        Default,
        Custom,
        Dismiss
    }
}
