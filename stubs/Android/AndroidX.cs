// Stands in for AndroidX: AppCompatActivity and AppCompatDelegate (AndroidX.AppCompat.App) and FingerprintManagerCompat.
using Android.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }

    public static class AppCompatDelegate
    {
        public const int ModeNightFollowSystem = -1;
        public const int ModeNightNo = 1;

        /// <summary>The night mode for all activities: light, dark or as the system says.</summary>
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
    }
}

namespace AndroidX.Core.Hardware.Fingerprint
{
    /// <summary>The phone's fingerprint reader, as the device host reports it (Zalnetra.Stubs.DeviceHost.FingerprintAvailable).</summary>
    public sealed class FingerprintManagerCompat : Java.Lang.Object
    {
        private FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Android.Content.Context context)
        {
            return new FingerprintManagerCompat();
        }

        public bool IsHardwareDetected => Zalnetra.Stubs.DeviceHost.FingerprintAvailable;

        public bool HasEnrolledFingerprints => Zalnetra.Stubs.DeviceHost.FingerprintAvailable;
    }
}
