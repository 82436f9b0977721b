/*
 * Handles a broadcast by copying every intent extra, as a string, into a dictionary and passing it
 * to the manager's delete registration.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Zalnetra.Mobile.Common.PushNotification;

namespace Zalnetra.Mobile.Droid.PushNotification
{
    [BroadcastReceiver]
    public class PushNotificationDeletedReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var parameters = new Dictionary<string, object>();
            var bundle = intent.Extras;
            // When there are no extras, an empty dictionary is still registered.
            if (bundle != null && !bundle.IsEmpty)
            {
                foreach (string key in bundle.KeySet())
                    parameters.Add(key, $"{bundle.Get(key)}");
            }

            PushNotificationManager.RegisterDelete(parameters);
        }                        
    }
}
