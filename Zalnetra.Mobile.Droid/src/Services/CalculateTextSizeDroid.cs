/*
 * Measures the tight pixel bounds of a string at a given font size using the paint of a throwaway
 * TextView, then divides by the system scaled density so width and height come back in
 * scale-independent units.
 */
using Zalnetra.Mobile.Common.Tools;
using Android.Graphics;
using Android.Widget;
using Android.Content.Res;

namespace Zalnetra.Mobile.Droid.Services
{
    public class CalculateTextSizeDroid : ICalculateTextSize
    {
        public (double width, double height) CalculateSize(string text, float fontsize)
        {
            var rect = new Rect();
            var textView = new TextView(Android.App.Application.Context) { TextSize = fontsize };
            textView.Paint.GetTextBounds(text, 0, text.Length, rect);
            // Example: a bound 60 pixels wide at scaled density 3 gives width 20.
            var width = rect.Width() / Resources.System.DisplayMetrics.ScaledDensity;
            var height = rect.Height() / Resources.System.DisplayMetrics.ScaledDensity;
            return (width, height);
        }
    }
}
