using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Zalnetra.Mobile.Common.PushNotification;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;

namespace Zalnetra.Mobile.Droid.PushNotification
{
    /// <summary>
    /// The Android half of the app's push plug-in, and what CrossPushNotification.Current gives once
    /// Initialize has run. The token is kept where PNMessagingService stores it: the
    /// "Plugin.PushNotification" preferences, under "TokenKey".
    /// </summary>
    public class PushNotificationManager : IPushNotification
    {
        internal const string KeyGroupName = "Plugin.PushNotification";
        internal const string TokenKey = "TokenKey";

        private static Context _context;
        private static IDictionary<string, object> _pendingOpened;
        private PushNotificationResponseEventHandler _onNotificationOpened;

        /// <summary>
        /// Makes a manager with the given handler (the default one when null) the app's push
        /// service and registers for push. resetToken drops the present token first, so Firebase
        /// issues a new one.
        /// </summary>
        public static void Initialize(Context context, IPushNotificationHandler pushNotificationHandler, bool resetToken)
        {
            _context = context;
            var manager = new PushNotificationManager
            {
                NotificationHandler = pushNotificationHandler ?? new DefaultPushNotificationHandler(context)
            };
            CrossPushNotification.Current = manager;

            if (resetToken)
            {
                manager.UnregisterForPushNotifications();
            }
            manager.RegisterForPushNotifications();
        }

        private static PushNotificationManager Manager => CrossPushNotification.Current as PushNotificationManager;

        private static ISharedPreferences Preferences => (_context ?? Application.Context).GetSharedPreferences(KeyGroupName, FileCreationMode.Private);

        /// <summary>
        /// The stored token; empty before Firebase has issued one.
        /// </summary>
        public string Token => Preferences.GetString(TokenKey, string.Empty);

        public IPushNotificationHandler NotificationHandler { get; set; }

        public event PushNotificationTokenEventHandler OnTokenRefresh;

        public event PushNotificationDataEventHandler OnNotificationReceived;

        public event PushNotificationDataEventHandler OnNotificationDeleted;

        /// <summary>
        /// A notification opened before anyone listened (the tap started the app) is handed to the
        /// first listener.
        /// </summary>
        public event PushNotificationResponseEventHandler OnNotificationOpened
        {
            add
            {
                _onNotificationOpened += value;
                var pending = _pendingOpened;
                _pendingOpened = null;
                if (pending != null)
                {
                    value(this, new PushNotificationResponseEventArgs(pending));
                }
            }
            remove { _onNotificationOpened -= value; }
        }

        /// <summary>
        /// Turns Firebase on; if the app has no token it issues one, which arrives through
        /// PNMessagingService.OnNewToken and RegisterToken.
        /// </summary>
        public void RegisterForPushNotifications()
        {
            FirebaseMessaging.Instance.AutoInitEnabled = true;
        }

        /// <summary>
        /// Turns Firebase off and drops the token, in Firebase and in the stored preferences.
        /// </summary>
        public void UnregisterForPushNotifications()
        {
            FirebaseMessaging.Instance.AutoInitEnabled = false;
            FirebaseMessaging.Instance.DeleteToken();
            Preferences.Edit().Remove(TokenKey).Commit();
        }

        public static void RegisterToken(string token)
        {
            var manager = Manager;
            manager?.OnTokenRefresh?.Invoke(manager, new PushNotificationTokenEventArgs(token));
        }

        /// <summary>
        /// The data of a message that arrived, or of a notification action.
        /// </summary>
        public static void RegisterData(IDictionary<string, object> data)
        {
            var manager = Manager;
            manager?.OnNotificationReceived?.Invoke(manager, new PushNotificationDataEventArgs(data));
        }

        /// <summary>
        /// The data of a notification the user dismissed.
        /// </summary>
        public static void RegisterDelete(IDictionary<string, object> data)
        {
            var manager = Manager;
            manager?.OnNotificationDeleted?.Invoke(manager, new PushNotificationDataEventArgs(data));
        }

        /// <summary>
        /// Reads a tapped notification from the intent that opened the activity: its extras are the
        /// message's data, given to the handler's OnOpened and to OnNotificationOpened. An intent
        /// without extras (a launch from the home screen) is no notification. With
        /// enableDelayedResponse, a tap that comes before anyone listens is kept for the first
        /// listener.
        /// </summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
        {
            var extras = intent?.Extras;
            var manager = Manager;
            if (extras == null || extras.IsEmpty || manager == null)
            {
                return;
            }

            IDictionary<string, object> data = extras.KeySet().ToDictionary(k => k, k => (object)$"{extras.Get(k)}");
            manager.NotificationHandler?.OnOpened(new NotificationResponse(data));
            if (manager._onNotificationOpened != null)
            {
                manager._onNotificationOpened(manager, new PushNotificationResponseEventArgs(data));
            }
            else if (enableDelayedResponse)
            {
                _pendingOpened = data;
            }
        }
    }
}
