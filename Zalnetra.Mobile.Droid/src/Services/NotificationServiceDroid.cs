using Android.App;
using Android.Content;

namespace Zalnetra.Mobile.Droid.Services
{
    /// <summary>
    /// Android's launcher badge counts the app's notifications, so clearing the badge clears them and
    /// a number cannot be set apart from them.
    /// </summary>
    public class NotificationServiceDroid : INotificationService
    {
        public void ClearBadge()
        {
            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.CancelAll();
        }

        public void SetBadgeNumber(int numberOfBadge)
        {
        }
    }
}
