using Zalnetra.Mobile.Common.PushNotification.Abstractions;

namespace Zalnetra.Mobile.Common.PushNotification
{
    /// <summary>
    /// Where the shared code finds the platform's push notification service; the platform sets
    /// Current when it starts.
    /// </summary>
    public static class CrossPushNotification
    {
        public static IPushNotification Current { get; set; }
    }
}
