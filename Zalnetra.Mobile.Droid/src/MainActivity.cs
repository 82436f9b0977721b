/*
 * Hosts the app's single portrait Android activity, which boots Xamarin.Forms and the shared app
 * and hands system callbacks to the plugins that need them. OnCreate runs in a set order: base
 * setup and activity-bound plugins, window styling, global exception logging, Forms and Essentials
 * init, one-time config loading, then the app's data reset and navigation, and finally orientation
 * listeners for PdfViewerPage. Launch and later intents both go to the push notification manager.
 * Exported methods let UI tests change static mock-client settings by name at runtime.
 */
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Android.Content;
using Android.Content.Res;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Util;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xamarin.Essentials;

using System;
using System.Reflection;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Fingerprint;
using Zalnetra.Mobile.Pages.Scheme;
using FormsApp = Xamarin.Forms.Application;
using Zalnetra.Mobile.Droid.PushNotification;
using Microsoft.AppCenter.Push;
using MvvmCross.Forms.Platforms.Android.Views;
using PCLAppConfig;
using PCLAppConfig.FileSystemStream;
using Zalnetra.Mobile.Common.RestAPI.Mocks;
using Java.Interop;

namespace Zalnetra.Mobile.Droid
{
    [Activity(Label = "GALLATRO Health", Icon = "@drawable/icon", LaunchMode = LaunchMode.SingleTask,
           Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : MvxFormsAppCompatActivity
    {
        public override void OnBackPressed()
        {
            // Back is passed to the base only when a page can be popped, so on the root page the
            // press is ignored and the activity stays open.
            if (FormsApp.Current.MainPage.Navigation.NavigationStack.Count > 1)
            {
                base.OnBackPressed();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Both permission libraries get the result so requests awaited through either one can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
           
            // The resolver hands back this live instance so fingerprint prompts can attach to the
            // current activity.
            CrossFingerprint.SetCurrentActivityResolver(() => this);

            // Push Notifications
            PushNotificationManager.ProcessIntent(this, Intent, true);

            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // This sets a private field of the Forms base activity to zero by reflection. If
                // the first field name is not found the second is tried, and if neither exists
                // nothing is set.
                var statusBarHeightField = typeof(FormsAppCompatActivity).GetField("statusBarHeight", BindingFlags.Instance | BindingFlags.NonPublic);

                if (statusBarHeightField == null)
                {
                    statusBarHeightField = typeof(FormsAppCompatActivity).GetField("_statusBarHeight", BindingFlags.Instance | BindingFlags.NonPublic);
                }


                statusBarHeightField?.SetValue(this, 0);
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LowProfile;

                TypedValue typedValue = new TypedValue();
                // With resolveRefs true, a reference is followed to its final value, so Data holds
                // the packed ARGB color used for the status bar.
                Theme.ResolveAttribute(Resource.Attribute.customAppColor, typedValue, true);

                Window.SetStatusBarColor(new Android.Graphics.Color(typedValue.Data));
            }

            // FLAG_SECURE blocks screenshots and blanks the app's preview in the recent-apps list.
            Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);

            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += this.TaskScheduler_UnobservedTaskException;

            Forms.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // The static settings outlive a recreated activity, so the config stream is loaded
            // only the first time.
            if (ConfigurationManager.AppSettings == null)
            {
                ConfigurationManager.Initialise(PortableStream.Current);
            }
            
            // The data reset runs before navigation is built, so the first page sees the reset
            // state.
            App.Current.HandleDataReset();
            App.Current.InitializeNavigation();

            // The activity is portrait by default, and the PDF viewer can free rotation to follow
            // the sensor and later lock it back to portrait.
            MessagingCenter.Subscribe<PdfViewerPage>(this, "AllowUnspecified", (PdfViewerPage sender) =>
            {
                RequestedOrientation = ScreenOrientation.Sensor;
            });
            MessagingCenter.Subscribe<PdfViewerPage>(this, "PreventLandscape", (PdfViewerPage sender) =>
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            });
        }

        protected override void OnNewIntent(Intent intent)
        {
            // With SingleTask launch mode, intents such as a tapped notification reach the running
            // instance here instead of OnCreate.
            base.OnNewIntent(intent);

            // Push Notifications
            PushNotificationManager.ProcessIntent(this, intent, true);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Wrapping tags the logged error with its source. If the thrown object is not an
            // Exception, the inner exception is null.
            var exception = new Exception("CurrentDomainOnUnhandledException", e.ExceptionObject as Exception);
            this.LogUnhandledException(exception);
        }

        private void LogUnhandledException(Exception exception)
        {
            ErrorLoggerService.LogError(exception);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            var exception = new Exception("TaskSchedulerOnUnobservedTaskException", e.Exception);
            this.LogUnhandledException(exception);
        }

        // Receiver for UI Test (FakeUserID)
        [Export(nameof(ChangeFakeUserID))]
        public void ChangeFakeUserID(string fakeUserId)
        {
            // Text that does not parse is ignored. For example, "42" sets the fake user ID to 42,
            // while "abc" leaves the previous value in place.
            if (int.TryParse(fakeUserId, out int userId))
            {
                BaseMockClient.FakeUserIdForUITest = userId;
            }
        }

        // Receiver for UI Test (HasTwoOrMoreProducts)
        [Export(nameof(HasTwoOrMoreProducts))]
        public void HasTwoOrMoreProducts(bool hasTwoOrMoreProducts)
        {
            // Overwrites a static flag on the mock client, which stays in effect until another
            // call changes it.
            BaseMockClient.HasTwoOrMoreProducts = hasTwoOrMoreProducts;
        }

        // Receiver for UI Test (HasTwoOrMoreCustomers)
        [Export(nameof(HasTwoOrMoreCustomers))]
        public void HasTwoOrMoreCustomers(bool hasTwoOrMoreCustomers)
        {
            BaseMockClient.HasTwoOrMoreCustomers = hasTwoOrMoreCustomers; 
        }

        // Receiver for UI Test (HasAccessZalnetraClaim)
        [Export(nameof(HasAccessZalnetraClaim))]
        public void HasAccessZalnetraClaim(bool hasAccessZalnetraClaim)
        {
            BaseMockClient.HasAccessZalnetraClaim = hasAccessZalnetraClaim;
        }
    }
}
