// Stands in for AndroidX: AppCompatActivity and AppCompatDelegate (AndroidX.AppCompat.App).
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
