/*
 * Receives Firebase messaging callbacks as an Android service. A new device token is stored in
 * private shared preferences and then passed to the push notification manager. For each incoming
 * message, the data payload is copied into a dictionary, registered with the manager, and then
 * handed to the current notification handler.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using Zalnetra.Mobile.Common.PushNotification;

namespace Zalnetra.Mobile.Droid.PushNotification
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PNMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            //Persist the token
            var prefs = Application.Context.GetSharedPreferences("Plugin.PushNotification", FileCreationMode.Private);
            var editor = prefs.Edit();
            editor.PutString("TokenKey", token);
            editor.Commit();

            // The token is committed synchronously before it is registered.
            PushNotificationManager.RegisterToken(token);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {

            var parameters = new Dictionary<string, object>();
            var notification = message.GetNotification();

            // Duplicate keys are skipped, so the first value seen for a key is the one kept.
            foreach (var data in message.Data)
            {
                if (!parameters.ContainsKey(data.Key))
                {
                    parameters.Add(data.Key, data.Value);
                }
            }

            // The payload is registered before the handler's OnReceived runs.
            PushNotificationManager.RegisterData(parameters);
            CrossPushNotification.Current.NotificationHandler.OnReceived(parameters);

        }

        public override void OnMessageSent(string msgId)
        {
            base.OnMessageSent(msgId);
        }
    }
}
