// Stands in for the Android-typed members of Xamarin.Essentials (Platform.Init, Platform.OnRequestPermissionsResult)
// and of Plugin.Permissions (PermissionsImplementation.OnRequestPermissionsResult). The platform-neutral parts are in
// stubs/Plugins, where permission requests are answered at once, so no result is ever pending here.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The activity Essentials shows its prompts over.</summary>
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>Passes Android's answer to a pending permission request; the stand-in has none pending.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Plugin.Permissions
{
    /// <summary>
    /// PermissionsImplementation is in stubs/Plugins, which has no Android types, so its Android-typed member is an
    /// extension here.
    /// </summary>
    public static class PermissionsImplementationAndroid
    {
        /// <summary>Passes Android's answer to a pending permission request; the stand-in has none pending.</summary>
        public static void OnRequestPermissionsResult(this PermissionsImplementation permissions, int requestCode, string[] permissionNames, Permission[] grantResults)
        {
        }
    }
}
