// Stands in for Xamarin.Firebase.Messaging (Firebase.Messaging): the messaging service base, RemoteMessage and
// FirebaseMessaging's token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    /// <summary>The app's receiver of Firebase events (new token, message received, message sent).</summary>
    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string p0)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnMessageSent(string msgId)
        {
        }
    }

    /// <summary>
    /// A message as Firebase delivers it: its data pairs, and the notification part carried in the
    /// gcm.notification.* keys.
    /// </summary>
    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Bundle _bundle;

        public RemoteMessage(Bundle bundle)
        {
            _bundle = bundle;
        }

        public IDictionary<string, string> Data => _bundle.KeySet()
            .Where(k => !k.StartsWith("google.") && !k.StartsWith("gcm.") && _bundle.GetString(k, null) != null)
            .ToDictionary(k => k, k => _bundle.GetString(k, null));

        /// <summary>Null when the message has no notification part.</summary>
        public Notification GetNotification()
        {
            var title = _bundle.GetString("gcm.notification.title", null);
            var body = _bundle.GetString("gcm.notification.body", null);
            return title == null && body == null ? null : new Notification(title, body);
        }

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }

    /// <summary>
    /// This install's registration with Firebase. Turning auto-init on issues a token, which reaches the app's
    /// messaging service through OnNewToken, as a new token does on a phone.
    /// </summary>
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        private bool _autoInitEnabled;

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>This install's token, kept across runs as Firebase keeps it; null before one is issued.</summary>
        public string Token => Store.GetString("token", null);

        private static ISharedPreferences Store => Application.Context.GetSharedPreferences("com.google.firebase.messaging", FileCreationMode.Private);

        public bool AutoInitEnabled
        {
            get => _autoInitEnabled;
            set
            {
                _autoInitEnabled = value;
                if (value && Token == null)
                {
                    var token = Guid.NewGuid().ToString("N");
                    Store.Edit().PutString("token", token).Commit();
                    foreach (var service in ServiceTypes())
                    {
                        ((FirebaseMessagingService)Activator.CreateInstance(service)).OnNewToken(token);
                    }
                }
            }
        }

        /// <summary>Drops the token; the next auto-init issues a new one.</summary>
        public void DeleteToken()
        {
            Store.Edit().Remove("token").Commit();
        }

        private static IEnumerable<Type> ServiceTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(FirebaseMessagingService))))
                {
                    yield return type;
                }
            }
        }
    }
}
