/*
 * Android implementation of the push handler. OnReceived turns a message's key-value data into a
 * system notification; the other callbacks only write to the log. Every value is copied as a
 * string onto both the open intent and the delete intent, so whichever one fires carries the same
 * data.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Serilog;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;

namespace Zalnetra.Mobile.Droid.PushNotification
{
    /// <summary>
    /// Shows each message that has a title or a body as a notification, under the message's "tag"
    /// and "id" when it sends them. Tapping it opens MainActivity with the message's data as
    /// extras; dismissing it reaches PushNotificationDeletedReceiver. Opened notifications,
    /// actions and errors go to the app's log.
    /// </summary>
    public class DefaultPushNotificationHandler : IPushNotificationHandler
    {
        private readonly Context _context;

        public DefaultPushNotificationHandler(Context context)
        {
            _context = context;
        }

        public void OnReceived(IDictionary<string, object> parameters)
        {
            var title = Value(parameters, "title");
            // "body" wins when both "body" and "message" are present; a message that has only
            // "message" still shows text.
            var body = Value(parameters, "body") ?? Value(parameters, "message");
            if (title == null && body == null)
            {
                // A data-only message shows nothing.
                return;
            }

            var tag = Value(parameters, "tag") ?? string.Empty;
            // A missing or non-numeric id becomes 0, so such notifications share id 0 and, when
            // they also share a tag, replace one another in the tray.
            var id = int.TryParse(Value(parameters, "id"), out var number) ? number : 0;

            var openIntent = new Intent(_context, typeof(MainActivity));
            var deleteIntent = new Intent(_context, typeof(PushNotificationDeletedReceiver));
            foreach (var parameter in parameters)
            {
                // Interpolation makes every extra a string; a null value becomes an empty string.
                openIntent.PutExtra(parameter.Key, $"{parameter.Value}");
                deleteIntent.PutExtra(parameter.Key, $"{parameter.Value}");
            }

            // UpdateCurrent refreshes the extras of an existing pending intent with the same
            // request code (the id), so a later message with that id carries its own data.
            var flags = PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable;
            var notification = new Notification.Builder(_context)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetContentTitle(title)
                .SetContentText(body)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(_context, id, openIntent, flags))
                .SetDeleteIntent(PendingIntent.GetBroadcast(_context, id, deleteIntent, flags))
                .Build();

            var manager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
            // Android identifies a notification by tag and id together; posting the same pair
            // again replaces the earlier notification.
            manager.Notify(tag, id, notification);
        }

        public void OnOpened(NotificationResponse response)
        {
            Log.Information("Push notification opened: {Data}", response.Data);
        }

        public void OnAction(NotificationResponse response)
        {
            Log.Information("Push notification action: {Data}", response.Data);
        }

        public void OnError(string error)
        {
            Log.Error("Push notification error: {Error}", error);
        }

        private static string Value(IDictionary<string, object> parameters, string key)
        {
            // A key that is present with a null value counts as missing.
            return parameters.TryGetValue(key, out var value) && value != null ? value.ToString() : null;
        }
    }
}
