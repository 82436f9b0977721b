/*
 * Handles a notification action broadcast. Every intent extra is turned into a string and
 * registered as payload data. Then the notification named by the action id and tag extras is
 * dismissed.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Zalnetra.Mobile.Common.PushNotification;

namespace Zalnetra.Mobile.Droid.PushNotification
{
    [BroadcastReceiver]
    public class PushNotificationActionReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var parameters = new Dictionary<string, object>();
            var bundle = intent.Extras;
            if (bundle != null && !bundle.IsEmpty)
            {
                // Values are stored as their string form, so a number extra such as 42 arrives as
                // "42".
                foreach (string key in bundle.KeySet())
                    parameters.Add(key, $"{bundle.Get(key)}");
            }

            //Register Payload                
            PushNotificationManager.RegisterData(parameters);

            var manager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            // With no extras, or no id extra, this gives -1 and nothing is cancelled.
            var notificationId = bundle?.GetInt("action_notification_id", -1) ?? -1;
            if (notificationId != -1)
            {
                // A missing tag gives an empty string, which is then passed to the tagged Cancel
                // overload.
                var tag = bundle.GetString("action_notification_tag", string.Empty);
                if (tag == null)
                    manager.Cancel(notificationId);
                else
                    manager.Cancel(tag, notificationId);
            }
        }
    }
}
