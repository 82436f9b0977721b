// Stands in for Android.App of Mono.Android (Application, Activity, Service, the component attributes,
// notifications and pending intents, dialogs) and Android.Service.Notification.StatusBarNotification.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Service.Notification;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>The app's process-wide context. The first one made (the host's [Application] class if any) is Application.Context.</summary>
    public class Application : ContextWrapper
    {
        private static Context _context;

        public Application()
        {
            _context = _context ?? this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        public static Context Context => _context ?? new Application();

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>
    /// An activity as the host drives it: constructed, then OnCreate, later OnBackPressed and OnNewIntent.
    /// Its orientation and theme start from its [Activity] attribute, as the manifest would give them.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        internal static readonly List<Activity> Running = new List<Activity>();
        private Resources.Theme _theme;

        public Activity()
        {
            RequestedOrientation = GetType().GetCustomAttribute<ActivityAttribute>()?.ScreenOrientation ?? ScreenOrientation.Unspecified;
            Window = new Window();
            Intent = new Intent();
            lock (Running)
            {
                Running.Add(this);
            }
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public Resources.Theme Theme => _theme ?? (_theme = new Resources.Theme(this));

        public ScreenOrientation RequestedOrientation { get; set; }

        public bool IsFinishing { get; private set; }

        public void Finish()
        {
            IsFinishing = true;
            lock (Running)
            {
                Running.Remove(this);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>By default Back finishes the activity.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>Delivers an intent as Android does to a SingleTask activity: to the running one, or to a new one it starts.</summary>
        internal static void Deliver(Intent intent)
        {
            Activity running;
            lock (Running)
            {
                running = Running.LastOrDefault(a => a.GetType() == intent.Component);
            }

            if (running != null)
            {
                running.OnNewIntent(intent);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            // A new activity here gets only OnCreate; Android would also call OnStart and OnResume
            // on it.
            activity.OnCreate(null);
        }
    }

    public class Service : ContextWrapper
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
    }

    /// <summary>Marks the app's Application class, which the host makes before the first activity.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    /// <summary>The notifications shown in the status bar, by tag and id.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly List<StatusBarNotification> _active = new List<StatusBarNotification>();

        public void Notify(string tag, int id, Notification notification)
        {
            lock (_active)
            {
                Cancel(tag, id);
                _active.Add(new StatusBarNotification(tag, id, notification));
            }
        }

        public void Cancel(int id)
        {
            Cancel(null, id);
        }

        public void Cancel(string tag, int id)
        {
            lock (_active)
            {
                _active.RemoveAll(n => n.Id == id && n.Tag == tag);
            }
        }

        public void CancelAll()
        {
            lock (_active)
            {
                _active.Clear();
            }
        }

        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (_active)
            {
                return _active.ToArray();
            }
        }
    }

    /// <summary>A notification; its title and text are in Extras under android.title and android.text.</summary>
    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras { get; } = new Bundle();

        public int Icon { get; private set; }

        public bool AutoCancel { get; private set; }

        public PendingIntent ContentIntent { get; private set; }

        public PendingIntent DeleteIntent { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.Icon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Extras.PutString(ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Extras.PutString(ExtraText, text);
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetDeleteIntent(PendingIntent intent)
            {
                _notification.DeleteIntent = intent;
                return this;
            }

            public Notification Build()
            {
                // This always returns the same instance, so later setter calls change
                // notifications already built; Android's Build makes a new Notification each time.
                return _notification;
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000
    }

    /// <summary>An intent to send later on the app's behalf (a tapped or dismissed notification).</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly Intent _intent;
        private readonly bool _broadcast;

        private PendingIntent(Context context, Intent intent, bool broadcast)
        {
            _context = context;
            _intent = intent;
            _broadcast = broadcast;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // requestCode and flags are ignored: each call makes a separate PendingIntent holding
            // its own intent, whereas Android matches an existing one by request code and intent
            // and, with UpdateCurrent, updates its extras.
            return new PendingIntent(context, intent, false);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent, true);
        }

        /// <summary>A broadcast runs a new receiver of the intent's class; an activity intent goes to its activity.</summary>
        public void Send()
        {
            // Runs the receiver or the activity synchronously on the caller's thread, whereas
            // Android delivers a sent PendingIntent later through the system.
            if (_broadcast)
            {
                ((BroadcastReceiver)Activator.CreateInstance(_intent.Component)).OnReceive(_context, _intent);
            }
            else
            {
                Activity.Deliver(_intent);
            }
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public event EventHandler DismissEvent;

        public virtual void Show()
        {
            IsShowing = true;
        }

        public virtual void Hide()
        {
            IsShowing = false;
        }

        public virtual void Dismiss()
        {
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A dialog with a content view and up to three buttons; a button runs its handler, then dismisses.</summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        public View View { get; private set; }

        public void SetView(View view)
        {
            View = view;
        }

        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)whichButton));
                Dismiss();
            };
            _buttons[whichButton] = button;
        }

        public Button GetButton(DialogButtonType whichButton)
        {
            // Buttons exist as soon as SetButton is called, whereas on Android GetButton gives
            // null until the dialog has been shown.
            return _buttons.TryGetValue(whichButton, out var button) ? button : null;
        }
    }

    /// <summary>Offers a date; OK reports it to the callback. Months count from 0, as on Android.</summary>
    public class DatePickerDialog : AlertDialog
    {
        private int _year;
        private int _month;
        private int _dayOfMonth;

        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(_year, _month, _dayOfMonth)));
            SetButton(DialogButtonType.Negative, "Cancel", null);
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            _year = year;
            _month = month;
            _dayOfMonth = dayOfMonth;
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }

            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}

namespace Android.Content
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification(string tag, int id, Android.App.Notification notification)
        {
            Tag = tag;
            Id = id;
            Notification = notification;
        }

        public string Tag { get; }

        public int Id { get; }

        public Android.App.Notification Notification { get; }
    }
}
