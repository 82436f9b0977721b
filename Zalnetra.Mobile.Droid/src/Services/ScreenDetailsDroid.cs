/*
 * Reports the display's height and width as pixels divided by the system scaled density, e.g. 1920
 * pixels at scaled density 3 gives 640, the same units CalculateTextSizeDroid returns.
 */
using Android.Content.Res;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.Droid.Services
{
    public class ScreenDetailsDroid : IScreenDetails
    {
        public float GetHeight()
        {
            var displayMetrics = Resources.System.DisplayMetrics;
            return (displayMetrics.HeightPixels / displayMetrics.ScaledDensity);
        }

        public float GetWidth()
        {
            var displayMetrics = Resources.System.DisplayMetrics;
            return (displayMetrics.WidthPixels / displayMetrics.ScaledDensity);
        }
    }
}
