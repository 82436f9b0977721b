/*
 * Registers a renderer for every Xamarin.Forms ImageButton that only adds constructors on top of
 * ImageButtonRenderer.
 */
using System;
using Android.Content;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.ImageButton), typeof(Zalnetra.Mobile.Droid.Renderers.CustomImageButtonWorkaroundRenderer))]

namespace Zalnetra.Mobile.Droid.Renderers
{
    /// <summary>Custom renderer to work around the ImageButton exception on Android.</summary>
    public class CustomImageButtonWorkaroundRenderer : ImageButtonRenderer
    {
        public CustomImageButtonWorkaroundRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// This constructor takes a JNI handle and ownership flag, the form the Android runtime
        /// uses when wrapping an existing Java object. Both arguments are ignored, and the base is
        /// built from the global Forms context.
        /// </summary>
        [Obsolete]
        public CustomImageButtonWorkaroundRenderer(
            IntPtr handle,
            Android.Runtime.JniHandleOwnership transfer) : base(
            Xamarin.Forms.Forms.Context)
        {
        }
    }
}
